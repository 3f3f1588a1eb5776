using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    /// <summary>
    /// Wraps an array and, for element types it judges blittable, keeps it pinned so native code
    /// can read and write the data in place through Ptr.
    /// </summary>
    public sealed class ScriptingPinnedArray : IScriptingPinnedArray
    {
        private GCHandle handle;
        private Array array;

        /// <summary>
        /// A non-array target leaves array null. The wrapper still exists, but Ptr and Length both
        /// report 0.
        /// </summary>
        public ScriptingPinnedArray(object target)
        {
            array = target as Array;
            if (array != null && IsBlittable(array))
            {
                handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            }
        }

        /// <summary>
        /// Unpins the array only when the wrapper is finalized, so the array stays fixed in memory
        /// for the whole life of the wrapper.
        /// </summary>
        ~ScriptingPinnedArray()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The cache is a plain Dictionary with no locking, so it assumes it is only used from a
        /// single thread.
        /// </summary>
        internal static Dictionary<Type, bool> m_CachedBlittableTypes = new Dictionary<Type, bool>();
        internal static bool IsBlittable(Array array)
        {
            var elementType = array.GetType().GetElementType();
            bool result;
            if (m_CachedBlittableTypes.TryGetValue(elementType, out result))
                return result;

            result = true;
            if (elementType.GetTypeInfo().IsClass || elementType.GetTypeInfo().IsInterface)
                result = false;

            if (result)
            {
                // Fields of type bool disqualify the element type, as do fields of reference or
                // interface type, here or in a nested struct's instance fields.
                foreach (FieldInfo fieldInfo in elementType.GetTypeInfo().DeclaredFields)
                {
                    TypeInfo fieldType = fieldInfo.FieldType.GetTypeInfo();
                    if (fieldType.IsClass || fieldType.IsInterface || fieldInfo.FieldType == typeof(bool)
                        || (!fieldInfo.IsStatic && fieldType.IsValueType && !fieldType.IsPrimitive && !IsBlittable(Array.CreateInstance(fieldInfo.FieldType, 0))))
                    {
                        result = false;
                        break;
                    }
                }
            }
            m_CachedBlittableTypes[elementType] = result;
            return result;
        }

        public long Ptr
        {
            get
            {
                // An empty or unpinned array yields 0, so native code has to treat 0 as "no direct
                // access" rather than as an address.
                if (array == null || array.Length <= 0 || !handle.IsAllocated)
                    return 0;
                return handle.AddrOfPinnedObject().ToInt64();
            }
        }

        /// <summary>
        /// Element access goes through Array.SetValue and GetValue with boxing, and so works for
        /// both pinned and unpinned arrays. Both throw when array is null. The index of an element
        /// of a 2D or 3D array counts in memory order, the last dimension fastest.
        /// </summary>
        public void SetValue(int index, object value)
        {
            array.SetValue(value, Indices(index));
        }

        public object GetValue(int index)
        {
            return array.GetValue(Indices(index));
        }

        private int[] Indices(int index)
        {
            var indices = new int[array.Rank];
            for (int dimension = array.Rank - 1; dimension > 0; dimension--)
            {
                indices[dimension] = index % array.GetLength(dimension);
                index /= array.GetLength(dimension);
            }
            indices[0] = index;
            return indices;
        }

        public int Length
        {
            get { return array == null ? 0 : array.Length; }
        }

        public object ArrayObject
        {
            get { return array; }
        }
    }
}
