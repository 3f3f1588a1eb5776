/*
 * Lets callers that hold only 64-bit GCHandledObjects handles read and write the elements of
 * ScriptingPinnedArray wrappers. Each method first turns the array handle back into the wrapper
 * with an as-cast, then works through it. Object elements pass in and out as handles, and strings
 * pass as plain strings.
 */
namespace WinRTBridge
{
    using BridgeInterface;


    public sealed class ArrayTools : IArrayTools
    {
        #region IArrayTools Members

        /// <summary>
        /// value is decoded as a handle, so passing -1 stores null in the element.
        /// </summary>
        public void SetArrayValue(long arrayObject, int index, long value)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            array.SetValue(index, GCHandledObjects.GCHandleToObject(value));
        }

        /// <summary>
        /// Each call allocates a fresh handle with a reference count of 1 for the element, or
        /// returns -1 when the element is null.
        /// </summary>
        public long GetArrayValue(long arrayObject, int index)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            return GCHandledObjects.ObjectToGCHandle(array.GetValue(index));
        }

        public void SetArrayStringValue(long arrayObject, int index, string value)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            array.SetValue(index, value);
        }

        public string GetArrayStringValue(long arrayObject, int index)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            return (string)array.GetValue(index);
        }

        public int GetArrayLength(long arrayObject)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            return array.Length;
        }

        /// <summary>
        /// Returns the wrapped array itself rather than a handle to it, unlike GetArrayValue.
        /// </summary>
        public object GetArrayObject(long arrayObject)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            return array.ArrayObject;
        }

        public long GetArrayPointerToElement(long arrayObject)
        {
            ScriptingPinnedArray array = GCHandledObjects.GCHandleToObject(arrayObject) as ScriptingPinnedArray;
            return array.Ptr;
        }

        #endregion
    }
}
