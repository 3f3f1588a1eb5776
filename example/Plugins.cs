/*
 * Looks up each type id in two registries and prints what the binding behind the returned handle
 * creates and reports. It then drives UIHelper's entry points with two new dispatchers and prints
 * whether each queued action ran on the thread expected. Objects cross those entry points as GC
 * handle values passed by address. Each step that queues work drains the target dispatcher before
 * the next step, so the output lines come in call order. Dispatcher threads are captured first, so
 * that each action can compare Thread.CurrentThread against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using RenriLin;
using UnityEngine.Internal;
using WinRTBridge;

// The plugins' host: asks the type registries of 002 and 003 for each id, as the native side
// does, then drives UIHelper through the bridge's entry points.
//   plugins [ids=N,...]   (default: 612 to 648, the known ids and one unknown at each end)
public static class PluginsHost
{
	public static int Run(string[] args)
	{
		// Range(612, 37) yields 612 through 648 inclusive. With an ids input, entries that
		// int.TryParse rejects are reported and skipped, and an empty ids= prints no bindings at
		// all.
		IEnumerable<int> ids = HostInputs.Has("ids") ? HostInputs.List<int>("ids", "", "id", int.TryParse) : Enumerable.Range(612, 37);
		foreach (int id in ids)
			PrintBinding(id);
		RunUIHelper();
		return 0;
	}

	static void PrintBinding(int id)
	{
		// The registry is asked first, and the resolver only when the registry returns
		// IntPtr.Zero; source records which of the two answered.
		IntPtr handle = UnityTypeRegistry.GetUnityType(id);
		string source = "registry";
		if (handle == IntPtr.Zero)
		{
			handle = UnityTypeResolver.GetUnityType(id);
			source = "resolver";
		}
		if (handle == IntPtr.Zero)
		{
			Console.WriteLine(id + ": unknown id, no handle");
			return;
		}
		// The handle is turned back into a GCHandle, and its target must be a TypeBindingBase, or
		// the cast throws.
		GCHandle gcHandle = GCHandle.FromIntPtr(handle);
		var binding = (TypeBindingBase)gcHandle.Target;
		object instance = binding.CreateInstance();
		Type type = binding.GetSystemType();
		Console.WriteLine(id + ": " + source + " " + binding.GetType().Name
			+ ", creates " + (instance == null ? "nothing" : instance.GetType().FullName)
			+ ", reports " + (type == null ? "nothing" : type.FullName));
		// The handle is released only after both calls on the binding have finished with its
		// target.
		gcHandle.Free();
	}

	// Waits until the dispatcher (the deployment's unless given) has run everything queued so far.
	public static void Drain(Dispatcher dispatcher = null)
	{
		// BeginInvoke queues done.Set behind the actions already queued. The 5000 ms bound turns a
		// dispatcher that never reaches it into a TimeoutException instead of a hang.
		var done = new ManualResetEventSlim();
		(dispatcher ?? Deployment.Current.Dispatcher).BeginInvoke(done.Set);
		if (!done.Wait(5000))
			throw new TimeoutException("dispatcher did not drain");
	}

	// The thread the dispatcher runs its actions on.
	public static Thread ThreadOf(Dispatcher dispatcher)
	{
		Thread thread = null;
		// The assignment runs on the dispatcher's thread. Drain returns only after it ran, so
		// thread is set when it is read.
		dispatcher.BeginInvoke(() => thread = Thread.CurrentThread);
		Drain(dispatcher);
		return thread;
	}

	static unsafe void RunUIHelper()
	{
		var ui = new Dispatcher();
		var unity = new Dispatcher();
		// Each thread is captured before UIHelper gets any work, so later actions can compare
		// against them.
		Thread uiThread = ThreadOf(ui), unityThread = ThreadOf(unity), deploymentThread = ThreadOf(Deployment.Current.Dispatcher);
		UIHelper.initialize(null, unity.BeginInvoke);
		// The entry points take an object as a pointer to a long handle. The same local is reused
		// for each later call.
		long handle = GCHandledObjects.ObjectToGCHandle(ui);
		UIHelper.InitializeDispatcher(-1, &handle);

		handle = GCHandledObjects.ObjectToGCHandle((Action)(() => Console.WriteLine("runOnUiThread: ran on the UI thread: " + (Thread.CurrentThread == uiThread))));
		UIHelper.RunOnUiThreadHandle(-1, &handle);
		Drain(ui);
		handle = GCHandledObjects.ObjectToGCHandle((Action)(() => Console.WriteLine("runOnUnityThread: ran on the engine thread: " + (Thread.CurrentThread == unityThread))));
		UIHelper.RunOnUnityThreadHandle(-1, &handle);
		Drain(unity);
		// Both actions are queued before one Drain. The second line printing shows that the throw
		// in the first did not stop the UI dispatcher.
		UIHelper.runOnUiThread(() => { throw new InvalidOperationException("thrown on the UI thread"); });
		UIHelper.runOnUiThread(() => Console.WriteLine("runOnUiThread: the UI thread goes on after an action threw"));
		Drain(ui);

		Console.WriteLine("back button: pressed twice, once subscribed, handler ran " + BackButtonPresses() + " time(s)");

		var grid = new Grid();
		Application.Current.RootVisual = new PhoneApplicationFrame { Content = new PhoneApplicationPage { Content = grid } };
		// The returned handle is turned back into an object and compared by reference with the
		// grid placed under the frame and page.
		Console.WriteLine("getUnityGrid: frame > page > grid found: " + (GCHandledObjects.GCHandleToObject(UIHelper.GetUnityGridHandle(-1, null)) == grid));
		Application.Current.RootVisual = new Grid();
		Console.WriteLine("getUnityGrid: root visual not a frame gives handle " + UIHelper.GetUnityGridHandle(-1, null));

		// The invoker is cleared, so this run goes through the deployment's dispatcher, which
		// Drain() with no argument waits on.
		UIHelper.initialize(null, null);
		handle = GCHandledObjects.ObjectToGCHandle((Action)(() => Console.WriteLine("runOnUnityThread: no invoker, no dispatcher, ran on the deployment's dispatcher: " + (Thread.CurrentThread == deploymentThread))));
		UIHelper.RunOnUnityThreadHandle(-1, &handle);
		Drain();
	}

	// The back button pressed twice through the bridge's entry points, subscribed for the first
	// press only: how often the handler ran.
	public static unsafe int BackButtonPresses()
	{
		int presses = 0;
		// The lambda captures presses, so each handler run changes the local that is returned.
		long back = GCHandledObjects.ObjectToGCHandle((Action)(() => presses++));
		UIHelper.AddBackButtonHandler(-1, &back);
		UIHelper.InvokeBackButtonPressed(-1, null);
		// The same handle value as in Add is passed, so the result is 1 if the second press
		// reaches no handler and 2 if it still does.
		UIHelper.RemoveBackButtonHandler(-1, &back);
		UIHelper.InvokeBackButtonPressed(-1, null);
		return presses;
	}
}
