/*
 * Delegate types describing the native callbacks used by the serialization reader, writer and
 * remapper; WinRTBridge turns raw function pointers into these with
 * Marshal.GetDelegateForFunctionPointer. SuppressUnmanagedCodeSecurity on each skips the runtime's
 * security stack walk when the delegate calls into native code.
 */
using System;

namespace WinRTBridge
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverReader_Align();

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverReader_Read(int ptr, int size);
	
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate long SerializationWeaverReader_ReadPPtr();
	
	/// <summary>
	/// One signature serves every struct reader; only a pointer is passed, with no size.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverReader_ReadStruct(int ptr);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate long SerializationWeaverRemapper_GetScriptingWrapper(int oldInstanceId);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverWriter_Align();

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverWriter_Write(int ptr, int size);
	
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverWriter_WritePPtr(int instanceID);
	
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal delegate void SerializationWeaverWriter_WriteStruct(int ptr);
}
