/*
 * Gets and sets the cached native pointer and instance ID stored on UnityEngine.Object instances.
 * The object overloads cast directly and throw if the argument is not a UnityEngine.Object. Each
 * GC overload first resolves its long handle to the object and then calls the matching object
 * overload.
 */
using BridgeInterface;

namespace WinRTBridge
{
    public sealed class UnityEngineObjectTools : IUnityEngineObjectTools
    {
        /// <summary>
        /// The cached pointer is exposed as an int, matching the type of the m_CachedPtr field.
        /// </summary>
        public int ScriptingObjectGetReferenceDataCachedPtr(object objectWrapper)
        {
            return ((UnityEngine.Object)objectWrapper).m_CachedPtr;
        }

        public void ScriptingObjectSetReferenceDataCachedPtr(object objectWrapper, int cachedPtr)
        {
            ((UnityEngine.Object)objectWrapper).m_CachedPtr = cachedPtr;
        }

        public int ScriptingObjectGetReferenceDataInstanceID(object objectWrapper)
        {
            return ((UnityEngine.Object)objectWrapper).m_InstanceID;
        }

        public void ScriptingObjectSetReferenceDataInstanceID(object objectWrapper, int instanceID)
        {
            ((UnityEngine.Object)objectWrapper).m_InstanceID = instanceID;
        }

        /// <summary>
        /// The GC overloads add only the handle lookup step. A handle that resolves to null makes
        /// the field access throw.
        /// </summary>
        public int ScriptingObjectGetReferenceDataCachedPtrGC(long objectWrapper)
        {
            return ScriptingObjectGetReferenceDataCachedPtr(GCHandledObjects.GCHandleToObject(objectWrapper));
        }

        public void ScriptingObjectSetReferenceDataCachedPtrGC(long objectWrapper, int cachedPtr)
        {
            ScriptingObjectSetReferenceDataCachedPtr(GCHandledObjects.GCHandleToObject(objectWrapper), cachedPtr);
        }

        public int ScriptingObjectGetReferenceDataInstanceIDGC(long objectWrapper)
        {
            return ScriptingObjectGetReferenceDataInstanceID(GCHandledObjects.GCHandleToObject(objectWrapper));
        }

        public void ScriptingObjectSetReferenceDataInstanceIDGC(long objectWrapper, int instanceID)
        {
            ScriptingObjectSetReferenceDataInstanceID(GCHandledObjects.GCHandleToObject(objectWrapper), instanceID);
        }
    }
}
