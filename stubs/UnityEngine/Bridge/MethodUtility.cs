// Stand-in for the Unity engine (UnityEngine.Internal.$MethodUtility, renamed after the build): the 17 functions the native side calls through the bridge's function table.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Objects cross as the bridge's long handles (-1 for null). A method or accessor is named by
    /// its RuntimeMethodHandle value; a binding by a GCHandle turned into an IntPtr. An error in
    /// the called script goes to the fast-call exception handler and the call gives -1 (or the
    /// type's default).
    /// </summary>
    internal static unsafe class _MethodUtility
    {
        static Func<object, long> toHandle;
        static Func<long, object> toObject;

        /// <summary>
        /// The handle table is the bridge's, which the engine does not reference: it is found
        /// once, by name, among the loaded assemblies.
        /// </summary>
        static void BindHandles()
        {
            if (toHandle != null)
            {
                return;
            }
            var handles = Type.GetType("WinRTBridge.GCHandledObjects, WinRTBridge", true);
            toObject = handles.GetMethod("GCHandleToObject", new[] { typeof(long) }).CreateDelegate<Func<long, object>>();
            toHandle = handles.GetMethod("ObjectToGCHandle", new[] { typeof(object) }).CreateDelegate<Func<object, long>>();
        }

        static object ToObject(long handle)
        {
            BindHandles();
            return toObject(handle);
        }

        static long ToHandle(object o)
        {
            BindHandles();
            return toHandle(o);
        }

        static MethodBase Method(IntPtr methodPtr)
        {
            return MethodBase.GetMethodFromHandle(RuntimeMethodHandle.FromIntPtr(methodPtr));
        }

        static TypeBindingBase Binding(IntPtr managedHandle)
        {
            return (TypeBindingBase)GCHandle.FromIntPtr(managedHandle).Target;
        }

        static T Guard<T>(Func<T> call, T failed)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                MonoBehaviour.HandleFastCallException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return failed;
            }
        }

        static long Call(long instance, IntPtr methodPtr, object arg)
        {
            return Guard(() => ToHandle(Method(methodPtr).Invoke(ToObject(instance), new[] { arg })), -1L);
        }

        /// <summary>
        /// Calls a type registry's GetUnityType(int), which hands back a GCHandle to a new binding.
        /// </summary>
        public static IntPtr GetUnityType(int id, IntPtr methodPtr)
        {
            return Guard(() => ((delegate*<int, IntPtr>)RuntimeMethodHandle.FromIntPtr(methodPtr).GetFunctionPointer())(id), IntPtr.Zero);
        }

        public static long GetSystemTypeHandle(IntPtr managedHandle)
        {
            return Guard(() => ToHandle(Binding(managedHandle).GetSystemType()), -1L);
        }

        public static long CreateInstance(IntPtr managedHandle)
        {
            return Guard(() => ToHandle(Binding(managedHandle).CreateInstance()), -1L);
        }

        /// <summary>
        /// Runs the parameterless constructor on an instance made through its binding; a type
        /// without one has nothing more to run.
        /// </summary>
        public static long InvokeDefaultConstructor(long instance)
        {
            return Guard(() =>
            {
                var target = ToObject(instance);
                var ctor = target.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                if (ctor != null)
                {
                    ctor.Invoke(target, null);
                }
                return -1L;
            }, -1L);
        }

        /// <summary>
        /// Calls a script's bridge entry point, a static long F(long instance, long* args) that
        /// reads its arguments from the 8-byte slots itself.
        /// </summary>
        public static long InvokeMethod(long instance, long* args, IntPtr methodPtr)
        {
            return Guard(() => ((delegate*<long, long*, long>)RuntimeMethodHandle.FromIntPtr(methodPtr).GetFunctionPointer())(instance, args), -1L);
        }

        // One-argument calls: the argument's bits are in arg, the result comes back as a handle.
        public static long InvokeMethodBoolean(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, arg != 0);
        }

        public static long InvokeMethodInt32(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, (int)arg);
        }

        public static long InvokeMethodSingle(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, BitConverter.Int32BitsToSingle((int)arg));
        }

        public static long InvokeMethodDouble(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, BitConverter.Int64BitsToDouble(arg));
        }

        /// <summary>
        /// The string arrives as the address of a zero-terminated UTF-16 text, as the entry points
        /// read theirs.
        /// </summary>
        public static long InvokeMethodString(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, Marshal.PtrToStringUni(new IntPtr(arg)));
        }

        public static long InvokeMethodClass(long instance, long arg, IntPtr methodPtr)
        {
            return Call(instance, methodPtr, ToObject(arg));
        }

        public static bool GetFieldBoolean(long instance, IntPtr getterMethodPtr)
        {
            return Guard(() => (bool)Method(getterMethodPtr).Invoke(ToObject(instance), null), false);
        }

        public static void SetFieldBoolean(long instance, bool value, IntPtr setterMethodPtr)
        {
            Call(instance, setterMethodPtr, value);
        }

        public static float GetFieldSingle(long instance, IntPtr getterMethodPtr)
        {
            return Guard(() => (float)Method(getterMethodPtr).Invoke(ToObject(instance), null), 0f);
        }

        public static void SetFieldSingle(long instance, float value, IntPtr setterMethodPtr)
        {
            Call(instance, setterMethodPtr, value);
        }

        /// <summary>
        /// A struct of floats (Vector3, Color, Rect …) is reached one component at a time: index
        /// counts its float fields in declaration order.
        /// </summary>
        public static float GetFieldStruct(long instance, int index, IntPtr getterMethodPtr)
        {
            return Guard(() =>
            {
                var value = Method(getterMethodPtr).Invoke(ToObject(instance), null);
                return (float)Component(value.GetType(), index).GetValue(value);
            }, 0f);
        }

        /// <summary>
        /// Reads the struct through the setter's getter, changes the one component and sets it
        /// back.
        /// </summary>
        public static void SetFieldStruct(long instance, float value, int index, IntPtr setterMethodPtr)
        {
            Guard(() =>
            {
                var setter = Method(setterMethodPtr);
                var target = ToObject(instance);
                var getter = UnityEngineInternal.ScriptingUtils._getMethodDelegate(setter.DeclaringType, "get_" + setter.Name.Substring(4), true, !setter.IsStatic, Type.EmptyTypes);
                var boxed = getter.Invoke(target, null);
                Component(boxed.GetType(), index).SetValue(boxed, value);
                setter.Invoke(target, new[] { boxed });
                return 0;
            }, 0);
        }

        static FieldInfo Component(Type structType, int index)
        {
            int n = 0;
            foreach (var field in structType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(float) && n++ == index)
                {
                    return field;
                }
            }
            throw new ArgumentOutOfRangeException("index", structType.FullName + " has no float component " + index);
        }
    }
}
