/*
 * Keeps static state shared by every caller: a dispatcher, an optional invoker for the engine
 * thread, and a multicast back-key delegate. initialize must run before runOnUiThread can use the
 * stored dispatcher; until then it falls back to the current deployment's dispatcher.
 * runOnUnityThread hands work to the invoker, or routes it to the UI thread when no invoker was
 * given. The long-returning methods at the end read a GC handle value from args[0], turn it into
 * an object and forward it to the matching method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using Microsoft.Phone.Controls;
using System.Threading;
using WinRTBridge;


namespace RenriLin
{
	public static class UIHelper
	{
		// stores the method that the hardware back key should invoke
		private static Action _backButtonAction;
		private static Dispatcher _dispatcher;
		private static Action<Action> _unityThreadInvoker;


		/// <summary>
		/// Each accessor reads the field, builds a new delegate, and commits it only if the field
		/// still holds what was read, retrying otherwise, so concurrent subscribers cannot
		/// overwrite one another without a lock; removing the last handler leaves the field null.
		/// </summary>
		public static event Action onBackButtonPressedEvent
		{
			add
			{
				Action afterValue, beforeValue;
				do
				{
					beforeValue = _backButtonAction;
					afterValue = (Action) System.Delegate.Combine( beforeValue, value );
				} while( Interlocked.CompareExchange( ref _backButtonAction, afterValue, beforeValue ) != beforeValue );
			}
			remove
			{
				Action afterValue, beforeValue;
				do
				{
					beforeValue = _backButtonAction;
					afterValue = (Action) System.Delegate.Remove( beforeValue, value );
				} while( Interlocked.CompareExchange( ref _backButtonAction, afterValue, beforeValue ) != beforeValue );
			}
		}


		/// <summary>
		/// An unexpected object at any step makes `as` yield null, so the next dereference throws
		/// and the catch returns null; a page whose content is not a Grid returns null without
		/// throwing.
		/// </summary>
		public static Grid getUnityGrid()
		{
			try
			{
				// Phone app > root frame > page > grid
				var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
				var rootPage = rootFrame.Content as PhoneApplicationPage;
				return rootPage.Content as Grid;
			}
			catch( Exception e )
			{
				Debug.WriteLine( "could not find main Unity grid: " + e );
			}
			return null;
		}


		public static void initialize( Dispatcher theDispatcher, Action<Action> theUnityThreadInvoker )
		{
			_dispatcher = theDispatcher;
			_unityThreadInvoker = theUnityThreadInvoker;
		}


		/// <summary>
		/// Leaves _unityThreadInvoker as it was, so an invoker set by the other overload survives
		/// this call.
		/// </summary>
		public static void initialize( Dispatcher theDispatcher )
		{
			_dispatcher = theDispatcher;
		}


		public static void runOnUiThread( Action action )
		{
			if( _dispatcher == null )
			{
				Debug.WriteLine( "Prime31.UIHelper has a null dispatcher. This usually means that the post build script did not complete." );

				try
				{
					Action workaroundAction = () =>
					{
						try
						{
							action();
						}
						catch( Exception e )
						{
							Debug.WriteLine( "exception running Action on UI thread vis Current.Dispatcher: " + e );
						}
					};

					Deployment.Current.Dispatcher.BeginInvoke((Action)workaroundAction);
				}
				catch( Exception e )
				{
					Debug.WriteLine( "exception running Action on UI thread: " + e );
				}
			}
			else
			{
				// BeginInvoke only queues the work, so this returns before the action runs; the
				// wrapper logs exceptions instead of letting them escape on the dispatcher thread.
				_dispatcher.BeginInvoke( (Action)( () =>
				{
					try
					{
						action();
					}
					catch( Exception e )
					{
						Debug.WriteLine( "exception running Action on UI thread: " + e );
					}
				} ) );
			}
		}


		public static void runOnUnityThread( Action action )
		{
			Debug.WriteLine( "invoking method on Unity thread" );

			// This catch covers only exceptions raised while the invoker is called here, not those
			// thrown later by the action on another thread.
			try
			{
				if( _unityThreadInvoker != null )
					_unityThreadInvoker( action );
				else
				{
					Log.logHigh( "unityThreadInvoker is null so aborting and running on the UI thread" );
					runOnUiThread( action );
				}
			}
			catch( Exception e )
			{
				Debug.WriteLine( "exception running Action on Unity thread: " + e );
			}
		}


		#region UWP Wrapper

		/// <summary>
		/// Invokes the handlers subscribed when it reads the field; with no subscribers nothing happens.
		/// </summary>
		public static void backButtonPressed()
		{
			// Copying to a local first means a concurrent removal cannot null the field between
			// the check and the call.
			Action backButtonAction = _backButtonAction;
			if( backButtonAction != null )
				backButtonAction();
		}

		#endregion


		public static unsafe long AddBackButtonHandler( long instance, long* args )
		{
			// Reads only args[0]; the result is always -1.
			onBackButtonPressedEvent += (Action)GCHandledObjects.GCHandleToObject( *args );
			return -1L;
		}


		public static unsafe long InvokeBackButtonPressed( long instance, long* args )
		{
			backButtonPressed();
			return -1L;
		}


		public static unsafe long GetUnityGridHandle( long instance, long* args )
		{
			// getUnityGrid may return null, and that null is still passed to ObjectToGCHandle.
			return GCHandledObjects.ObjectToGCHandle( getUnityGrid() );
		}


		public static unsafe long InitializeDispatcher( long instance, long* args )
		{
			initialize( (Dispatcher)GCHandledObjects.GCHandleToObject( *args ) );
			return -1L;
		}


		public static unsafe long RemoveBackButtonHandler( long instance, long* args )
		{
			onBackButtonPressedEvent -= (Action)GCHandledObjects.GCHandleToObject( *args );
			return -1L;
		}


		public static unsafe long RunOnUiThreadHandle( long instance, long* args )
		{
			runOnUiThread( (Action)GCHandledObjects.GCHandleToObject( *args ) );
			return -1L;
		}


		public static unsafe long RunOnUnityThreadHandle( long instance, long* args )
		{
			runOnUnityThread( (Action)GCHandledObjects.GCHandleToObject( *args ) );
			return -1L;
		}

	}
}
