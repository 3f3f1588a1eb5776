// Stand-in for the Unity engine (UnityEngine, UnityEngineInternal, UnityEngine.Internal): the internals the bridge and the script bindings reach.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public partial class MonoBehaviour
    {
        static UnityEngineInternal.FastCallExceptionHandler fastCallExceptionHandler;

        /// <summary>
        /// Script errors caught on calls from the native side go to this handler.
        /// </summary>
        internal static void SetupFastCallExceptionHandler(UnityEngineInternal.FastCallExceptionHandler handler)
        {
            fastCallExceptionHandler = handler;
        }

        /// <summary>
        /// Reports a script error to the handler; with none set up yet the error is rethrown.
        /// </summary>
        internal static void HandleFastCallException(Exception ex)
        {
            var handler = fastCallExceptionHandler;
            if (handler == null)
            {
                throw ex;
            }
            handler(ex);
        }
    }
}

namespace UnityEngineInternal
{
    public delegate void FastCallExceptionHandler(Exception ex);

    /// <summary>
    /// Callbacks the bridge installs while loading the script assemblies.
    /// </summary>
    public static class ScriptingUtils
    {
        public delegate object GCHandleToObjectDelegate(int handle);
        public delegate MethodInfo GetMethodDelegate(Type classType, string methodName, bool searchBaseTypes, bool instanceMethod, Type[] methodParamTypes);

        internal static GetMethodDelegate _getMethodDelegate;

        public static void SetupGCHandleToObjectCallback(GCHandleToObjectDelegate callback) { }
    }
}

namespace UnityEngine.Internal
{
    /// <summary>
    /// A script type's binding: the native side asks it for the type and for new instances.
    /// </summary>
    public class TypeBindingBase
    {
        public virtual object CreateInstance()
        {
            return null;
        }

        public virtual Type GetSystemType()
        {
            return null;
        }
    }
}
