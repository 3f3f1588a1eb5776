/*
 * Tests drive the shared bridge from WinRTBridge.GetInstance() through each of its services:
 * integer ids for strong and weak references, long handles kept in blocks of 2048 slots with
 * native reference counts, marshalling of pointers, rects and glyphs, arrays reached through
 * handles, type names written to native buffers, assembly loading and exception reporting. The
 * constructor installs an exception handler that appends each reported message to reported, so a
 * test can check what the bridge reported rather than what it threw. The bridge keeps handle
 * blocks between tests, so the block tests first call FreeAllBlocks(false) to start from one empty
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using BridgeInterface;
using UnityEngine;
using Xunit;
using Handles = WinRTBridge.GCHandledObjects;

namespace Game.Tests
{
    /// <summary>
    /// The bridge's services as the phone player reaches them from GetInstance().
    /// </summary>
    public class BridgeServicesTests
    {
        /// <summary>
        /// GetInstance gives the same bridge every time, as the first test asserts, so handles and
        /// blocks left by one test are still there in the next.
        /// </summary>
        readonly IBridge bridge = WinRTBridge.WinRTBridge.GetInstance();
        readonly List<string> reported = new List<string>();

        public BridgeServicesTests()
        {
            // xUnit builds a new instance of the class for each test, so this handler is installed
            // again and reported starts empty in every test; only the message is kept and the
            // handle is dropped.
            bridge.ExceptionHandling.SetupExceptionHandler((handle, message) => reported.Add(message));
        }

        [Fact]
        public void Bridge_hands_out_its_services_and_the_player_control()
        {
            Assert.Same(bridge, WinRTBridge.WinRTBridge.GetInstance());
            Assert.IsType<WinRTBridge.Marshalling>(bridge.Marshalling);
            Assert.IsType<WinRTBridge.GCHandledObjects>(bridge.GCHandledObjects);

            var grid = new DrawingSurfaceBackgroundGrid();
            bridge.Control = grid;
            Assert.Same(grid, bridge.Control);
            // The setter casts to DrawingSurfaceBackgroundGrid, so a plain Grid, its base class,
            // fails with InvalidCastException.
            Assert.Throws<InvalidCastException>(() => bridge.Control = new Grid());

            var array = bridge.CreateArrayFromNativeArray(new object[] { 3, "three" });
            Assert.Equal(2, array.Length);
            Assert.Equal("three", array.GetValue(1));
            // An object array gives no native pointer, so Ptr is 0.
            Assert.Equal(0, array.Ptr);
        }

        /// <summary>
        /// With inlining off, the new object is never held in a local of the test method, so
        /// GC.Collect can reclaim it and the weak id resolves to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int CreateWeakToGarbage(IGCHandles handles)
        {
            return handles.CreateWeak(new object());
        }

        [Fact]
        public void GCHandles_give_ids_for_strong_and_weak_references_and_release_them()
        {
            var handles = bridge.GCHandles;
            var kept = new object();
            int strong = handles.Create(kept);
            int weak = CreateWeakToGarbage(handles);
            // A strong id is expected to be nonzero.
            Assert.NotEqual(0, strong);
            Assert.Same(kept, handles.GetObject(strong));
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Null(handles.GetObject(weak));

            // GetObjectGC turns an id into a long handle of GCHandledObjects, and CreateGC turns
            // such a handle back into a new id for the same object.
            long handle = handles.GetObjectGC(strong);
            Assert.Same(kept, Handles.GCHandleToObject(handle));
            Assert.Same(kept, handles.GetObject(handles.CreateGC(handle)));

            handles.Release(strong);
            Assert.Null(handles.GetObject(strong));
            // Releasing an id twice must not throw, and an id that was never given out, such as
            // -5, resolves to null.
            handles.Release(strong);
            Assert.Null(handles.GetObject(-5));
        }

        [Fact]
        public unsafe void GCHandledObjects_free_a_handle_once_the_native_side_drops_its_reference()
        {
            var objects = bridge.GCHandledObjects;
            // Resets the blocks without reporting leaks, so the slots used below are counted from
            // an empty first block.
            objects.FreeAllBlocks(false);
            var kept = new object();
            long plain = Handles.ObjectToGCHandle("plain");
            long retained = Handles.ObjectToGCHandleRetain(kept);
            int* counts = (int*)objects.GetPointerToReferences(0);
            // The low 11 bits of a handle are its slot in the block (0..2047), and a retained
            // handle starts with a reference count of 2 in the int array of block 0.
            Assert.Equal(2, counts[retained & 2047]);

            Handles.FreeGCHandledObject(retained);
            // After one free, the retained handle still resolves to its object, while the plain
            // handle resolves to null straight away.
            Assert.Same(kept, Handles.GCHandleToObject(retained));
            Handles.FreeGCHandledObject(plain);
            Assert.Null(Handles.GCHandleToObject(plain));

            // The count is written through the pointer, as native code would; the retained object
            // survives the first FreeHandles pass and is gone after the second, as the two
            // AllocatedObjectCount checks require.
            counts[retained & 2047] = 1;
            objects.FreeHandles();
            Assert.Equal(1, objects.AllocatedObjectCount);
            objects.FreeHandles();
            Assert.Equal(0, objects.AllocatedObjectCount);
            // Null has no slot and maps to -1, which ConvertObjectToBool reads as false.
            Assert.Equal(-1, Handles.ObjectToGCHandle(null));
            Assert.True(objects.ConvertObjectToBool(Handles.ObjectToGCHandle(true)));
            Assert.False(objects.ConvertObjectToBool(-1));
        }

        [Fact]
        public void GCHandledObjects_open_a_new_block_when_a_block_is_full_and_report_leaks_and_bad_blocks()
        {
            var objects = bridge.GCHandledObjects;
            objects.FreeAllBlocks(false);
            long last = 0;
            // Handles 0 to 2048 make 2049 handles; the last one, 2048, is block 2048 >> 11 = 1,
            // slot 2048 & 2047 = 0, so a second block has to be opened.
            for (int i = 0; i <= 2048; i++)
                last = Handles.ObjectToGCHandle(i);
            Assert.Equal(2048, last);
            Assert.Equal(2, objects.BlockCount);
            Assert.Equal(2048, Handles.GCHandleToObject(last));
            objects.ValidateBlocks();
            // Blocks filled through the normal calls pass ValidateBlocks with no report.
            Assert.Empty(reported);

            // Only blocks 0 and 1 exist, so block 5 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => objects.GetPointerToReferences(5));
            objects.FreeAllBlocks(true);
            // With reporting on, FreeAllBlocks(true) reports the block count and the leaked
            // objects; 2049 of them come from the loop above.
            Assert.Contains(reported, m => m.Contains("max blocks 2"));
            // The first report holds a handle to its exception too.
            Assert.Contains(reported, m => m.Contains("There were still 2050 allocated objects."));
            objects.FreeAllBlocks(false);
            // After the reset one empty block is left.
            Assert.Equal(1, objects.BlockCount);
            Assert.Equal(0, objects.AllocatedObjectCount);
        }

        [Fact]
        public void GCHandledObjects_ValidateObject_reports_a_block_slot_or_count_the_handle_does_not_match()
        {
            long handle = Handles.ObjectToGCHandle("checked");
            // A handle splits into block = handle >> 11 and slot = handle & 2047; handle 2049, for
            // example, is block 1, slot 1.
            int block = (int)(handle >> 11), slot = (int)(handle & 2047);
            // Each call gets one field wrong (block, slot, then count 2 where the plain handle has
            // 1), and the first line of each report names that field, in the same order.
            bridge.GCHandledObjects.ValidateObject(handle, block + 1, slot, 1, 0);
            bridge.GCHandledObjects.ValidateObject(handle, block, slot + 1, 1, 0);
            bridge.GCHandledObjects.ValidateObject(handle, block, slot, 2, 0);
            Assert.Equal(new[] { "blockId", "handleIdInBlock", "referenceCount" }.Select(c => "Exception: ValidateObject: " + c), reported.Select(m => m.Split('\n')[0]));
        }

        [Fact]
        public void Marshalling_moves_native_pointers_and_rects_and_calls_back_with_managed_data()
        {
            var marshalling = bridge.Marshalling;
            var style = new GUIStyle();
            var request = new ResourceRequest();
            // The pointer is written into the first field of a GUIStyle directly and into a
            // ResourceRequest through its handle; reading back by the other route shows both
            // routes use the same field.
            marshalling.MarshalNativePtrIntoFirstField(style, 0x1230);
            marshalling.MarshalNativePtrIntoFirstFieldGC(Handles.ObjectToGCHandle(request), 0x4560);
            Assert.Equal(0x1230, marshalling.MarshalFirstFieldIntoNativePtrGC(Handles.ObjectToGCHandle(style)));
            Assert.Equal(0x4560, marshalling.MarshalFirstFieldIntoNativePtr(request));
            Assert.Equal(2.5f, marshalling.MarshallGetManagedWaitForSecondsWait(Handles.ObjectToGCHandle(new WaitForSeconds(2.5f))));

            var uv = new RectWrapper { m_XMin = 2, m_YMin = 3, m_Width = 10, m_Height = 4 };
            // The arguments give index 65, uv and vert from the same rect, width 7.5, size 12,
            // style 1 and flipped true; uv x 2 plus width 10 makes 12, vert y 3 plus height 4
            // makes 7, and style 1 reads as FontStyle.Bold.
            long glyph = marshalling.MarshallNativeScriptingCharacterInfoTo(65, uv, uv, 7.5f, 12, 1, true);
            var info = (CharacterInfo)Handles.GCHandleToObject(glyph);
            Assert.Equal(12f, info.uv.x + info.uv.width);
            Assert.Equal(7f, info.vert.y + info.vert.height);
            Assert.Equal(FontStyle.Bold, info.style);

            var path = new NavMeshPath();
            var corners = new[] { new Vector3(1, 2, 3) };
            // The path gets native pointer 0x789 and the corner array, which the callback below
            // reports back as 1929, the decimal form of 0x789.
            marshalling.MarshallNativeNavMashPathTo(0x789, Handles.ArrayToGCHandle(corners), Handles.ObjectToGCHandle(path));

            var sent = new List<object>();
            // Callbacks are given by position: the second receives a NavMeshPath, the third a
            // GUIContent and the ninth a CharacterInfo, while the slots left null are not used by
            // this test; each one appends a line to sent in call order.
            marshalling.SetupMarshalCallbacks(null, (ptr, c) => sent.Add(ptr + ":" + ((Vector3[])Handles.GCHandleToPinnedArrayObject(c))[0]),
                (text, tip, image) => sent.Add(text + "|" + tip + "|" + image), null, null, null, null, null,
                (index, u, v, width, size, s, flipped) => sent.Add(index + " " + u.m_XMin + "," + u.m_Width + " " + width + " " + s + " " + flipped));
            marshalling.MarshallManagedMonoNavMeshPath(Handles.ObjectToGCHandle(path));
            marshalling.MarshallManagedMonoGUIContent(Handles.ObjectToGCHandle(new GUIContent { text = "Play", tooltip = "Start" }));
            marshalling.MarshallManagedScriptingCharacterInfo(glyph);
            // A GUIContent without an image sends -1, and the glyph is sent back with the same
            // index, rect, width, style and flipped flag it was made with.
            Assert.Equal(new object[] { "1929:" + new Vector3(1, 2, 3), "Play|Start|-1", "65 2,10 7.5 1 True" }, sent);
        }

        [Fact]
        public void Marshalling_reports_a_type_without_marshaler()
        {
            // A Vector3 has no marshaler, so 0 is returned and its type is reported; a string
            // fails with a second report naming KeyNotFoundException.
            Assert.Equal(0, bridge.Marshalling.MarshalFirstFieldIntoNativePtr(new Vector3()));
            bridge.Marshalling.MarshalNativePtrIntoFirstField("text", 1);
            Assert.Contains("MarshalFirstFieldIntoNativePtr type: UnityEngine.Vector3", reported[0]);
            Assert.Contains("KeyNotFoundException", reported[1]);
            // A handle of the wrong type for MarshallGetManagedWWWPtr throws InvalidCastException
            // here instead of being reported.
            Assert.Throws<InvalidCastException>(() => bridge.Marshalling.MarshallGetManagedWWWPtr(Handles.ObjectToGCHandle(new GUIStyle())));
        }

        [Fact]
        public unsafe void Arrays_are_made_pinned_read_and_written_through_handles()
        {
            long intType = Handles.ObjectToGCHandle(typeof(int));
            long numbers = bridge.ObjectInstantiation.CreateArray(intType, 4);
            // The int array is pinned, so a value written through the element pointer is seen by
            // GetArrayValue and one set by SetArrayValue is seen through the pointer.
            int* data = (int*)bridge.ArrayTools.GetArrayPointerToElement(numbers);
            data[2] = 42;
            Assert.Equal(42, Handles.GCHandleToObject(bridge.ArrayTools.GetArrayValue(numbers, 2)));
            bridge.ArrayTools.SetArrayValue(numbers, 3, Handles.ObjectToGCHandle(7));
            Assert.Equal(7, data[3]);

            long grid = bridge.ObjectInstantiation.CreateArray3D(Handles.ObjectToGCHandle(typeof(float)), 2, 3, 4);
            // The 3D array is 2 by 3 by 4, which makes 24 elements.
            Assert.Equal(24, bridge.ArrayTools.GetArrayLength(grid));
            Assert.IsType<float[,,]>(bridge.ArrayTools.GetArrayObject(grid));
            long flags = bridge.ObjectInstantiation.CreateArray2D(Handles.ObjectToGCHandle(typeof(bool)), 2, 2);
            // A bool[,] gets no element pointer (0), while the float[,,] above does.
            Assert.Equal(0, bridge.ArrayTools.GetArrayPointerToElement(flags));
            // Elements of 2D and 3D arrays are reached by their index in memory order.
            bridge.ArrayTools.SetArrayValue(grid, 23, Handles.ObjectToGCHandle(2.5f));
            // In memory order, [1, 2, 3] of a 2 by 3 by 4 array is 1*12 + 2*4 + 3 = 23, and in the
            // 2 by 2 flags [0, 1] is index 1.
            Assert.Equal(2.5f, ((float[,,])bridge.ArrayTools.GetArrayObject(grid))[1, 2, 3]);
            Assert.Equal(2.5f, ((float*)bridge.ArrayTools.GetArrayPointerToElement(grid))[23]);
            bridge.ArrayTools.SetArrayValue(flags, 1, Handles.ObjectToGCHandle(true));
            Assert.Equal(true, Handles.GCHandleToObject(bridge.ArrayTools.GetArrayValue(flags, 1)));
            Assert.True(((bool[,])bridge.ArrayTools.GetArrayObject(flags))[0, 1]);
            // A 2 by 2 array has indexes 0..3, so 4 throws.
            Assert.Throws<IndexOutOfRangeException>(() => bridge.ArrayTools.GetArrayValue(flags, 4));

            // Structs holding references, directly through an interface or inside a nested struct, are not pinned.
            foreach (Type holder in new[] { typeof(Compared), typeof(Wrapped) })
            {
                long held = bridge.ObjectInstantiation.CreateArray(Handles.ObjectToGCHandle(holder), 2);
                Assert.Equal(0, bridge.ArrayTools.GetArrayPointerToElement(held));
            }

            long names = bridge.ObjectInstantiation.CreateArray(Handles.ObjectToGCHandle(typeof(string)), 2);
            bridge.ArrayTools.SetArrayStringValue(names, 1, "Grenadier");
            Assert.Equal("Grenadier", bridge.ArrayTools.GetArrayStringValue(names, 1));
            // Strings go in and out through the string calls, and a string array gets no element
            // pointer.
            Assert.Equal(0, bridge.ArrayTools.GetArrayPointerToElement(names));

            long one = Handles.ObjectToGCHandle(new[] { 1.5 });
            Assert.Equal(1, bridge.ArrayTools.GetArrayLength(bridge.TypeInformation.CastObjectToArray(one)));
            // The null handle -1 stays -1 when cast, and casting it to a scripting array gives
            // something of length 0.
            Assert.Equal(-1, bridge.TypeInformation.CastObjectToArray(-1));
            Assert.Equal(0, bridge.ArrayTools.GetArrayLength(bridge.TypeInformation.CastScriptingObjectToScriptingArray(-1)));
            // A negative length throws an ArgumentException or a subtype.
            Assert.ThrowsAny<ArgumentException>(() => bridge.ObjectInstantiation.CreateArray(intType, -1));
        }

        /// <summary>
        /// The nested class gives + separators in the type name at 1045; the structs hold a
        /// reference directly through an interface or one level down inside Named.
        /// </summary>
        class Outer { public class Inner { } }
        struct Compared { public IComparable value; }
        struct Named { public int id; public string name; }
        struct Wrapped { public Named inner; }

        [Fact]
        public void Type_names_are_copied_to_native_buffers_up_to_255_bytes()
        {
            // Three 256-byte buffers for the assembly, the namespace and the name, each with room
            // for 255 bytes and the zero byte that PtrToStringUTF8 stops at.
            int assembly = BridgeHost.LowAlloc(3 * 256), space = assembly + 256, name = assembly + 512;
            var info = bridge.TypeInformation;
            Assert.True(info.GetUnityType(Handles.ObjectToGCHandle(typeof(Dictionary<string, Outer.Inner>)), assembly, space, name));
            Assert.Equal("System.Private.CoreLib.dll", Marshal.PtrToStringUTF8(assembly));
            Assert.Equal("System.Collections.Generic", Marshal.PtrToStringUTF8(space));
            Assert.Equal("Dictionary`2[System.String,Game.Tests.BridgeServicesTests+Outer+Inner]", Marshal.PtrToStringUTF8(name));
            Assert.True(info.GetUnityTypeFromObject(Handles.ObjectToGCHandle(new GUIStyle()), assembly, space, name));
            Assert.Equal("UnityEngine.dll|UnityEngine|GUIStyle", Marshal.PtrToStringUTF8(assembly) + "|" + Marshal.PtrToStringUTF8(space) + "|" + Marshal.PtrToStringUTF8(name));

            var tooLong = typeof((Outer.Inner, Outer.Inner, Outer.Inner, Outer.Inner, Outer.Inner, Outer.Inner));
            // Each "Game.Tests.BridgeServicesTests+Outer+Inner" is 42 characters; six of them,
            // with "ValueTuple`6[", five commas and "]", make 271, past 255, so the call returns
            // false.
            Assert.False(info.GetUnityType(Handles.ObjectToGCHandle(tooLong), assembly, space, name));
        }

        [Fact]
        public unsafe void Utils_load_the_script_assemblies_and_compare_collect_and_send_gui_content()
        {
            var utils = bridge.Utils;
            // Lines end in \r\n or \n; notes.txt, Missing.dll and Bad:Name.dll are skipped without
            // setting an error, as the null LoadAssembliesError and the name list below show.
            int metadata = utils.LoadAssemblies("Prime31.dll\r\nUnityEngine.dll\nnotes.txt\nWinRTBridge.dll\r\nAssembly-CSharp.dll\nRenriLin.dll\nMissing.dll\nBad:Name.dll\n");
            Assert.NotEqual(0, metadata);
            Assert.Null(utils.LoadAssembliesError);
            Assert.Equal(2, *(int*)metadata);
            // The loaded list is private and static, so it is read by reflection.
            var loaded = (List<System.Reflection.Assembly>)typeof(WinRTBridge.AssemblyProvider)
                .GetProperty("LoadedAssemblies", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            var names = loaded.Select(a => a.GetName().Name).ToList();
            Assert.Equal(new[] { "UnityEngine", "Assembly-CSharp" }, names.Take(2));
            // Only UnityEngine and Assembly-CSharp have a fixed place at the front; the other
            // names are sorted before comparing because their order is not asserted.
            Assert.Equal(new[] { "Prime31", "RenriLin", "System.Private.CoreLib", "WinRTBridge" }, names.Skip(2).OrderBy(n => n));

            Assert.Equal(0, utils.LoadAssemblies(null));
            // A null list returns 0 and leaves a message in LoadAssembliesError.
            Assert.StartsWith("Failed to load assemblies:", utils.LoadAssembliesError);

            var sent = new List<string>();
            utils.ScriptingGUIContentToTempNative(new GUIContent { tooltip = "tip" }, (text, tip, image) => sent.Add(text + "|" + tip + "|" + image));
            utils.ScriptingGUIContentToTempNativeGC(Handles.ObjectToGCHandle(new GUIContent { text = "OK" }), (text, tip, image) => sent.Add(text + "|" + tip + "|" + image));
            // Null text is sent as "(Null)" with an empty image by the direct call, while the
            // handle call sends an empty tooltip and image -1.
            Assert.Equal(new[] { "(Null)|tip|", "OK||-1" }, sent);

            var shared = new GameObject("Bunker");
            Assert.True(utils.CompareObjects(Handles.ObjectToGCHandle(shared), Handles.ObjectToGCHandle(shared)));
            // Objects are compared by identity, so a second GameObject with the same name is not
            // equal.
            Assert.False(utils.CompareObjects(Handles.ObjectToGCHandle(shared), Handles.ObjectToGCHandle(new GameObject("Bunker"))));
            Assert.Equal(GC.MaxGeneration, utils.GCMaxGeneration());
            int before = GC.CollectionCount(0);
            utils.GCCollect(0);
            // GCCollect(0) is expected to run exactly one generation 0 collection.
            Assert.Equal(before + 1, GC.CollectionCount(0));
        }

        [Fact]
        public void Exceptions_are_raised_described_and_reported_to_the_player()
        {
            var handling = bridge.ExceptionHandling;
            var raised = Assert.Throws<UnityException>(() => handling.RaiseException(0, "Native assert"));
            Assert.Equal("Native assert", raised.Message);
            // Severity 0 throws a UnityException carrying the message, while severity 3 neither
            // throws nor reports, which is why reported.Single() holds below.
            handling.RaiseException(3, "ignored");

            var description = handling.GetExceptionDescription(Handles.ObjectToGCHandle(raised));
            Assert.Equal("UnityException: Native assert", description.condition);
            // The condition is the type name, a colon and the message, and the stack trace
            // includes the RaiseException frame.
            Assert.Contains("RaiseException", description.stacktrace);

            var wrong = handling.GetExceptionDescription(Handles.ObjectToGCHandle("not an exception"));
            Assert.StartsWith("<Exception occured", wrong.condition);
            Assert.Contains("InvalidCastException", reported.Single());
            // A handle to something that is not an exception gives a placeholder condition and
            // exactly one report naming the cast failure and GetExceptionDescription.
            Assert.Contains("AdditionalInfo:GetExceptionDescription(", reported.Single());
        }
    }
}
