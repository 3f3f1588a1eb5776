/*
 * Maps a UnityEngine.Object to its replacement by passing the object's instance ID to a native
 * callback and resolving the handle it returns. Any other value, including null, maps to null.
 */
using UnityEngine;

namespace WinRTBridge
{
    class SerializationWeaverRemapper : IPPtrRemapper
    {
        private SerializationWeaverRemapper_GetScriptingWrapper remapper;

        public SerializationWeaverRemapper(SerializationWeaverRemapper_GetScriptingWrapper serializationRemapper_Remapper)
        {
            remapper = serializationRemapper_Remapper;
        }

        public object GetNewInstanceToReplaceOldInstance(object value)
        {
            var obj = value as UnityEngine.Object;
            if (obj != null)
            {
                return GCHandledObjects.GCHandleToObject(remapper(obj.m_InstanceID));
            }
            return null;
        }
    }
}
