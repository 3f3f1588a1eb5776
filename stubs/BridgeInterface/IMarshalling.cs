// Stand-in for the phone player's interface assembly (BridgeInterface): the marshalling service between native engine data and managed objects.
using System;

namespace BridgeInterface
{
    public interface IMarshalling
    {
        void MarshalNativePtrIntoFirstField(object instance, int ptr);
        int MarshalFirstFieldIntoNativePtr(object instance);
        void MarshalNativePtrIntoFirstFieldGC(long instance, int ptr);
        int MarshalFirstFieldIntoNativePtrGC(long instance);
        int GetMarshalFirstFieldIntoNativePtrDelegatePtr();
        int GetMarshalNativePtrIntoFirstFieldDelegatePtr();
        void SetupMarshalCallbacks(MarshalSetMonoLOD marshalSetMonoLOD, MarshalSetNavMeshPath marshalSetNavMeshPath, MarshalSetMonoGUIContent marshalSetMonoGUIContent, MarshalSetLightmapDataMono marshalSetLightmapDataMono, MarshalSetMonoTreePrototype marshalSetMonoTreePrototype, MarshalSetMonoDetailPrototype1 marshalSetMonoDetailPrototype1, MarshalSetMonoDetailPrototype2 marshalSetMonoDetailPrototype2, MarshalSetMonoSplatPrototype marshalSetMonoSplatPrototype, MarshalSetScriptingCharacterInfo marshalSetCharacterInfo);
        int MarshalGetAssetBundleCreateRequestPtr(long so);
        void MarshallManagedMonoLOD(long so);
        void MarshallManagedMonoNavMeshPath(long so);
        int MarshallGetManagedTouchScreenKeyboardPtr(long so);
        void MarshallManagedMonoGUIContent(long so);
        float MarshallGetManagedWaitForSecondsWait(long so);
        int MarshallGetManagedCoroutinePtr(long so);
        int MarshallGetManagedWWWPtr(long so);
        void MarshallManagedLightmapDataMono(long so);
        void MarshallManagedMonoTreePrototype(long so);
        void MarshallManagedMonoDetailPrototype(long so);
        void MarshallManagedMonoSplatPrototype(long so);
        void MarshallManagedScriptingCharacterInfo(long so);
        void MarshallNativeAnimationEventPtr(int ptr, long dest);
        void MarshallNativeAssetBundleRequestTo(int ptr, long assetBundle, object path, long type, long dest);
        void MarshallNativeResourceRequestTo(int ptr, object path, long type, long dest);
        void MarshallNativeNavMashPathTo(int ptr, long corners, long dest);
        void MarshallNativeVoidPtrTo(int ptr, long dest);
        void MarshallNativeControllerColliderHitTo(long controller, long collider, float px, float py, float pz, float nx, float ny, float nz, float mdx, float mdy, float mdz, float motionLength, int push, long dest);
        void MarshallNativeAsyncOperationPtrTo(int ptr, long dest);
        long MarshallNativeMonoContactPointTo(float px, float py, float pz, float nx, float ny, float nz, long thisCollider, long otherCollider);
        void MarshallNativeMonoTreePrototypeTo(long prefab, float bendFactor, long dest);
        long MarshallNativeMonoWebCamDeviceTo(object name, int flags);
        void MarshallNativeMonoCollisionTo(float rvx, float rvy, float rvz, long rigidbody, long collder, long contacts, long dest);
        void MarshallNativeLightmapDataMonoTo(long lightmap, long indirectLightmap, long dest);
        void MarshallNativeMonoDetailPrototype1To(long prototype, long prototypeTexture, float healthyColorR, float healthyColorG, float healthyColorB, float healthyColorA, float dryColorR, float dryColorG, float dryColorB, float dryColorA, long dest);
        void MarshallNativeMonoDetailPrototype2To(float minWidth, float maxWidth, float minHeight, float maxHeight, float noiseSpread, float bendFactor, int renderMode, int usePrototypeMesh, long dest);
        void MarshallNativeMonoSplatPrototypeTo(long texture, long normalMap, float tileSizeX, float tileSizeY, float tileOffsetX, float tileOffsetY, long dest);
        void MarshallNativeCollision2DTo(float rvx, float rvy, long rigidbody, long collider, long contacts, long dest);
        long MarshallNativeContactPoint2DTo(float px, float py, float nx, float ny, long collider, long otherCollider);
        long MarshallNativeScriptingCharacterInfoTo(int index, RectWrapper uv, RectWrapper vert, float width, int size, int style, bool flipped);
    }
}
