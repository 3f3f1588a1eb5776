/*
 * These tests drive the function table that bridge.MethodTools writes into native memory, calling
 * each slot through an unmanaged function pointer the way native code would. The constructor
 * registers a handler that collects reported messages, loads the script assemblies, allocates the
 * slots and has InitializeFunctionTable fill them, so each test starts with a filled table.
 * Objects cross as GC handle longs converted by GCHandledObjects, and methods cross as the
 * MethodHandle values that Method returns. -1 is passed as the target of static calls and comes
 * back when a call gives no result, while the failure itself lands in reported instead of
 * escaping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BridgeInterface;
using RenriLin;
using UnityEngine;
using Xunit;
using Handles = WinRTBridge.GCHandledObjects;

namespace Game.Tests
{
    /// <summary>
    /// The native side reaches the scripts only through the 17 functions of the table that
    /// MethodTools fills, after the script assemblies are loaded.
    /// </summary>
    public unsafe class MethodToolsTests
    {
        readonly IBridge bridge = WinRTBridge.WinRTBridge.GetInstance();
        readonly IntPtr* table;
        /// <summary>
        /// Messages arrive in the order the calls fail, which is why the failure test reads index 0
        /// and then index 1.
        /// </summary>
        readonly List<string> reported = new List<string>();

        public MethodToolsTests()
        {
            // Script exceptions raised inside table calls come here rather than propagating out of
            // the unmanaged call; the handle argument is ignored.
            bridge.ExceptionHandling.SetupExceptionHandler((handle, message) => reported.Add(message));
            bridge.Utils.LoadAssemblies("UnityEngine.dll\nPrime31.dll\nRenriLin.dll");
            // One 8-byte pointer slot per table entry, 17 * 8 = 136 bytes; LowAlloc returns the
            // address as an int, which is cast to a pointer after the table is filled.
            int address = BridgeHost.LowAlloc(17 * 8);
            bridge.MethodTools.InitializeFunctionTable(address);
            // Slots are indexed 0 to 16, and each call site casts its slot to the signature it
            // expects; a wrong cast is not caught at compile time.
            table = (IntPtr*)address;
        }

        static IntPtr Method(Type type, string name, params Type[] parameters)
        {
            // Exact parameter types select the overload, such as Math.Abs(int) rather than
            // Abs(double). If nothing matches, GetMethod returns null and reading MethodHandle
            // throws NullReferenceException.
            return type.GetMethod(name, parameters).MethodHandle.Value;
        }

        [Fact]
        public void Table_reaches_a_registry_creates_an_instance_and_invokes_its_methods()
        {
            var registry = Method(typeof(UnityEngine.Internal.UnityTypeResolver), "GetUnityType", typeof(int));
            // Slot 0 takes a number and the resolver method's handle and returns a binding
            // pointer; the same binding is then passed to slots 1 and 2.
            IntPtr binding = ((delegate* unmanaged<int, IntPtr, IntPtr>)table[0])(639, registry);
            // For a number with no binding, slot 0 gives back IntPtr.Zero instead of throwing.
            Assert.Equal(IntPtr.Zero, ((delegate* unmanaged<int, IntPtr, IntPtr>)table[0])(613, registry));
            // Slot 1 returns a GC handle to the binding's System.Type, and slot 2 returns a handle
            // to a newly created instance.
            long type = ((delegate* unmanaged<IntPtr, long>)table[1])(binding);
            Assert.Equal(typeof(JsonObject), Handles.GCHandleToObject(type));
            long instance = ((delegate* unmanaged<IntPtr, long>)table[2])(binding);
            // Slot 3 returns -1 for this instance handle, and the handle still resolves to the
            // JsonObject afterwards.
            Assert.Equal(-1, ((delegate* unmanaged<long, long>)table[3])(instance));
            Assert.IsType<JsonObject>(Handles.GCHandleToObject(instance));

            var go = new GameObject("Gun");
            var name = Marshal.StringToHGlobalUni("Gun");
            // Slot 9 reads its second argument as a pointer to a UTF-16 string, so the buffer from
            // StringToHGlobalUni must stay allocated until the call returns and is released only
            // after it.
            long found = ((delegate* unmanaged<long, long, IntPtr, long>)table[9])(-1, (long)name, Method(typeof(GameObject), "Find", typeof(string)));
            Marshal.FreeHGlobal(name);
            Assert.Same(go, Handles.GCHandleToObject(found));
            ((delegate* unmanaged<long, long, IntPtr, long>)table[5])(found, 0, Method(typeof(GameObject), "SetActive", typeof(bool)));
            // Slot 5 passes its long as a bool, so 0 arrives as false and SetActive(false) clears
            // activeSelf.
            Assert.False(go.activeSelf);

            // Slots 6, 7 and 8 reinterpret the long as an int, float bits and double bits: -7
            // gives Abs 7, SingleToInt32Bits(6.25f) gives Sqrt 2.5f, and DoubleToInt64Bits(2.25)
            // gives 1.5. Each result comes back as a handle to the boxed value.
            long abs = ((delegate* unmanaged<long, long, IntPtr, long>)table[6])(-1, -7, Method(typeof(Math), "Abs", typeof(int)));
            Assert.Equal(7, Handles.GCHandleToObject(abs));
            long sqrt = ((delegate* unmanaged<long, long, IntPtr, long>)table[7])(-1, BitConverter.SingleToInt32Bits(6.25f), Method(typeof(Mathf), "Sqrt", typeof(float)));
            Assert.Equal(2.5f, Handles.GCHandleToObject(sqrt));
            long root = ((delegate* unmanaged<long, long, IntPtr, long>)table[8])(-1, BitConverter.DoubleToInt64Bits(2.25), Method(typeof(Math), "Sqrt", typeof(double)));
            Assert.Equal(1.5, Handles.GCHandleToObject(root));

            // Slot 10 treats its second argument as a GC handle to the object passed, here an
            // Action; ran is checked only after PluginsHost.Drain has run the queued work.
            bool ran = false;
            ((delegate* unmanaged<long, long, IntPtr, long>)table[10])(-1, Handles.ObjectToGCHandle((Action)(() => ran = true)), Method(typeof(UIHelper), "runOnUiThread", typeof(Action)));
            PluginsHost.Drain();
            Assert.True(ran);
            // None of the calls above reported an error.
            Assert.Empty(reported);
        }

        [Fact]
        public void Table_invokes_a_bridge_entry_point_with_its_argument_slots()
        {
            int pressed = 0;
            // Slot 4 passes a pointer to argument slots; stackalloc keeps this one-slot block
            // valid for both calls, and it holds the callback's handle.
            long* args = stackalloc long[1];
            args[0] = Handles.ObjectToGCHandle((Action)(() => pressed++));
            ((delegate* unmanaged<long, long*, IntPtr, long>)table[4])(-1, args, Method(typeof(UIHelper), "AddBackButtonHandler", typeof(long), typeof(long*)));
            // After the handler is added, this press runs the callback once; after the handler is
            // removed with the same slots, the second press does not, so pressed ends at 1.
            UIHelper.backButtonPressed();
            ((delegate* unmanaged<long, long*, IntPtr, long>)table[4])(-1, args, Method(typeof(UIHelper), "RemoveBackButtonHandler", typeof(long), typeof(long*)));
            UIHelper.backButtonPressed();
            Assert.Equal(1, pressed);
        }

        [Fact]
        public void Table_reads_and_writes_boolean_single_and_struct_members()
        {
            var go = new GameObject("Camera");
            var camera = go.AddComponent<Camera>();
            // Each handle is made once and used for both the getter and the setter handles below.
            long cam = Handles.ObjectToGCHandle(camera), transform = Handles.ObjectToGCHandle(go.transform);

            ((delegate* unmanaged<long, int, IntPtr, void>)table[12])(cam, 0, typeof(Behaviour).GetProperty("enabled").SetMethod.MethodHandle.Value);
            // Slot 12 passes an int as a bool, so 0 disables the camera, and slot 11 returns the
            // bool as an int, 0 for false.
            Assert.False(camera.enabled);
            Assert.Equal(0, ((delegate* unmanaged<long, IntPtr, int>)table[11])(cam, typeof(Behaviour).GetProperty("enabled").GetMethod.MethodHandle.Value));

            ((delegate* unmanaged<long, float, IntPtr, void>)table[14])(cam, 1.5f, typeof(Camera).GetProperty("aspect").SetMethod.MethodHandle.Value);
            // Slots 14 and 13 pass and return the float unchanged, so 1.5f survives the round
            // trip.
            Assert.Equal(1.5f, ((delegate* unmanaged<long, IntPtr, float>)table[13])(cam, typeof(Camera).GetProperty("aspect").GetMethod.MethodHandle.Value));

            // Slot 16 sets one float component of a struct property by index: index 1 replaces y
            // with 8 while x and z keep 1 and 3.
            go.transform.position = new Vector3(1, 2, 3);
            ((delegate* unmanaged<long, float, int, IntPtr, void>)table[16])(transform, 8f, 1, typeof(Transform).GetProperty("position").SetMethod.MethodHandle.Value);
            Assert.Equal(new Vector3(1, 8, 3), go.transform.position);
            // Slot 15 reads the component at index 2, the z of (1, 8, 3).
            Assert.Equal(3f, ((delegate* unmanaged<long, int, IntPtr, float>)table[15])(transform, 2, typeof(Transform).GetProperty("position").GetMethod.MethodHandle.Value));
        }

        [Fact]
        public void Table_reports_a_failing_script_call_and_gives_no_result()
        {
            var text = Marshal.StringToHGlobalUni("twelve");
            // int.Parse("twelve") throws FormatException inside the call; the table reports its
            // text and returns -1.
            long result = ((delegate* unmanaged<long, long, IntPtr, long>)table[9])(-1, (long)text, Method(typeof(int), "Parse", typeof(string)));
            Marshal.FreeHGlobal(text);
            Assert.Equal(-1, result);
            Assert.Contains("System.FormatException", reported[0]);

            // A Vector3 has components 0 to 2, so index 3 makes slot 15 return 0f and report the
            // bad index as the second message.
            float missing = ((delegate* unmanaged<long, int, IntPtr, float>)table[15])(Handles.ObjectToGCHandle(new GameObject().transform), 3, typeof(Transform).GetProperty("position").GetMethod.MethodHandle.Value);
            Assert.Equal(0f, missing);
            Assert.Contains("has no float component 3", reported[1]);
        }
    }
}
