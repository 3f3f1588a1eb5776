/*
 * Converts between handles, array wrappers and Unity type names. Most methods resolve a handle to
 * an object and either wrap it in a ScriptingPinnedArray or pass its type to
 * AssemblyProvider.GetUnityType with three native pointers.
 */
using System;
using BridgeInterface;

namespace WinRTBridge
{
    public sealed class TypeInformation : ITypeInformation
    {
        public long CastScriptingObjectToScriptingArray(long objectWrapper)
        {
            // A non-array object still gets a wrapper, whose array is null, giving Length 0 and
            // Ptr 0.
            return GCHandledObjects.ObjectToGCHandle(new ScriptingPinnedArray(GCHandledObjects.GCHandleToObject(objectWrapper)));
        }

        public AppCallbackItemStub CastScriptingObjectToAppCallbackItemStub(long objectWrapper)
        {
            // Returns null for any handle.
            return null;
        }

        /// <summary>
        /// The three int arguments are native pointers, widened to IntPtr for
        /// AssemblyProvider.GetUnityType.
        /// </summary>
        public bool GetUnityType(long typeHandle, int assemblyName, int namespaze, int name)
        {
            var type = (Type)GCHandledObjects.GCHandleToObject(typeHandle);
            return AssemblyProvider.GetUnityType(type, (IntPtr)assemblyName, (IntPtr)namespaze, (IntPtr)name);
        }

        public bool GetUnityTypeFromObject(long objectHandle, int assemblyName, int namespaze, int name)
        {
            var obj = GCHandledObjects.GCHandleToObject(objectHandle);
            var type = obj.GetType();
            return AssemblyProvider.GetUnityType(type, (IntPtr)assemblyName, (IntPtr)namespaze, (IntPtr)name);
        }

        public long CastObjectToArray(long objectHandle)
        {
            var obj = GCHandledObjects.GCHandleToObject(objectHandle);
            // A null object yields a handle to null instead of an empty wrapper, unlike
            // CastScriptingObjectToScriptingArray.
            var array = obj == null ? null : new ScriptingPinnedArray(obj);
            return GCHandledObjects.ObjectToGCHandle(array);
        }
    }
}
