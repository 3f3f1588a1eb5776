/*
 * Writes serialized field data through seven native callbacks, as the mirror of
 * SerializationWeaverReader. Primitives are written by passing a local's address and byte count to
 * the write callback. Strings and byte arrays are written with an Int32 length prefix, and strings
 * are followed by an Align call. Unity objects are written by instance ID, and GUIStyle,
 * RectOffset, AnimationCurve and Gradient by their native pointer. Each size written here must
 * match what the reader reads back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace WinRTBridge
{
    class SerializationWeaverWriter : ISerializedStateWriter
    {
        private SerializationWeaverWriter_Align _serializationWriter_Align;
        private SerializationWeaverWriter_Write _serializationWriter_Write;
        private SerializationWeaverWriter_WritePPtr _serializationWriter_WritePPtr;
        private SerializationWeaverWriter_WriteStruct _serializationWriter_WriteGUIStyle;
        private SerializationWeaverWriter_WriteStruct _serializationWriter_WriteRectOffset;
        private SerializationWeaverWriter_WriteStruct _serializationWriter_WriteAnimationCurve;
        private SerializationWeaverWriter_WriteStruct _serializationWriter_WriteGradient;

        public SerializationWeaverWriter
            (SerializationWeaverWriter_Align serializationWriter_Align,
            SerializationWeaverWriter_Write serializationWriter_Write,
            SerializationWeaverWriter_WritePPtr serializationWriter_WritePPtr,
            SerializationWeaverWriter_WriteStruct serializationWriter_WriteGUIStyle,
            SerializationWeaverWriter_WriteStruct serializationWriter_WriteRectOffset,
            SerializationWeaverWriter_WriteStruct serializationWriter_WriteAnimationCurve,
			SerializationWeaverWriter_WriteStruct serializationWriter_WriteGradient)
        {
            _serializationWriter_Align = serializationWriter_Align;
            _serializationWriter_Write = serializationWriter_Write;
            _serializationWriter_WritePPtr = serializationWriter_WritePPtr;
            _serializationWriter_WriteGUIStyle = serializationWriter_WriteGUIStyle;
            _serializationWriter_WriteRectOffset = serializationWriter_WriteRectOffset;
            _serializationWriter_WriteAnimationCurve = serializationWriter_WriteAnimationCurve;
            _serializationWriter_WriteGradient = serializationWriter_WriteGradient;
        }

        public void Align()
        {
            _serializationWriter_Align();
        }

        /// <summary>
        /// The byte is widened to an int local and only its first byte is written. On a
        /// little-endian target that first byte holds the original value.
        /// </summary>
        public unsafe void WriteByte(byte value)
        {
            var b = (int)value;
            _serializationWriter_Write((int)&b, 1);
        }

        public unsafe void WriteInt32(int value)
        {
            _serializationWriter_Write((int)(&value), 4);
        }

        public unsafe void WriteSingle(float value)
        {
            _serializationWriter_Write((int)(&value), 4);
        }

        public unsafe void WriteDouble(double value)
        {
            _serializationWriter_Write((int)(&value), 8);
        }

        /// <summary>
        /// A bool is written as a single byte, 1 or 0, which ReadBoolean turns back into true for
        /// any nonzero byte.
        /// </summary>
        public unsafe void WriteBoolean(bool value)
        {
            int dummy = value ? 1 : 0;
            _serializationWriter_Write((int)(&dummy), 1);
        }

        /// <summary>
        /// null and "" both produce a length of 0 and no bytes. null skips the Align that non-null
        /// strings get, even when they are empty.
        /// </summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteInt32(0);
                return;
            }

            // The length prefix counts UTF-8 bytes, not characters, so "é" writes a length of 2.
            var data = Encoding.UTF8.GetBytes(value);
            WriteInt32(data.Length);

            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            _serializationWriter_Write((int)handle.AddrOfPinnedObject(), data.Length);
            handle.Free();

            _serializationWriter_Align();
        }

        /// <summary>
        /// A null reference is written as instance ID 0. Any other value must be a
        /// UnityEngine.Object, or the cast throws.
        /// </summary>
        public void WriteUnityEngineObject(object value)
        {
            _serializationWriter_WritePPtr(value != null ? ((UnityEngine.Object)value).m_InstanceID : 0);
        }

        /// <summary>
        /// value must be a GUIStyle. Its native pointer is passed to the callback truncated to 32
        /// bits.
        /// </summary>
        public void WriteGUIStyle(object value)
        {
            _serializationWriter_WriteGUIStyle(((GUIStyle)value).m_Ptr.ToInt32());
        }

        public void WriteRectOffset(object value)
        {
            _serializationWriter_WriteRectOffset(((RectOffset)value).m_Ptr.ToInt32());
        }

        /// <summary>
        /// A null curve is replaced by a fresh empty AnimationCurve, so the callback always
        /// receives a valid native pointer.
        /// </summary>
        public void WriteAnimationCurve(object value)
        {
            if (value == null)
            {
                value = new AnimationCurve();
            }
            _serializationWriter_WriteAnimationCurve(((AnimationCurve)value).m_Ptr.ToInt32());
        }

        public void WriteGradient(object value)
        {
			_serializationWriter_WriteGradient(((Gradient)value).m_Ptr.ToInt32());
        }

        /// <summary>
        /// null and an empty array both write a length of 0. The array is pinned by fixed only
        /// while the callback copies it, and no Align follows.
        /// </summary>
        public unsafe void WriteArrayOfByte(byte[] value)
        {
            if (value == null)
            {
                WriteInt32(0);
                return;
            }

            WriteInt32(value.Length);
            fixed (byte* ptr = value)
            {
                _serializationWriter_Write((int)ptr, value.Length);
            }
        }

        /// <summary>
        /// A null list is passed on as a null array, so it is written the same way as an empty
        /// list.
        /// </summary>
        public void WriteListOfByte(List<byte> value)
        {
            WriteArrayOfByte(value == null ? null : value.ToArray());
        }
    }

}
