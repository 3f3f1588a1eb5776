/*
 * Implements IBridge as one entry point that hands out the bridge's service objects and installs
 * native serialization callbacks. Every service lives in a static field, so all WinRTBridge
 * instances share the same objects, including the one GetInstance creates on its first call. The
 * Setup methods receive native function pointers as long values. Each pointer is wrapped in a
 * managed delegate of the matching type, and the resulting reader, writer or remapper is
 * registered through the engine's SetInstance calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Controls;
using UnityEngine;
using UnityEngine.Serialization;
using BridgeInterface;

namespace WinRTBridge
{
	public sealed class WinRTBridge : IBridge
	{
		/// <summary>
		/// Each service is created once, when the class is initialized, and is never replaced.
		/// </summary>
		static ExceptionHandling _exceptionHandling = new ExceptionHandling();
		static GCHandles _gcHandles = new GCHandles();
		static Marshalling _marshalling = new Marshalling();
		static MethodTools _methodTools = new MethodTools();
		static ObjectInstantiation _objectInstantiation = new ObjectInstantiation();
		static TypeInformation _typeInformation = new TypeInformation();
		static UnityEngineObjectTools _unityEngineObjectTools = new UnityEngineObjectTools();
		static Utils _utils = new Utils();
		static WP8Utility _wp8Utility = new WP8Utility();
		static GCHandledObjects _GCHandledObjects = new GCHandledObjects();
		static ArrayTools _arrayTools = new ArrayTools();

		/// <summary>
		/// Returns the concrete GCHandles type for code in this assembly, whereas the public
		/// property exposes only IGCHandles.
		/// </summary>
		internal static GCHandles GetGCHandles()
		{
			return _gcHandles;
		}

		static WinRTBridge _bridge = null;
		
		/// <summary>
		/// Creates the instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static WinRTBridge GetInstance()
		{
			if (_bridge == null)
			{
				_bridge = new WinRTBridge();
			}
			return _bridge;
		}
		
		public IExceptionHandling ExceptionHandling
		{
			get { return _exceptionHandling; }
		}
		
		public IGCHandles GCHandles
		{
			get { return _gcHandles; }
		}
		
		public IMarshalling Marshalling
		{
			get { return _marshalling; }
		}
		
		public IMethodTools MethodTools
		{
			get { return _methodTools; }
		}
		
		public IObjectInstantiation ObjectInstantiation
		{
			get { return _objectInstantiation; }
		}
		
		public ITypeInformation TypeInformation
		{
			get { return _typeInformation; }
		}
		
		public IUnityEngineObjectTools UnityEngineObjectTools
		{
			get { return _unityEngineObjectTools; }
		}
		
		public IUtils Utils
		{
			get { return _utils; }
		}
		
		/// <summary>
		/// Forwards to WP8Utility. The setter's cast throws InvalidCastException for any other
		/// type. Null passes the cast, so keyboard creation fails later instead.
		/// </summary>
		public object Control
		{
			get
			{
				return _wp8Utility.Control;
			}
			set
			{
				_wp8Utility.Control = (DrawingSurfaceBackgroundGrid)value;
			}
		}
		
		public IWP8Utility WP8Utility
		{
			get { return _wp8Utility; }
		}
		
		public IGCHandledObjects GCHandledObjects
		{
			get { return _GCHandledObjects; }
		}

		public IArrayTools ArrayTools
		{
			get { return _arrayTools; }
		}
		
		/// <summary>
		/// ReadOnlyArray marks the Windows Runtime array parameter as input only; the array itself
		/// is handed to ScriptingPinnedArray.
		/// </summary>
		public IScriptingPinnedArray CreateArrayFromNativeArray([ReadOnlyArray] object[] objs)
		{
			return new ScriptingPinnedArray(objs);
		}
		
		/// <summary>
		/// new IntPtr(long) throws OverflowException in a 32-bit process when a value does not fit.
		/// The four struct readers share one delegate type, so only argument position tells
		/// GUIStyle, RectOffset, AnimationCurve and Gradient apart. They are passed in that order.
		/// </summary>
		public void SetupSerializationReader(long serializationReader_Align, long serializationReader_Read, long serializationReader_ReadPPtr, long serializationReader_ReadGUIStyle, long serializationReader_ReadRectOffset, long serializationReader_ReadAnimationCurve, long serializationReader_ReadGradient)
		{
			ISerializedStateReader reader = new SerializationWeaverReader(
				(SerializationWeaverReader_Align)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_Align), typeof(SerializationWeaverReader_Align)),
				(SerializationWeaverReader_Read)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_Read), typeof(SerializationWeaverReader_Read)),
				(SerializationWeaverReader_ReadPPtr)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_ReadPPtr), typeof(SerializationWeaverReader_ReadPPtr)),
				(SerializationWeaverReader_ReadStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_ReadGUIStyle), typeof(SerializationWeaverReader_ReadStruct)),
				(SerializationWeaverReader_ReadStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_ReadRectOffset), typeof(SerializationWeaverReader_ReadStruct)),
				(SerializationWeaverReader_ReadStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_ReadAnimationCurve), typeof(SerializationWeaverReader_ReadStruct)),
				(SerializationWeaverReader_ReadStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationReader_ReadGradient), typeof(SerializationWeaverReader_ReadStruct)));
			SerializedStateReader.SetInstance(reader);
		}
		
		/// <summary>
		/// Mirrors SetupSerializationReader for writing. The same overflow rule applies, and so
		/// does the positional order of the struct writers.
		/// </summary>
		public void SetupSerializationWriter(long serializationWriter_Align, long serializationWriter_Write, long serializationWriter_WritePPtr, long serializationWriter_WriteGUIStyle, long serializationWriter_WriteRectOffset, long serializationWriter_WriteAnimationCurve, long serializationWriter_WriteGradient)
		{
			ISerializedStateWriter writer = new SerializationWeaverWriter(
				(SerializationWeaverWriter_Align)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_Align), typeof(SerializationWeaverWriter_Align)),
				(SerializationWeaverWriter_Write)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_Write), typeof(SerializationWeaverWriter_Write)),
				(SerializationWeaverWriter_WritePPtr)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_WritePPtr), typeof(SerializationWeaverWriter_WritePPtr)),
				(SerializationWeaverWriter_WriteStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_WriteGUIStyle), typeof(SerializationWeaverWriter_WriteStruct)),
				(SerializationWeaverWriter_WriteStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_WriteRectOffset), typeof(SerializationWeaverWriter_WriteStruct)),
				(SerializationWeaverWriter_WriteStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_WriteAnimationCurve), typeof(SerializationWeaverWriter_WriteStruct)),
				(SerializationWeaverWriter_WriteStruct)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationWriter_WriteGradient), typeof(SerializationWeaverWriter_WriteStruct)));
			SerializedStateWriter.SetInstance(writer);
		}
		
		/// <summary>
		/// Wraps one pointer; its delegate takes an old instance ID and returns a long.
		/// </summary>
		public void SetupSerializationRemapper(long serializationRemapper_Remapper)
		{
			IPPtrRemapper remapper = new SerializationWeaverRemapper(
				(SerializationWeaverRemapper_GetScriptingWrapper)Marshal.GetDelegateForFunctionPointer(new IntPtr(serializationRemapper_Remapper), typeof(SerializationWeaverRemapper_GetScriptingWrapper)));
			PPtrRemapper.SetInstance(remapper);
		}
	}
}
