/*
 * Walks the bridge's services in a fixed order, feeding each the inputs read through HostInputs
 * and printing what it returns. The exception handler and the Control grid are set first, since
 * later steps read reports and grid.Children. The serialization callbacks share stream and
 * position: writes append and reads consume from position, so values must be read back in the
 * order and alignment they were written. Addresses cross as 32-bit ints, kept low by LowAlloc or
 * widened again by NativeAddress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BridgeInterface;
using UnityEngine.Serialization;
using Handles = WinRTBridge.GCHandledObjects;

// The phone player's part for the bridge: starts from WinRTBridge.GetInstance() and runs each bridge service
// on the inputs, printing what each computed. Inputs (key=value, defaults in brackets):
//   objects=N [2050] handles to allocate   ptr=N [0x1234] native pointer   rect=x,y,w,h [2,3,10,4]
//   assemblies=a.dll,… [UnityEngine.dll,Prime31.dll,RenriLin.dll,Assembly-CSharp.dll,notes.txt]
//   ids=N,… [613,639,647] type ids   abs=N [-7]   array=N,… [3,1,4,1,5]   dims=AxBxC [2x3x4]
//   error=text [Native assert]   values=N,… [-123,7,42]   message=text [Saved]   typed=text [Captain]
// The bridge passes addresses as 32-bit ints: the host's memory comes from below 2 GiB, and its
// callbacks rebuild the bridge's stack and heap addresses (NativeAddress).
public static unsafe class BridgeHost
{
	static readonly List<byte> stream = new List<byte>();
	static int position;
	/// <summary>
	/// Upper 32 bits of a pinned one-byte array's address, pinned for the life of the process; for
	/// example, an array at 0x7f3a00012340 gives 0x7f3a00000000.
	/// </summary>
	static readonly long heap = (long)GCHandle.Alloc(new byte[1], GCHandleType.Pinned).AddrOfPinnedObject() & ~0xFFFFFFFFL;

	// The input's numbers; one that doesn't parse is reported and left out, and an input of a fixed
	// size given too few takes its default.
	static int[] Ints(string key, string fallback, int size = 0)
	{
		int[] given = HostInputs.List<int>(key, fallback, key + " value", int.TryParse, ",x");
		if (given.Length >= size)
			return given;
		// Too few numbers takes the whole fallback, not a mix: rect=1,2 gives 2,3,10,4. The
		// fallback splits on comma and x alike, so 2x3x4 gives 2,3,4.
		Console.Error.WriteLine(key + " takes " + size + " numbers: " + fallback + " taken");
		return fallback.Split(',', 'x').Select(int.Parse).ToArray();
	}

	[DllImport("libc")]
	static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	[DllImport("libc")]
	static extern int munmap(IntPtr addr, UIntPtr length);

	// Zeroed memory whose address fits in an int.
	public static int LowAlloc(int size)
	{
		// Hints run from 0x50000000 in 16 MiB steps below 2 GiB; mmap may place the mapping
		// elsewhere, so a result is kept only if it ends at or below int.MaxValue.
		for (long hint = 0x50000000; hint < 0x80000000; hint += 0x1000000)
		{
			// Protection 3 and flags 0x22 ask for readable, writable, private anonymous pages,
			// which start zeroed.
			var p = mmap(new IntPtr(hint), (UIntPtr)size, 3, 0x22, -1, IntPtr.Zero);
			if (p.ToInt64() != -1 && p.ToInt64() + size <= int.MaxValue)
				return (int)p;
			munmap(p, (UIntPtr)size);
		}
		throw new OutOfMemoryException("no memory below 2 GiB");
	}

	/// <summary>
	/// An address just above this call's own stack frame is one of the bridge's stack buffers and
	/// takes the upper half of the stack address; any other is a pinned managed buffer and takes the
	/// upper half of an array this host pinned (the GC heap shares it).
	/// </summary>
	public static byte* NativeAddress(int truncated)
	{
		// stack keeps the upper 32 bits of this frame's address and takes the truncated value as
		// its low 32 bits. It counts only when it lies above the frame and less than 64 KiB above
		// it. For example, frame 0x7ffc00008000 and truncated 0x8400 give 0x7ffc00008400, which is
		// 0x400 above, so it is a stack address; truncated 0x01000000 lies almost 16 MiB above and
		// goes to heap.
		long own = (long)&truncated, stack = (own & ~0xFFFFFFFFL) | (uint)truncated;
		return (byte*)(stack > own && stack - own < 0x10000 ? stack : heap | (uint)truncated);
	}

	/// <summary>
	/// Pads the stream with zero bytes up to a multiple of 4, so 13 bytes become 16.
	/// </summary>
	[UnmanagedCallersOnly] static void WriterAlign() { while (stream.Count % 4 != 0) stream.Add(0); }
	/// <summary>
	/// Rounds the read position up the same way: (13 + 3) &amp; ~3 = 16, and 16 stays 16.
	/// </summary>
	[UnmanagedCallersOnly] static void ReaderAlign() { position = (position + 3) & ~3; }
	[UnmanagedCallersOnly] static void Write(int ptr, int size) { byte* p = NativeAddress(ptr); for (int i = 0; i < size; i++) stream.Add(p[i]); }
	[UnmanagedCallersOnly] static void Read(int ptr, int size) { byte* p = NativeAddress(ptr); for (int i = 0; i < size; i++) p[i] = stream[position++]; }
	[UnmanagedCallersOnly] static void Ignore(int value) { }
	[UnmanagedCallersOnly] static long NoObject() { return -1; }

	public static int Run(string[] args)
	{
		IBridge bridge = WinRTBridge.WinRTBridge.GetInstance();
		var reports = new List<string>();
		// Keeps only the first line of each reported message for the later printouts.
		bridge.ExceptionHandling.SetupExceptionHandler((handle, message) => reports.Add(message.Split('\n')[0]));
		var grid = new DrawingSurfaceBackgroundGrid();
		bridge.Control = grid;
		Console.WriteLine("services: " + string.Join(", ", typeof(IBridge).GetProperties().Where(p => p.GetValue(bridge) != null).Select(p => p.Name)));

		int count = Ints("objects", "2050", 1)[0];
		long last = -1;
		for (int i = 0; i < count; i++)
			last = Handles.ObjectToGCHandle(i);
		var objects = bridge.GCHandledObjects;
		// A handle splits into a block, the bits above the low 11, and a slot, the low 11 bits (0
		// to 2047); 2050 distinct handles are more than one block's 2048 slots.
		Console.WriteLine("GCHandledObjects: " + count + " handles: last " + last + " (block " + (last >> 11) + ", slot " + (last & 2047) + "), blocks " + objects.BlockCount + ", allocated " + objects.AllocatedObjectCount);
		objects.FreeHandles();
		objects.FreeHandles();
		int id = bridge.GCHandles.Create("kept");
		Console.WriteLine("GCHandledObjects after two sweeps: allocated " + objects.AllocatedObjectCount + "; GCHandles id " + id + " -> " + bridge.GCHandles.GetObject(id));

		// The value is read as hex with or without 0x, so ptr=10 means 16; with no valid number,
		// 0x1234 is used.
		int ptr = HostInputs.List<int>("ptr", "0x1234", "ptr value", (string text, out int value) => int.TryParse(text.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out value)).FirstOrDefault(0x1234);
		var style = new UnityEngine.GUIStyle();
		bridge.Marshalling.MarshalNativePtrIntoFirstField(style, ptr);
		int[] r = Ints("rect", "2,3,10,4", 4);
		var rect = new RectWrapper { m_XMin = r[0], m_YMin = r[1], m_Width = r[2], m_Height = r[3] };
		var glyph = (UnityEngine.CharacterInfo)Handles.GCHandleToObject(bridge.Marshalling.MarshallNativeScriptingCharacterInfoTo(65, rect, rect, 1, 12, 0, false));
		// xMax and yMax come from the returned glyph's uv as x + width and y + height; a uv equal
		// to the default rect gives 12 and 7.
		Console.WriteLine("Marshalling: GUIStyle m_Ptr 0x" + bridge.Marshalling.MarshalFirstFieldIntoNativePtr(style).ToString("x") + "; rect -> xMax " + (glyph.uv.x + glyph.uv.width) + ", yMax " + (glyph.uv.y + glyph.uv.height)
			+ "; marshal callback pointer " + bridge.Marshalling.GetMarshalFirstFieldIntoNativePtrDelegatePtr() + " (" + (reports.LastOrDefault() ?? "ok") + ")");

		string assemblies = HostInputs.Get("assemblies", "UnityEngine.dll,Prime31.dll,RenriLin.dll,Assembly-CSharp.dll,notes.txt");
		// LoadAssemblies takes one name per line. The address it returns, unless 0, starts with
		// the int count of registries, and their 64-bit pointers follow at offset 8.
		int metadata = bridge.Utils.LoadAssemblies(assemblies.Replace(',', '\n'));
		var loaded = (List<Assembly>)typeof(WinRTBridge.AssemblyProvider).GetProperty("LoadedAssemblies", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		int registries = metadata == 0 ? 0 : *(int*)metadata;
		Console.WriteLine("Utils: loaded in order: " + string.Join(", ", loaded.Select(a => a.GetName().Name)) + "; metadata lists " + registries + " type registries" + (bridge.Utils.LoadAssembliesError ?? ""));
		// Three 256-byte buffers below 2 GiB take GetUnityType's three strings, which are read
		// back as UTF-8.
		int names = LowAlloc(768);
		bridge.TypeInformation.GetUnityType(Handles.ObjectToGCHandle(typeof(Dictionary<string, List<int>>)), names, names + 256, names + 512);
		Console.WriteLine("TypeInformation: type name: " + Marshal.PtrToStringUTF8(names) + " | " + Marshal.PtrToStringUTF8(names + 256) + " | " + Marshal.PtrToStringUTF8(names + 512));

		int tableAddress = LowAlloc(17 * 8);
		bridge.MethodTools.InitializeFunctionTable(tableAddress);
		var table = (IntPtr*)tableAddress;
		foreach (int typeId in Ints("ids", "613,639,647"))
		{
			IntPtr binding = IntPtr.Zero;
			// Asks each registry in turn and stops at the first non-zero binding; with 0
			// registries, the id is reported as unknown.
			for (int i = 0; i < registries && binding == IntPtr.Zero; i++)
				binding = ((delegate* unmanaged<int, IntPtr, IntPtr>)table[0])(typeId, (IntPtr)((long*)(metadata + 8))[i]);
			if (binding == IntPtr.Zero)
			{
				Console.WriteLine("MethodTools: type id " + typeId + ": no registry knows it");
				continue;
			}
			// Table entries 1 and 2 return GC handles, which are turned back into the binding's
			// Type and an instance; a null prints as no type or none.
			var type = (Type)Handles.GCHandleToObject(((delegate* unmanaged<IntPtr, long>)table[1])(binding));
			var instance = Handles.GCHandleToObject(((delegate* unmanaged<IntPtr, long>)table[2])(binding));
			Console.WriteLine("MethodTools: type id " + typeId + ": " + (type == null ? "no type" : type.FullName) + ", instance " + (instance == null ? "none" : instance.GetType().Name));
		}
		int abs = Ints("abs", "-7", 1)[0];
		// Entry 6 calls the method given by its handle and returns a handle to the result: with
		// -7, that is the boxed 7.
		long absolute = ((delegate* unmanaged<long, long, IntPtr, long>)table[6])(-1, abs, typeof(Math).GetMethod("Abs", new[] { typeof(int) }).MethodHandle.Value);
		Console.WriteLine("MethodTools: Math.Abs(" + abs + ") through the table: " + Handles.GCHandleToObject(absolute));

		int[] values = Ints("array", "3,1,4,1,5");
		long array = bridge.ObjectInstantiation.CreateArray(Handles.ObjectToGCHandle(typeof(int)), values.Length);
		// The pointer addresses the first element, so the values go straight into the managed
		// array that GetArrayObject returns: 3,1,4,1,5 read back unchanged.
		int* data = (int*)bridge.ArrayTools.GetArrayPointerToElement(array);
		for (int i = 0; i < values.Length; i++)
			data[i] = values[i];
		int[] dims = Ints("dims", "2x3x4", 3);
		long cube = bridge.ObjectInstantiation.CreateArray3D(Handles.ObjectToGCHandle(typeof(float)), dims[0], dims[1], dims[2]);
		Console.WriteLine("arrays: int array written natively, read back: " + string.Join(",", (int[])bridge.ArrayTools.GetArrayObject(array)) + "; " + string.Join("x", dims) + " array length " + bridge.ArrayTools.GetArrayLength(cube));

		bridge.Utils.ScriptingGUIContentToTempNative(new UnityEngine.GUIContent { tooltip = "tip" }, (text, tip, image) => Console.WriteLine("Utils: GUI content sent as " + text + "/" + tip + "; GC generations 0.." + bridge.Utils.GCMaxGeneration()));

		try
		{
			bridge.ExceptionHandling.RaiseException(0, HostInputs.Get("error", "Native assert"));
		}
		catch (UnityEngine.UnityException e)
		{
			Console.WriteLine("ExceptionHandling: raised and described: " + bridge.ExceptionHandling.GetExceptionDescription(Handles.ObjectToGCHandle(e)).condition);
		}
		// A plain object has no fields; reports.Last() then prints whatever message the handler
		// collected most recently.
		bridge.Marshalling.MarshalFirstFieldIntoNativePtr(new object());
		Console.WriteLine("ExceptionHandling: reported to the player: " + reports.Last());

		long ignore = (long)(delegate* unmanaged<int, void>)&Ignore;
		// Only align and write are live on the writer; its other five callbacks all get Ignore.
		bridge.SetupSerializationWriter((long)(delegate* unmanaged<void>)&WriterAlign, (long)(delegate* unmanaged<int, int, void>)&Write, ignore, ignore, ignore, ignore, ignore);
		bridge.SetupSerializationReader((long)(delegate* unmanaged<void>)&ReaderAlign, (long)(delegate* unmanaged<int, int, void>)&Read, (long)(delegate* unmanaged<long>)&NoObject, ignore, ignore, ignore, ignore);
		int[] saved = Ints("values", "-123,7,42");
		SerializedStateWriter.Instance.WriteInt32(saved.Length);
		foreach (int v in saved)
			SerializedStateWriter.Instance.WriteInt32(v);
		SerializedStateWriter.Instance.WriteString(HostInputs.Get("message", "Saved"));
		SerializedStateWriter.Instance.WriteBoolean(true);
		// Align pads after the boolean, and the printed byte count includes the padding; the count
		// and 3 values alone take 16 bytes.
		SerializedStateWriter.Instance.Align();
		// The reads follow the write order exactly: count, values, string, boolean.
		var back = new int[SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < back.Length; i++)
			back[i] = SerializedStateReader.Instance.ReadInt32();
		Console.WriteLine("serialization: wrote " + stream.Count + " bytes, read back " + string.Join(",", back) + ", \"" + SerializedStateReader.Instance.ReadString() + "\" and " + SerializedStateReader.Instance.ReadBoolean());

		var phone = bridge.WP8Utility;
		MessageBox.Shown += (text, caption) => Console.WriteLine("WP8Utility: message box [" + caption + "] " + text);
		phone.DisplayMessageBox(HostInputs.Get("message", "Saved"), "Game");
		phone.EnableUserIdleDetection = false;
		PluginsHost.Drain();
		Console.WriteLine("WP8Utility: " + phone.GetOperatingSystem() + " (" + phone.GetOperatingSystemNumeric() + "), device " + phone.GetDeviceName() + " by " + phone.GetDeviceManufacturer()
			+ ", id " + phone.GetDeviceUniqueId() + ", memory " + phone.GetApplicationCurrentMemoryUsage() + " of " + phone.GetDeviceTotalMemory() + ", DPI " + phone.GetDPI() + ", idle detection " + phone.EnableUserIdleDetection);

		var keyboard = phone.CreateKeyboard();
		keyboard.Show("", WP8KeyboardType.Default, true, false, false);
		PluginsHost.Drain();
		// The cast relies on Show having put a TextBox first among the grid's children.
		var box = (TextBox)grid.Children[0];
		string typed = HostInputs.Get("typed", "Captain");
		// The text and the Enter key are applied on the grid's dispatcher, and Drain runs before
		// the keyboard's state is printed.
		grid.Dispatcher.BeginInvoke(() => { box.Text = typed; box.RaiseKeyUp(Key.Enter); });
		PluginsHost.Drain();
		Console.WriteLine("WP8Keyboard: typed \"" + keyboard.Text + "\", active " + keyboard.IsActive + ", done " + keyboard.IsDone + ", canceled " + keyboard.WasCanceled + ", boxes left " + grid.Children.Count);
		return 0;
	}
}
