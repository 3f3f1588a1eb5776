/*
 * Creates one-, two- or three-dimensional arrays of a type passed in as a handle. Each method
 * wraps the new array in a ScriptingPinnedArray and returns a new handle to that wrapper.
 */
using System;
using BridgeInterface;

namespace WinRTBridge
{
    public sealed class ObjectInstantiation : IObjectInstantiation
    {
        public long CreateArray(long typeHandle, int size)
        {
            // typeHandle must resolve to a System.Type, or the cast throws. Array.CreateInstance
            // throws on a negative size, and a size of 0 yields an empty array.
            var type = (Type)GCHandledObjects.GCHandleToObject(typeHandle);
            var array = new ScriptingPinnedArray(Array.CreateInstance(type, size));
            return GCHandledObjects.ObjectToGCHandle(array);
        }

        public long CreateArray2D(long typeHandle, int size1, int size2)
        {
            var type = (Type)GCHandledObjects.GCHandleToObject(typeHandle);
            // For example, sizes 2 and 3 give a 2×3 array of six elements.
            var array = new ScriptingPinnedArray(Array.CreateInstance(type, new[] { size1, size2 }));
            return GCHandledObjects.ObjectToGCHandle(array);
        }

        public long CreateArray3D(long typeHandle, int size1, int size2, int size3)
        {
            var type = (Type)GCHandledObjects.GCHandleToObject(typeHandle);
            var array = new ScriptingPinnedArray(Array.CreateInstance(type, new[] { size1, size2, size3 }));
            return GCHandledObjects.ObjectToGCHandle(array);
        }
    }
}
