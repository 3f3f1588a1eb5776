/*
 * These tests install static unmanaged functions as the player's serialized-state writer, reader
 * and remapper, then check what script code writes and reads through them. Writer functions append
 * raw bytes to the shared stream; reader functions copy bytes out starting at position. Object
 * references cross as 4-byte instance ids that the reader and Remap look up in objects, and all
 * struct callbacks record their pointer in structs. These fields are static, so the constructor
 * clears them and resets position before reinstalling the functions for each test. Each test
 * writes before it reads, because the reader consumes the stream from its first byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BridgeInterface;
using UnityEngine;
using UnityEngine.Serialization;
using Xunit;
using Handles = WinRTBridge.GCHandledObjects;

namespace Game.Tests
{
    /// <summary>
    /// The player installs its serialized-state reader, writer and remapper as native
    /// functions; the scripts then read and write through SerializedStateReader/Writer.Instance.
    /// The host here keeps the data in one byte stream, as the native side keeps it, with Align
    /// padding to 4 bytes.
    /// </summary>
    public unsafe class SerializationTests
    {
        /// <summary>
        /// Bytes in write order; Align pads with zeros up to a multiple of 4.
        /// </summary>
        static readonly List<byte> stream = new List<byte>();
        /// <summary>
        /// Keys are instance ids for reading references and negated ids for Remap; a key not
        /// present yields null.
        /// </summary>
        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        /// <summary>
        /// Pointers given to any of the struct callbacks, in call order.
        /// </summary>
        static readonly List<int> structs = new List<int>();
        /// <summary>
        /// Index of the next byte to read; once everything written has been read back, it equals
        /// stream.Count.
        /// </summary>
        static int position;
        readonly IBridge bridge = WinRTBridge.WinRTBridge.GetInstance();

        // The player's native functions. A managed delegate's function pointer would come back
        // to the bridge as that delegate, so these are true native entry points.
        [UnmanagedCallersOnly]
        static void WriterAlign()
        {
            // Pads with zeros until the length is a multiple of 4: 5 bytes get 3 zeros to reach 8,
            // and an aligned stream gets none.
            while (stream.Count % 4 != 0)
                stream.Add(0);
        }

        [UnmanagedCallersOnly]
        static void WriterWrite(int ptr, int size)
        {
            // The int address is translated by BridgeHost.NativeAddress before size bytes are
            // copied from it.
            Write(BridgeHost.NativeAddress(ptr), size);
        }

        [UnmanagedCallersOnly]
        static void WriterWritePPtr(int instanceId)
        {
            // The id's own 4 bytes go into the stream in the machine's byte order, which
            // ReaderReadPPtr reads back the same way.
            Write((byte*)&instanceId, 4);
        }

        [UnmanagedCallersOnly]
        static void OnStruct(int ptr)
        {
            structs.Add(ptr);
        }

        [UnmanagedCallersOnly]
        static void ReaderAlign()
        {
            // Rounds up to a multiple of 4 by adding 3 and clearing the low two bits: 5 becomes 8,
            // while 8 stays 8.
            position = (position + 3) & ~3;
        }

        [UnmanagedCallersOnly]
        static void ReaderRead(int ptr, int size)
        {
            Read(BridgeHost.NativeAddress(ptr), size);
        }

        [UnmanagedCallersOnly]
        static long ReaderReadPPtr()
        {
            // Reads the 4 id bytes written by WriterWritePPtr; an id not in objects looks up null,
            // and the read test expects null back for such a reference.
            int id = 0;
            Read((byte*)&id, 4);
            return Handles.ObjectToGCHandle(objects.GetValueOrDefault(id));
        }

        [UnmanagedCallersOnly]
        static long Remap(int instanceId)
        {
            // The negated id is the lookup key, so a test places a replacement under -id; ids
            // without such an entry remap to null.
            return Handles.ObjectToGCHandle(objects.GetValueOrDefault(-instanceId));
        }

        static void Write(byte* data, int size)
        {
            // Copies byte by byte; reading past the end makes the List indexer throw
            // ArgumentOutOfRangeException.
            for (int i = 0; i < size; i++)
                stream.Add(data[i]);
        }

        static void Read(byte* data, int size)
        {
            for (int i = 0; i < size; i++)
                data[i] = stream[position++];
        }

        public SerializationTests()
        {
            stream.Clear();
            objects.Clear();
            structs.Clear();
            position = 0;
            // One callback serves all four struct slots of both writer and reader, so structs
            // gathers them all. Taking these methods' addresses as unmanaged pointers needs their
            // UnmanagedCallersOnly attribute.
            long onStruct = (long)(delegate* unmanaged<int, void>)&OnStruct;
            bridge.SetupSerializationWriter((long)(delegate* unmanaged<void>)&WriterAlign, (long)(delegate* unmanaged<int, int, void>)&WriterWrite,
                (long)(delegate* unmanaged<int, void>)&WriterWritePPtr, onStruct, onStruct, onStruct, onStruct);
            bridge.SetupSerializationReader((long)(delegate* unmanaged<void>)&ReaderAlign, (long)(delegate* unmanaged<int, int, void>)&ReaderRead,
                (long)(delegate* unmanaged<long>)&ReaderReadPPtr, onStruct, onStruct, onStruct, onStruct);
            bridge.SetupSerializationRemapper((long)(delegate* unmanaged<int, long>)&Remap);
        }

        [Fact]
        public void Scripts_write_and_read_their_state_through_the_native_stream()
        {
            var target = new GameObject("Bunker");
            objects[target.GetInstanceID()] = target;
            var style = new GUIStyle();
            bridge.Marshalling.MarshalNativePtrIntoFirstField(style, 0x5150);

            var writer = SerializedStateWriter.Instance;
            writer.WriteInt32(-123456);
            writer.WriteBoolean(true);
            writer.Align();
            writer.WriteSingle(0.75f);
            writer.WriteDouble(-2.5);
            writer.WriteByte(200);
            writer.WriteUnityEngineObject(target);
            writer.WriteUnityEngineObject(null);
            writer.WriteGUIStyle(style);
            writer.WriteAnimationCurve(null);
            // Int32 4, Boolean 1 padded by Align to 4, Single 4, Double 8, Byte 1, then two 4-byte
            // ids: 29 bytes. No padding follows the byte, and the GUIStyle and null curve add
            // nothing to the stream.
            Assert.Equal(4 + 4 + 4 + 8 + 1 + 4 + 4, stream.Count);
            // The GUIStyle reaches the struct callback as the pointer placed in its first field,
            // and the null curve as 0.
            Assert.Equal(new[] { 0x5150, 0 }, structs);

            var reader = SerializedStateReader.Instance;
            Assert.Equal(-123456, reader.ReadInt32());
            Assert.True(reader.ReadBoolean());
            // The reader's Align skips the same 3 padding bytes the writer added after the
            // boolean.
            reader.Align();
            Assert.Equal(0.75f, reader.ReadSingle());
            Assert.Equal(-2.5, reader.ReadDouble());
            Assert.Equal(200, reader.ReadByte());
            Assert.Same(target, reader.ReadUnityEngineObject());
            Assert.Null(reader.ReadUnityEngineObject());
            // Reading a RectOffset goes through a struct callback and uses no stream bytes, so
            // position still ends at stream.Count.
            Assert.IsType<RectOffset>(reader.ReadRectOffset());
            Assert.Equal(stream.Count, position);
        }

        [Fact]
        public void Strings_and_byte_arrays_cross_the_native_stream_from_pinned_buffers()
        {
            SerializedStateWriter.Instance.WriteString("Kapitan Żbik");
            SerializedStateWriter.Instance.WriteArrayOfByte(new byte[] { 1, 2, 3, 250 });
            // 28 bytes: "Kapitan Żbik" has 12 characters but 13 UTF-8 bytes, because Ż takes two,
            // padded to 16, each value with a 4-byte prefix, and the four array bytes need no
            // padding.
            Assert.Equal(4 + 16 + 4 + 4, stream.Count);
            Assert.Equal("Kapitan Żbik", SerializedStateReader.Instance.ReadString());
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, SerializedStateReader.Instance.ReadArrayOfByte());
            Assert.Equal(stream.Count, position);
        }

        [Fact]
        public void PlayerInfo_and_InAppList_keep_their_state_across_the_native_stream()
        {
            var saved = (PlayerInfo)new UnityEngine.Internal.Types.PlayerInfoBinding().CreateInstance();
            saved.levelDays = new[] { 3, 1, 4 };
            saved.levelFinished = new[] { true, false };
            saved.Unity_Serialize();
            var loaded = (PlayerInfo)new UnityEngine.Internal.Types.PlayerInfoBinding().CreateInstance();
            loaded.Unity_Deserialize();
            Assert.Equal(saved.levelDays, loaded.levelDays);
            Assert.Equal(saved.levelFinished, loaded.levelFinished);
            // 24 bytes fit two length-prefixed arrays: three ints take 4 + 12 = 16, and two bools
            // take 4 + 2 padded to 8.
            Assert.Equal(24, position);
            Assert.Equal(position, stream.Count);

            var ui = new GameObject("UI");
            var list = (InAppList)new UnityEngine.Internal.Types.InAppListTypeBinding().CreateInstance();
            list.uiManager = ui.AddComponent<UIToolkit>();
            list.parent = ui.transform;
            list.waitText = ui.AddComponent<TextMesh>();
            // Each referenced object is registered under its id so ReaderReadPPtr can resolve it
            // on deserialize.
            foreach (UnityEngine.Object o in new UnityEngine.Object[] { list.uiManager, list.parent, list.waitText })
                objects[o.GetInstanceID()] = o;
            list.Unity_Serialize();
            var copy = (InAppList)new UnityEngine.Internal.Types.InAppListTypeBinding().CreateInstance();
            copy.Unity_Deserialize();
            Assert.Same(list.uiManager, copy.uiManager);
            // modalManager was never set, so its reference reads back as null.
            Assert.Null(copy.modalManager);
            Assert.Same(list.waitText, copy.waitText);

            var moved = new GameObject("Moved").transform;
            // Registering the new transform under the parent's negated id makes Remap return it
            // for parent.
            objects[-list.parent.GetInstanceID()] = moved;
            copy.Unity_RemapPPtrs();
            Assert.Same(moved, copy.parent);
            // No entry exists under uiManager's negated id, so remapping sets it to null.
            Assert.Null(copy.uiManager);
            // A non-engine object has no replacement and yields null.
            Assert.Null(PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance("not an engine object"));
        }
    }
}
