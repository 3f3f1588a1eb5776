/*
 * Publishes a native-callable table of function pointers for a set of static reflection helpers in
 * the UnityEngine assembly. InitializeFunctionTable finds the helper type by name and looks up
 * seventeen static methods by exact parameter list. It binds each one to a matching private
 * delegate type and stores every delegate in an instance field. It then writes each delegate's
 * function pointer, in a fixed order, into consecutive pointer-sized slots starting at the given
 * address. A native caller can then invoke the managed helpers through those slots.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    /// <summary>
    /// Each private delegate type below mirrors the parameter list used to look up its helper, so
    /// CreateDelegate can bind the static method directly.
    /// </summary>
    public sealed class MethodTools : IMethodTools
    {
        /// <summary>
        /// The delegate types have no marshalling attributes, so their native signatures follow the
        /// default interop rules for long, bool, float, int and IntPtr.
        /// </summary>
        private delegate long CreateInstanceDelegate(IntPtr managedHandle);

        private delegate bool GetFieldBooleanDelegate(long instance, IntPtr getterMethodPtr);

        private delegate float GetFieldSingleDelegate(long instance, IntPtr getterMethodPtr);

        /// <summary>
        /// Unlike the other field getters, this one takes an extra int index between the instance
        /// and the getter pointer and returns a float, matching the four-argument setter below.
        /// </summary>
        private delegate float GetFieldStructDelegate(long instance, int index, IntPtr getterMethodPtr);

        private delegate long GetSystemTypeHandleDelegate(IntPtr managedHandle);

        private delegate IntPtr GetUnityTypeDelegate(int id, IntPtr methodPtr);

        private delegate long InvokeDefaultConstructorDelegate(long instance);

        /// <summary>
        /// Needs unsafe because the argument block arrives as a raw long pointer, which is the
        /// typeof(long*) passed in the lookup of InvokeMethod.
        /// </summary>
        private unsafe delegate long InvokeMethodDelegate(long instance, long* args, IntPtr methodPtr);

        /// <summary>
        /// One delegate type serves all six typed InvokeMethod helpers, because they share the
        /// (long, long, IntPtr) parameter list held in invokeMethodParameters.
        /// </summary>
        private delegate long InvokeMethodTypeDelegate(long instance, long arg, IntPtr unityMethod);

        private delegate void SetFieldBooleanDelegate(long instance, bool value, IntPtr setterMethodPtr);

        private delegate void SetFieldSingleDelegate(long instance, float value, IntPtr setterMethodPtr);

        private delegate void SetFieldStructDelegate(long instance, float value, int index, IntPtr setterMethodPtr);

        /// <summary>
        /// These fields keep every bound delegate reachable for as long as this object lives. A
        /// function pointer from Marshal.GetFunctionPointerForDelegate is only valid while its
        /// delegate has not been collected.
        /// </summary>
        private GetUnityTypeDelegate getUnityTypeDelegate;
        private GetSystemTypeHandleDelegate getSystemTypeHandleDelegate;
        private CreateInstanceDelegate createInstanceDelegate;
        private InvokeDefaultConstructorDelegate invokeDefaultConstructorDelegate;
        private InvokeMethodDelegate invokeMethodDelegate;
        private InvokeMethodTypeDelegate invokeMethodBooleanDelegate;
        private InvokeMethodTypeDelegate invokeMethodInt32Delegate;
        private InvokeMethodTypeDelegate invokeMethodSingleDelegate;
        private InvokeMethodTypeDelegate invokeMethodDoubleDelegate;
        private InvokeMethodTypeDelegate invokeMethodStringDelegate;
        private InvokeMethodTypeDelegate invokeMethodClassDelegate;
        private GetFieldBooleanDelegate getFieldBooleanDelegate;
        private SetFieldBooleanDelegate setFieldBooleanDelegate;
        private GetFieldSingleDelegate getFieldSingleDelegate;
        private SetFieldSingleDelegate setFieldSingleDelegate;
        private GetFieldStructDelegate getFieldStructDelegate;
        private SetFieldStructDelegate setFieldStructDelegate;

        /// <summary>
        /// table is a native address held in an int, and it must point to writable memory with room
        /// for seventeen IntPtr slots. Calling this again rebinds every field and rewrites all the
        /// slots.
        /// </summary>
        public unsafe void InitializeFunctionTable(int table)
        {
            // Passing true as throwOnError makes a missing helper type raise an exception here,
            // before any delegate is created or any slot is written.
            var utilityType = AssemblyProvider.UnityEngineAssembly.GetType("UnityEngine.Internal.$MethodUtility", true);

            // The six typed InvokeMethod lookups share this array, since overload resolution by
            // GetMethod only needs the element types to match.
            var invokeMethodParameters = new[] { typeof(long), typeof(long), typeof(IntPtr) };

            // DeclaredOnly, Public and Static restrict each lookup to public static methods
            // declared on the helper type itself. GetMethod returns null when no overload has
            // exactly the given parameter types, and the CreateDelegate call on that result then
            // fails.
            var getUnityType = utilityType.GetMethod("GetUnityType", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(int), typeof(IntPtr) }, null);
            var getSystemTypeHandle = utilityType.GetMethod("GetSystemTypeHandle",
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr) }, null);
            var createInstance = utilityType.GetMethod("CreateInstance", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(IntPtr) }, null);

            var invokeDefaultConstructor = utilityType.GetMethod("InvokeDefaultConstructor",
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(long) }, null);

            var invokeMethod = utilityType.GetMethod("InvokeMethod", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(long*), typeof(IntPtr) }, null);

            var invokeMethodBoolean = utilityType.GetMethod("InvokeMethodBoolean",
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static, null, invokeMethodParameters, null);

            var invokeMethodInt32 = utilityType.GetMethod("InvokeMethodInt32", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, invokeMethodParameters, null);

            var invokeMethodSingle = utilityType.GetMethod("InvokeMethodSingle", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, invokeMethodParameters, null);

            var invokeMethodDouble = utilityType.GetMethod("InvokeMethodDouble", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, invokeMethodParameters, null);

            var invokeMethodString = utilityType.GetMethod("InvokeMethodString", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, invokeMethodParameters, null);

            var invokeMethodClass = utilityType.GetMethod("InvokeMethodClass", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, invokeMethodParameters, null);


            var getFieldBoolean = utilityType.GetMethod("GetFieldBoolean", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(IntPtr) }, null);
            var setFieldBoolean = utilityType.GetMethod("SetFieldBoolean", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] {typeof(long), typeof(bool), typeof(IntPtr)}, null);
            var getFieldSingle = utilityType.GetMethod("GetFieldSingle", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(IntPtr) }, null);
            var setFieldSingle = utilityType.GetMethod("SetFieldSingle", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(float), typeof(IntPtr) }, null);
            var getFieldStruct = utilityType.GetMethod("GetFieldStruct", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(int), typeof(IntPtr) }, null);
            var setFieldStruct = utilityType.GetMethod("SetFieldStruct", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(long), typeof(float), typeof(int), typeof(IntPtr) }, null);

            // Each CreateDelegate call binds a static method with no target. It throws
            // ArgumentException if the method's signature does not fit the delegate type.
            getUnityTypeDelegate =
                (GetUnityTypeDelegate)
                getUnityType.CreateDelegate(typeof(GetUnityTypeDelegate));
            getSystemTypeHandleDelegate =
                (GetSystemTypeHandleDelegate)
                getSystemTypeHandle.CreateDelegate(typeof(GetSystemTypeHandleDelegate));
            createInstanceDelegate =
                (CreateInstanceDelegate)createInstance.CreateDelegate(typeof(CreateInstanceDelegate));

            invokeDefaultConstructorDelegate =
                (InvokeDefaultConstructorDelegate)
                invokeDefaultConstructor.CreateDelegate(typeof(InvokeDefaultConstructorDelegate));

            invokeMethodDelegate =
                (InvokeMethodDelegate)invokeMethod.CreateDelegate(typeof(InvokeMethodDelegate));

            invokeMethodBooleanDelegate =
                (InvokeMethodTypeDelegate)
                invokeMethodBoolean.CreateDelegate(typeof(InvokeMethodTypeDelegate));
            invokeMethodInt32Delegate =
                (InvokeMethodTypeDelegate)
                invokeMethodInt32.CreateDelegate(typeof(InvokeMethodTypeDelegate));
            invokeMethodSingleDelegate =
                (InvokeMethodTypeDelegate)
                invokeMethodSingle.CreateDelegate(typeof(InvokeMethodTypeDelegate));
            invokeMethodDoubleDelegate =
                (InvokeMethodTypeDelegate)
                invokeMethodDouble.CreateDelegate(typeof(InvokeMethodTypeDelegate));
            invokeMethodStringDelegate =
                (InvokeMethodTypeDelegate)
                invokeMethodString.CreateDelegate(typeof(InvokeMethodTypeDelegate));
            invokeMethodClassDelegate =
                (InvokeMethodTypeDelegate)
                invokeMethodClass.CreateDelegate(typeof(InvokeMethodTypeDelegate));

            getFieldBooleanDelegate =
                (GetFieldBooleanDelegate)getFieldBoolean.CreateDelegate(typeof(GetFieldBooleanDelegate));
            setFieldBooleanDelegate =
                (SetFieldBooleanDelegate)setFieldBoolean.CreateDelegate(typeof(SetFieldBooleanDelegate));

            getFieldSingleDelegate =
                (GetFieldSingleDelegate)getFieldSingle.CreateDelegate(typeof(GetFieldSingleDelegate));
            setFieldSingleDelegate =
                (SetFieldSingleDelegate)setFieldSingle.CreateDelegate(typeof(SetFieldSingleDelegate));

            getFieldStructDelegate =
                (GetFieldStructDelegate)getFieldStruct.CreateDelegate(typeof(GetFieldStructDelegate));
            setFieldStructDelegate =
                (SetFieldStructDelegate)setFieldStruct.CreateDelegate(typeof(SetFieldStructDelegate));

            // Each ++ advances by IntPtr.Size, so the slot order is the contract with whoever
            // reads the table. On a 64-bit process the fifth slot, invokeMethodDelegate, lands at
            // table + 32, and the final setFieldStructDelegate slot lands at table + 128.
            // Reordering these writes changes which function each slot calls.
            var pointer = (IntPtr*)table;
            *pointer++ = Marshal.GetFunctionPointerForDelegate(getUnityTypeDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(getSystemTypeHandleDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(createInstanceDelegate);

            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeDefaultConstructorDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodDelegate);

            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodBooleanDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodInt32Delegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodSingleDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodDoubleDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodStringDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(invokeMethodClassDelegate);

            *pointer++ = Marshal.GetFunctionPointerForDelegate(getFieldBooleanDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(setFieldBooleanDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(getFieldSingleDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(setFieldSingleDelegate);
            *pointer++ = Marshal.GetFunctionPointerForDelegate(getFieldStructDelegate);
            *pointer = Marshal.GetFunctionPointerForDelegate(setFieldStructDelegate);
        }
    }
}
