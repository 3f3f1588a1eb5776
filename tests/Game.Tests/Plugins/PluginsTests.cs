/*
 * These tests exercise the plugin bridge. UnityTypeRegistry and UnityTypeResolver map integer ids
 * to GCHandle-wrapped type bindings, which each test unwraps, checks and frees. The UIHelper tests
 * call entry points that take an int and a pointer to a long holding a GCHandle. They check
 * whether actions run on the UI dispatcher or go to the invoker given to initialize. UIHelper's
 * setup and Application.Current.RootVisual are static state, so each test sets them before it
 * asserts.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using RenriLin;
using RenriLin.Reflection;
using UnityEngine.Internal;
using WinRTBridge;
using Xunit;

namespace Game.Tests
{
	public class PluginsTests
	{
		/// <summary>
		/// Turns the IntPtr from GetUnityType back into its GCHandle and casts the target. The
		/// caller must Free the handle passed out, or the binding stays rooted.
		/// </summary>
		static TypeBindingBase Binding(IntPtr handle, out GCHandle gcHandle)
		{
			gcHandle = GCHandle.FromIntPtr(handle);
			return (TypeBindingBase)gcHandle.Target;
		}

		// UnityTypeRegistry: ids 613 to 630 and 634 to 636 are bindings with no type; 631 to 633 report RenriLin's.
		[Fact]
		public void RegistryHandsOutABindingForEachId()
		{
			for (int id = 613; id <= 636; id++)
			{
				TypeBindingBase binding = Binding(UnityTypeRegistry.GetUnityType(id), out GCHandle handle);
				// Only ids 631 to 633 expect a type, for example 631 expects GetDelegate; every
				// other id expects null.
				Type expected = id == 631 ? typeof(ReflectionUtils.GetDelegate)
					: id == 632 ? typeof(ReflectionUtils.SetDelegate)
					: id == 633 ? typeof(SimpleJson) : null;
				Assert.Equal(expected, binding.GetSystemType());
				Assert.Null(binding.CreateInstance());
				handle.Free();
			}
		}

		// UnityTypeResolver: ids 637 to 647 report RenriLin's types; only the constructible classes are created.
		[Fact]
		public void ResolverBindingsReportAndCreateRenriLinTypes()
		{
			Type[] types = { typeof(IJsonSerializerStrategy), typeof(JsonArray), typeof(JsonObject), typeof(Log),
				typeof(PocoJsonSerializerStrategy), typeof(ReflectionUtils), typeof(ReflectionUtils.ConstructorDelegate),
				typeof(ReflectionUtils.GetDelegate), typeof(ReflectionUtils.SetDelegate), typeof(SimpleJson), typeof(UIHelper) };
			for (int i = 0; i < types.Length; i++)
			{
				TypeBindingBase binding = Binding(UnityTypeResolver.GetUnityType(637 + i), out GCHandle handle);
				Assert.Equal(types[i], binding.GetSystemType());
				// Indexes 1, 2, 4 and 5 are JsonArray, JsonObject, PocoJsonSerializerStrategy and
				// ReflectionUtils, so id 638 (i = 1) must create a JsonArray. The `?.` lets a null
				// instance compare against null without throwing.
				bool creates = i == 1 || i == 2 || i == 4 || i == 5;
				Assert.Equal(creates ? types[i] : null, binding.CreateInstance()?.GetType());
				handle.Free();
			}
		}

		[Fact]
		public void UnknownIdsGiveNoHandle()
		{
			// Each id sits on a range edge: 612 is below the registry, 637 and 636 are where the
			// resolver and the registry meet, and 648 is one past 647.
			Assert.Equal(IntPtr.Zero, UnityTypeRegistry.GetUnityType(612));
			Assert.Equal(IntPtr.Zero, UnityTypeRegistry.GetUnityType(637));
			Assert.Equal(IntPtr.Zero, UnityTypeResolver.GetUnityType(636));
			Assert.Equal(IntPtr.Zero, UnityTypeResolver.GetUnityType(648));
		}

		// UIHelper: the bridge's entry points set the dispatcher, queue actions to the UI thread and the
		// engine's invoker, keep back-button subscribers and hand out the grid.
		[Fact]
		public unsafe void UIHelperRunsThroughTheBridgeEntryPoints()
		{
			var ui = new Dispatcher();
			var unityQueue = new System.Collections.Generic.List<Action>();
			// unityQueue.Add becomes the invoker, so Unity-thread actions wait in the list until
			// the test runs them.
			UIHelper.initialize(null, unityQueue.Add);
			long dispatcher = GCHandledObjects.ObjectToGCHandle(ui);
			// The entry point reads the dispatcher's handle through the pointer to this local
			// long.
			UIHelper.InitializeDispatcher(-1, &dispatcher);

			Thread onUi = null;
			long uiAction = GCHandledObjects.ObjectToGCHandle((Action)(() => onUi = Thread.CurrentThread));
			UIHelper.RunOnUiThreadHandle(-1, &uiAction);
			Assert.Same(PluginsHost.ThreadOf(ui), onUi);

			int unityRuns = 0;
			long unityAction = GCHandledObjects.ObjectToGCHandle((Action)(() => unityRuns++));
			UIHelper.RunOnUnityThreadHandle(-1, &unityAction);
			// The action was only queued, not run synchronously.
			Assert.Equal(0, unityRuns);
			unityQueue[0]();
			Assert.Equal(1, unityRuns);

			Assert.Equal(1, PluginsHost.BackButtonPresses());

			var grid = new Grid();
			Application.Current.RootVisual = new PhoneApplicationFrame { Content = new PhoneApplicationPage { Content = grid } };
			// The grid is found through RootVisual, then the frame's page, then the page's
			// Content; the pointer argument is null here.
			Assert.Same(grid, GCHandledObjects.GCHandleToObject(UIHelper.GetUnityGridHandle(-1, null)));
		}

		// With no dispatcher and no invoker, actions go to the deployment's dispatcher; one that
		// throws is logged and swallowed by the helper, not left to the dispatcher.
		[Fact]
		public void UIHelperWithNullDispatcherFallsBackAndSwallowsExceptions()
		{
			// The original streams are restored in finally so the redirection cannot leak into
			// other tests.
			TextWriter stdout = Console.Out, stderr = Console.Error;
			var output = new StringWriter();
			var errors = new StringWriter();
			Console.SetOut(output);
			Console.SetError(errors);
			try
			{
				UIHelper.initialize(null, null);
				Dispatcher fallback = Deployment.Current.Dispatcher;
				Thread onFallback = null;
				// If the helper did not catch this exception, it would reach the dispatcher; the
				// stderr check below shows "boom" was never written there.
				UIHelper.runOnUiThread(() => throw new InvalidOperationException("boom"));
				UIHelper.runOnUnityThread(() => onFallback = Thread.CurrentThread);
				Assert.Same(PluginsHost.ThreadOf(fallback), onFallback);
				// A null invoker is reported on standard output, not on the error stream.
				Assert.Contains("unityThreadInvoker is null", output.ToString());
				Assert.DoesNotContain("boom", errors.ToString());
			}
			finally
			{
				Console.SetOut(stdout);
				Console.SetError(stderr);
			}
		}

		[Fact]
		public void GetUnityGridIsNullWhenTheChainBreaks()
		{
			// A bare Grid as RootVisual breaks the chain at the frame step.
			Application.Current.RootVisual = new Grid();
			Assert.Null(UIHelper.getUnityGrid());
			// A page with no Content breaks the chain at the last step.
			Application.Current.RootVisual = new PhoneApplicationFrame { Content = new PhoneApplicationPage() };
			Assert.Null(UIHelper.getUnityGrid());
		}
	}
}
