// Stand-in for the phone player's interface assembly (BridgeInterface): the services the player reaches through IBridge.
using System;

namespace BridgeInterface
{
    public interface IBridge
    {
        IExceptionHandling ExceptionHandling { get; }
        IGCHandles GCHandles { get; }
        IMarshalling Marshalling { get; }
        IMethodTools MethodTools { get; }
        IObjectInstantiation ObjectInstantiation { get; }
        ITypeInformation TypeInformation { get; }
        IUnityEngineObjectTools UnityEngineObjectTools { get; }
        IUtils Utils { get; }
        object Control { get; set; }
        IWP8Utility WP8Utility { get; }
        IGCHandledObjects GCHandledObjects { get; }
        IArrayTools ArrayTools { get; }
        IScriptingPinnedArray CreateArrayFromNativeArray(object[] objs);
        void SetupSerializationReader(long serializationReader_Align, long serializationReader_Read, long serializationReader_ReadPPtr, long serializationReader_ReadGUIStyle, long serializationReader_ReadRectOffset, long serializationReader_ReadAnimationCurve, long serializationReader_ReadGradient);
        void SetupSerializationWriter(long serializationWriter_Align, long serializationWriter_Write, long serializationWriter_WritePPtr, long serializationWriter_WriteGUIStyle, long serializationWriter_WriteRectOffset, long serializationWriter_WriteAnimationCurve, long serializationWriter_WriteGradient);
        void SetupSerializationRemapper(long serializationRemapper_Remapper);
    }

    public interface IExceptionHandling
    {
        void SetupExceptionHandler(ExceptionHandler handler);
        void RaiseException(int exceptionType, string exceptionMessage);
        ExceptionDescription GetExceptionDescription(long handleId);
    }

    public interface IGCHandles
    {
        int Create(object objWrapper);
        int CreateWeak(object objWrapper);
        void Release(int handle);
        object GetObject(int handle);
        int CreateGC(long objWrapper);
        int CreateWeakGC(long objWrapper);
        long GetObjectGC(int handle);
    }

    public interface IGCHandledObjects
    {
        long GetPointerToReferences(int blockId);
        bool ConvertObjectToBool(long handleId);
        int BlockCount { get; }
        void FreeHandles();
        int AllocatedObjectCount { get; }
        void ValidateBlocks();
        void ValidateObject(long handleId, int blockId, int handleIdInBlock, int referenceCount, int ptrToReferences);
        void FreeAllBlocks(bool checkForLeaks);
    }

    public interface IMethodTools
    {
        void InitializeFunctionTable(int table);
    }

    public interface IObjectInstantiation
    {
        long CreateArray(long typeHandle, int size);
        long CreateArray2D(long typeHandle, int size1, int size2);
        long CreateArray3D(long typeHandle, int size1, int size2, int size3);
    }

    public interface ITypeInformation
    {
        long CastScriptingObjectToScriptingArray(long objectWrapper);
        AppCallbackItemStub CastScriptingObjectToAppCallbackItemStub(long objectWrapper);
        bool GetUnityType(long typeHandle, int assemblyName, int namespaze, int name);
        bool GetUnityTypeFromObject(long objectHandle, int assemblyName, int namespaze, int name);
        long CastObjectToArray(long objectHandle);
    }

    public interface IUnityEngineObjectTools
    {
        int ScriptingObjectGetReferenceDataCachedPtr(object objectWrapper);
        void ScriptingObjectSetReferenceDataCachedPtr(object objectWrapper, int cachedPtr);
        int ScriptingObjectGetReferenceDataInstanceID(object objectWrapper);
        void ScriptingObjectSetReferenceDataInstanceID(object objectWrapper, int instanceID);
        int ScriptingObjectGetReferenceDataCachedPtrGC(long objectWrapper);
        void ScriptingObjectSetReferenceDataCachedPtrGC(long objectWrapper, int cachedPtr);
        int ScriptingObjectGetReferenceDataInstanceIDGC(long objectWrapper);
        void ScriptingObjectSetReferenceDataInstanceIDGC(long objectWrapper, int instanceID);
    }

    public interface IUtils
    {
        int LoadAssemblies(string assemblies);
        string LoadAssembliesError { get; }
        void ScriptingGUIContentToTempNative(object content, ScriptingGUIContentToTempNativeDelegate callback);
        void ScriptingGUIContentToTempNativeGC(long content, ScriptingGUIContentToTempNativeDelegateGC callback);
        bool CompareObjects(long a, long b);
        int GCMaxGeneration();
        void GCCollect(int maxGeneration);
    }

    public interface IWP8Utility
    {
        bool EnableUserIdleDetection { get; set; }
        int GetOperatingSystemNumeric();
        string GetOperatingSystem();
        long GetDeviceTotalMemory();
        long GetApplicationCurrentMemoryUsage();
        string GetDeviceUniqueId();
        string GetDeviceName();
        string GetDeviceManufacturer();
        float GetDPI();
        IWP8Keyboard CreateKeyboard();
        void DisplayMessageBox(string message, string caption);
        void Quit();
    }

    public interface IWP8Keyboard
    {
        string Text { get; set; }
        bool IsActive { get; }
        bool IsDone { get; }
        bool WasCanceled { get; }
        void Show(string text, WP8KeyboardType type, bool autocorrection, bool multiline, bool secure);
        void Hide();
    }

    public interface IScriptingPinnedArray
    {
        long Ptr { get; }
        void SetValue(int index, object value);
        object GetValue(int index);
        int Length { get; }
        object ArrayObject { get; }
    }

    public interface IArrayTools
    {
        void SetArrayValue(long arrayObject, int index, long value);
        long GetArrayValue(long arrayObject, int index);
        void SetArrayStringValue(long arrayObject, int index, string value);
        string GetArrayStringValue(long arrayObject, int index);
        int GetArrayLength(long arrayObject);
        object GetArrayObject(long arrayObject);
        long GetArrayPointerToElement(long arrayObject);
    }
}
