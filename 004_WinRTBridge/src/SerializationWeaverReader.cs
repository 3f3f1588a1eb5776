/*
 * Reads serialized field data through seven native callbacks supplied at construction. Primitive
 * reads pass the address of a zeroed local and a byte count to the read callback, which fills it
 * in place. Strings and byte arrays are read as an Int32 length followed by that many bytes.
 * GUIStyle, RectOffset, AnimationCurve and Gradient are read by creating a fresh managed object
 * and handing its native pointer to the matching callback to fill. Reads must come in the same
 * order and with the same sizes as the writer produced them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace WinRTBridge
{
    class SerializationWeaverReader : ISerializedStateReader
    {
        private SerializationWeaverReader_Align _serializationReader_Align;
        private SerializationWeaverReader_Read _serializationReader_Read;
        private SerializationWeaverReader_ReadPPtr _serializationReaderReadPPtr;
        private SerializationWeaverReader_ReadStruct _serializationReaderReadGUIStyle;
        private SerializationWeaverReader_ReadStruct _serializationReaderReadRectOffset;
        private SerializationWeaverReader_ReadStruct _serializationReaderReadAnimationCurve;
        private SerializationWeaverReader_ReadStruct _serializationReaderReadGradient;

        public SerializationWeaverReader
            (SerializationWeaverReader_Align serializationReader_Align,
            SerializationWeaverReader_Read serializationReader_Read,
            SerializationWeaverReader_ReadPPtr serializationReader_ReadPPtr,
            SerializationWeaverReader_ReadStruct serializationReader_ReadGUIStyle,
            SerializationWeaverReader_ReadStruct serializationReader_ReadRectOffset,
            SerializationWeaverReader_ReadStruct serializationReader_ReadAnimationCurve,
			SerializationWeaverReader_ReadStruct serializationReaderReadGradient)
        {
            this._serializationReader_Align = serializationReader_Align;
            this._serializationReader_Read = serializationReader_Read;
            this._serializationReaderReadPPtr = serializationReader_ReadPPtr;
            this._serializationReaderReadGUIStyle = serializationReader_ReadGUIStyle;
            this._serializationReaderReadRectOffset = serializationReader_ReadRectOffset;
            this._serializationReaderReadAnimationCurve = serializationReader_ReadAnimationCurve;
			this._serializationReaderReadGradient = serializationReaderReadGradient;
        }

        public void Align()
        {
            _serializationReader_Align();
        }

        /// <summary>
        /// b is a zeroed int, and the callback writes a single byte at its first address. On a
        /// little-endian target that is the low byte, so the (byte) cast returns it and the other
        /// three bytes stay zero.
        /// </summary>
        public unsafe byte ReadByte()
        {
            var b = 0;
            _serializationReader_Read((int)&b, 1);
            return (byte)b;
        }

        public unsafe int ReadInt32()
        {
            var dummy = 0;
            _serializationReader_Read((int)(&dummy), 4);
            return dummy;
        }

        public unsafe float ReadSingle()
        {
            var dummy = 0.0f;
            _serializationReader_Read((int)(&dummy), 4);
            return dummy;
        }

        public unsafe double ReadDouble()
        {
            var dummy = 0.0;
            _serializationReader_Read((int)(&dummy), 8);
            return dummy;
        }

        /// <summary>
        /// Only one byte is read into a zeroed int, so any nonzero byte value reads as true.
        /// </summary>
        public unsafe bool ReadBoolean()
        {
            var dummy = 0;
            _serializationReader_Read((int)(&dummy), 1);
            return dummy != 0;
        }

        /// <summary>
        /// A length of 0 yields an empty string, so a string written as null comes back as "". The
        /// buffer is pinned so the collector cannot move it while the callback writes into it, and
        /// the handle is freed right after. The Align call matches WriteString, which aligns after
        /// the string bytes; for example, "abc" reads a length of 3, then 3 bytes, then aligns.
        /// </summary>
        public string ReadString()
        {
            var len = ReadInt32();
            var bytes = new byte[len];

            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            _serializationReader_Read((int)handle.AddrOfPinnedObject(), len);
            handle.Free();

            _serializationReader_Align();

            return Encoding.UTF8.GetString(bytes, 0, len);
        }

        /// <summary>
        /// The PPtr callback returns a handle, which is resolved here to the managed object it
        /// refers to.
        /// </summary>
        public object ReadUnityEngineObject()
        {
			return GCHandledObjects.GCHandleToObject(_serializationReaderReadPPtr());
        }

        /// <summary>
        /// A new GUIStyle is created first so that it has a native pointer for the callback to
        /// fill. The pointer is passed truncated to 32 bits.
        /// </summary>
        public object ReadGUIStyle()
        {
            GUIStyle result = new GUIStyle();
            _serializationReaderReadGUIStyle(result.m_Ptr.ToInt32());
            return result;
        }

        public object ReadRectOffset()
        {
            RectOffset result = new RectOffset();
            _serializationReaderReadRectOffset(result.m_Ptr.ToInt32());
            return result;
        }

        public object ReadAnimationCurve()
        {
            AnimationCurve result = new AnimationCurve();
            _serializationReaderReadAnimationCurve(result.m_Ptr.ToInt32());
            return result;
        }

        public object ReadGradient()
        {
            Gradient result = new Gradient();
            _serializationReaderReadGradient(result.m_Ptr.ToInt32());
            return result;
        }

        /// <summary>
        /// fixed pins data only for the duration of the callback. Unlike ReadString, no Align
        /// follows, which matches WriteArrayOfByte on the writer side.
        /// </summary>
        public unsafe byte[] ReadArrayOfByte()
        {
            var size = ReadInt32();
            var data = new byte[size];
            fixed (byte* ptr = data)
            {
                _serializationReader_Read((int)ptr, size);
            }
            return data;
        }

        /// <summary>
        /// Reuses the array read and copies it into a new list, so lists and arrays share one
        /// format on the wire.
        /// </summary>
        public List<byte> ReadListOfByte()
        {
            return new List<byte>(ReadArrayOfByte());
        }
    }
}
