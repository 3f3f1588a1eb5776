/*
 * Converts Unity objects between their managed form and native code. Objects cross the boundary as
 * long handles resolved through GCHandledObjects, and native pointers cross as 32-bit ints. One
 * path reads or writes a registered type's m_Ptr field through a per-type marshaler table, and its
 * two handle-based wrappers can be exported to native code as function pointers. Managed-to-native
 * methods resolve a handle, read fields and push them through native callbacks that
 * SetupMarshalCallbacks must have stored first. Native-to-managed methods either fill an existing
 * object named by a dest handle or build a new value and return a fresh handle to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BridgeInterface;
using UnityEngine;

namespace WinRTBridge
{
    public sealed class Marshalling : IMarshalling
    {
        /// <summary>
        /// Keyed by exact runtime type, filled once by the static constructor and then only read
        /// through the indexer. A type missing here makes the lookup throw KeyNotFoundException,
        /// and that includes a subclass of a registered type.
        /// </summary>
        internal static Dictionary<Type, IIntPtrMarshaler> _intPtrMarshallers;

        static Marshalling()
        {
            // Add throws ArgumentException on a duplicate key, so registering a type twice would
            // make the static constructor fail, and with it every later use of the class.
            var m = new Dictionary<Type, IIntPtrMarshaler>();
            m.Add(typeof(RectOffset), new RectOffsetIntPtrMarshaler());
            m.Add(typeof(AnimationState), new AnimationStateIntPtrMarshaler());
            m.Add(typeof(AnimationEvent), new AnimationEventIntPtrMarshaler());
            m.Add(typeof(AnimationCurve), new AnimationCurveIntPtrMarshaler());
            m.Add(typeof(Coroutine), new CoroutineIntPtrMarshaler());
            m.Add(typeof(UnityEngine.Event), new EventIntPtrMarshaler());
            m.Add(typeof(Gradient), new GradientIntPtrMarshaler());
            m.Add(typeof(MaterialPropertyBlock), new MaterialPropertyBlockIntPtrMarshaler());
            m.Add(typeof(GUIStyleState), new GUIStyleStateIntPtrMarshaler());
            m.Add(typeof(GUIStyle), new GUIStyleIntPtrMarshaler());
            m.Add(typeof(NavMeshPath), new NavMeshPathIntPtrMarshaler());
            // AsyncOperation and its three request subclasses each need their own entry because
            // the lookup matches GetType() exactly and never walks base types.
            m.Add(typeof(AsyncOperation), new AsyncOperationIntPtrMarshaler());
            m.Add(typeof(ComputeBuffer), new ComputeBufferIntPtrMarshaler());
            m.Add(typeof(WWW), new WWWIntPtrMarshaler());
            m.Add(typeof(AssetBundleRequest), new AssetBundleRequestIntPtrMarshaler());
            m.Add(typeof(ResourceRequest), new ResourceRequestIntPtrMarshaler());
            m.Add(typeof(AssetBundleCreateRequest), new AssetBundleCreateRequestIntPtrMarshaler());
            m.Add(typeof(TouchScreenKeyboard), new TouchScreenKeyboardIntPtrMarshaler());
            _intPtrMarshallers = m;
        }

        /// <summary>
        /// Looks up the marshaler for the instance's runtime type and stores ptr into the object's
        /// m_Ptr, widening the int to an IntPtr, so 0 becomes IntPtr.Zero. An unregistered type or
        /// a failed cast throws inside the try, and the exception goes to ExceptionHandling tagged
        /// with the type's full name.
        /// </summary>
        public void MarshalNativePtrIntoFirstField(object instance, int ptr)
        {
            try
            {
                _intPtrMarshallers[instance.GetType()].SetIntPtr(instance, new IntPtr(ptr));
            }
            catch (Exception e)
            {
                ExceptionHandling.HandleException(e, "MarshalNativePtrIntoFirstField type: " + instance.GetType().FullName);
            }
        }

        /// <summary>
        /// Reverse of MarshalNativePtrIntoFirstField: reads m_Ptr through the same table and
        /// narrows it with ToInt32. ToInt32 throws OverflowException when a 64-bit pointer does not
        /// fit in 32 bits, and that exception also lands in the catch.
        /// </summary>
        public int MarshalFirstFieldIntoNativePtr(object instance)
        {
            try
            {
                return _intPtrMarshallers[instance.GetType()].GetIntPtr(instance).ToInt32();
            }
            catch (Exception e)
            {
                ExceptionHandling.HandleException(e, "MarshalFirstFieldIntoNativePtr type: " + instance.GetType().FullName);
            }
#pragma warning disable 162
            // Reached only after the catch returns, so native callers then see 0, the same value
            // as a null pointer.
            return 0;
#pragma warning restore 162
        }

        /// <summary>
        /// Entry point for native code: the instance arrives as a long handle and is resolved to
        /// the managed object before the typed path runs. Its signature matches
        /// MarshalNativePtrIntoFirstFieldDelegate so it can be exported as a function pointer.
        /// </summary>
        public void MarshalNativePtrIntoFirstFieldGC(long instance, int ptr)
        {
            MarshalNativePtrIntoFirstField(GCHandledObjects.GCHandleToObject(instance), ptr);
        }

        /// <summary>
        /// Handle-based counterpart matching MarshalFirstFieldIntoNativePtrDelegate. Its result is
        /// exactly what MarshalFirstFieldIntoNativePtr returns, including 0 after a handled
        /// failure.
        /// </summary>
        public int MarshalFirstFieldIntoNativePtrGC(long instance)
        {
            return MarshalFirstFieldIntoNativePtr(GCHandledObjects.GCHandleToObject(instance));
        }

        // Need to keep reference to delegates or the GC will prematurely collect them
        MarshalFirstFieldIntoNativePtrDelegate _marshalFirstFieldIntoNativePtrDelegate;
        MarshalNativePtrIntoFirstFieldDelegate _marshalNativePtrIntoFirstFieldDelegate;

        /// <summary>
        /// Delegate shapes of the two handle-based wrappers: native code calls them through the
        /// pointers returned below, passing the object as a long handle and pointers as int.
        /// </summary>
        internal delegate int MarshalFirstFieldIntoNativePtrDelegate(long instance);
        internal delegate void MarshalNativePtrIntoFirstFieldDelegate(long instance, int ptr);

        /// <summary>
        /// Wraps MarshalFirstFieldIntoNativePtrGC in a delegate and stores it in the field before
        /// taking its function pointer, then returns that pointer narrowed to int. Each call
        /// replaces the stored delegate, so this instance holds only the most recent one. Returns 0
        /// if an exception was handled.
        /// </summary>
        public int GetMarshalFirstFieldIntoNativePtrDelegatePtr()
        {
            try
            {
                _marshalFirstFieldIntoNativePtrDelegate = MarshalFirstFieldIntoNativePtrGC;
                return Marshal.GetFunctionPointerForDelegate(_marshalFirstFieldIntoNativePtrDelegate).ToInt32();
            }
            catch (Exception e)
            {
                ExceptionHandling.HandleException(e);
            }
            return 0;
        }

        /// <summary>
        /// Same steps as GetMarshalFirstFieldIntoNativePtrDelegatePtr, here for
        /// MarshalNativePtrIntoFirstFieldGC and its own field.
        /// </summary>
        public int GetMarshalNativePtrIntoFirstFieldDelegatePtr()
        {
            try
            {
                _marshalNativePtrIntoFirstFieldDelegate = MarshalNativePtrIntoFirstFieldGC;
                return Marshal.GetFunctionPointerForDelegate(_marshalNativePtrIntoFirstFieldDelegate).ToInt32();
            }
            catch (Exception e)
            {
                ExceptionHandling.HandleException(e);
            }
            return 0;
        }

        // Copy between Unity.Rect and RectWrapper
        internal static Rect ToUnityEngineRect(RectWrapper rc)
        {
            // Passes the four fields to Rect's (x, y, width, height) constructor, where xMin is
            // the x position. For example, a wrapper holding {10, 20, 30, 40} gives a rect from
            // (10, 20) to (40, 60).
            return new Rect(rc.m_XMin, rc.m_YMin, rc.m_Width, rc.m_Height);
        }

        /// <summary>
        /// Inverse of ToUnityEngineRect: it stores the min corner and the size, not the max corner.
        /// A rect from (10, 20) to (40, 60) yields {10, 20, 30, 40}, and converting that back gives
        /// the same rect.
        /// </summary>
        internal static RectWrapper FromUnityEngineRect(Rect rc)
        {
            var r = new RectWrapper();
            r.m_XMin = rc.xMin;
            r.m_YMin = rc.yMin;
            r.m_Width = rc.width;
            r.m_Height = rc.height;
            return r;
        }

        /// <summary>
        /// Native callbacks set by SetupMarshalCallbacks and invoked by the MarshallManaged*
        /// methods. They stay null until setup runs, and invoking one before then throws
        /// NullReferenceException.
        /// </summary>
        MarshalSetMonoLOD _marshalSetMonoLOD;
        MarshalSetNavMeshPath _marshalSetNavMeshPath;
        MarshalSetMonoGUIContent _marshalSetMonoGUIContent;
        MarshalSetLightmapDataMono _marshalSetLightmapDataMono;
        MarshalSetMonoTreePrototype _marshalSetMonoTreePrototype;
        MarshalSetMonoDetailPrototype1 _marshalSetMonoDetailPrototype1;
        MarshalSetMonoDetailPrototype2 _marshalSetMonoDetailPrototype2;
        MarshalSetMonoSplatPrototype _marshalSetMonoSplatPrototype;
        MarshalSetScriptingCharacterInfo _marshalSetScriptingCharacterInfo;

        /// <summary>
        /// Must run before any MarshallManaged* method that pushes data through a callback. It
        /// overwrites all nine fields, and holding the delegates in fields keeps them referenced
        /// for as long as this instance lives.
        /// </summary>
        public void SetupMarshalCallbacks(MarshalSetMonoLOD marshalSetMonoLOD,
            MarshalSetNavMeshPath marshalSetNavMeshPath,
            MarshalSetMonoGUIContent marshalSetMonoGUIContent,
            MarshalSetLightmapDataMono marshalSetLightmapDataMono,
            MarshalSetMonoTreePrototype marshalSetMonoTreePrototype,
            MarshalSetMonoDetailPrototype1 marshalSetMonoDetailPrototype1,
            MarshalSetMonoDetailPrototype2 marshalSetMonoDetailPrototype2,
            MarshalSetMonoSplatPrototype marshalSetMonoSplatPrototype,
            MarshalSetScriptingCharacterInfo marshalSetCharacterInfo)
        {
            _marshalSetMonoLOD = marshalSetMonoLOD;
            _marshalSetNavMeshPath = marshalSetNavMeshPath;
            _marshalSetMonoGUIContent = marshalSetMonoGUIContent;
            _marshalSetLightmapDataMono = marshalSetLightmapDataMono;
            _marshalSetMonoTreePrototype = marshalSetMonoTreePrototype;
            _marshalSetMonoDetailPrototype1 = marshalSetMonoDetailPrototype1;
            _marshalSetMonoDetailPrototype2 = marshalSetMonoDetailPrototype2;
            _marshalSetMonoSplatPrototype = marshalSetMonoSplatPrototype;
            _marshalSetScriptingCharacterInfo = marshalSetCharacterInfo;
        }

        // Marshalling managed -> native: first field contains native pointer (IntPtr value)
        public int MarshalGetAssetBundleCreateRequestPtr(long so)
        {
            // Resolves the handle and returns the request's m_Ptr as an int, or 0 when the handle
            // resolves to null.
            var assetBundleCreateRequest = (AssetBundleCreateRequest)GCHandledObjects.GCHandleToObject(so);
            if (assetBundleCreateRequest != null) return assetBundleCreateRequest.m_Ptr.ToInt32();
            return 0;
        }

        public void MarshallManagedMonoLOD(long so)
        {
            var lod = (LOD)GCHandledObjects.GCHandleToObject(so);
            // Sends the transition height plus a new handle to a ScriptingPinnedArray around the
            // renderer array, so native code receives the array through one handle rather than
            // element by element.
            _marshalSetMonoLOD(lod.screenRelativeTransitionHeight, GCHandledObjects.ObjectToGCHandle(new ScriptingPinnedArray(lod.renderers)));
        }

        public void MarshallManagedMonoNavMeshPath(long so)
        {
            var pth = (NavMeshPath)GCHandledObjects.GCHandleToObject(so);
            // Sends the native pointer plus a new handle to a pinned wrapper around the corner
            // array; MarshallNativeMonoNavMeshPath's reverse is MarshallNativeNavMashPathTo, which
            // stores both back.
            _marshalSetNavMeshPath(pth.m_Ptr.ToInt32(), GCHandledObjects.ObjectToGCHandle(new ScriptingPinnedArray(pth.m_corners)));
        }

        public int MarshallGetManagedTouchScreenKeyboardPtr(long so)
        {
            var keyboard = (TouchScreenKeyboard)GCHandledObjects.GCHandleToObject(so);
            if (keyboard != null) return keyboard.m_Ptr.ToInt32();
            return 0;
        }

        public void MarshallManagedMonoGUIContent(long so)
        {
            var gc = (GUIContent)GCHandledObjects.GCHandleToObject(so);
            // A null object sends nothing; otherwise the text and tooltip go as they are and the
            // image goes as a new handle.
            if (gc != null)
            {
                _marshalSetMonoGUIContent(gc.text, gc.tooltip, GCHandledObjects.ObjectToGCHandle(gc.image));
            }
        }

        public float MarshallGetManagedWaitForSecondsWait(long so)
        {
            var wait = (WaitForSeconds)GCHandledObjects.GCHandleToObject(so);
            // Returns the wait in seconds. The 0.0f returned for a null target cannot be told
            // apart from a genuine zero-second wait.
            if (wait != null) return wait.m_Seconds;
            return 0.0f;
        }

        public int MarshallGetManagedCoroutinePtr(long so)
        {
            var coroutine = (Coroutine)GCHandledObjects.GCHandleToObject(so);
            if (coroutine != null) return coroutine.m_Ptr.ToInt32();
            return 0;
        }

        public int MarshallGetManagedWWWPtr(long so)
        {
            var www = (WWW)GCHandledObjects.GCHandleToObject(so);
            if (www != null) return www.m_Ptr.ToInt32();
            return 0;
        }

        public void MarshallManagedLightmapDataMono(long so)
        {
            var lightmap = (LightmapData)GCHandledObjects.GCHandleToObject(so);
            if (lightmap != null)
            {
                // Both textures go across as new handles; MarshallNativeLightmapDataMonoTo
                // resolves them back the same way.
                _marshalSetLightmapDataMono(GCHandledObjects.ObjectToGCHandle(lightmap.m_Lightmap),
                    GCHandledObjects.ObjectToGCHandle(lightmap.m_IndirectLightmap));
            }
        }

        public void MarshallManagedMonoTreePrototype(long so)
        {
            var tree = (TreePrototype)GCHandledObjects.GCHandleToObject(so);
            if (tree != null)
            {
                // The prefab crosses as a new handle and the bend factor as a plain float.
                _marshalSetMonoTreePrototype(GCHandledObjects.ObjectToGCHandle(tree.prefab), tree.bendFactor);
            }
        }

        public void MarshallManagedMonoDetailPrototype(long so)
        {
            var detail = (DetailPrototype)GCHandledObjects.GCHandleToObject(so);
            if (detail != null)
            {
                // The prototype crosses in two calls, in this order. The first sends the two
                // object handles and both colours flattened to r, g, b, a floats. The second sends
                // sizes, noise, bend, the render mode as its enum's int value and the mesh flag as
                // 1 or 0.
                var hc = detail.healthyColor;
                var dc = detail.dryColor;
                _marshalSetMonoDetailPrototype1(GCHandledObjects.ObjectToGCHandle(detail.prototype),
                    GCHandledObjects.ObjectToGCHandle(detail.prototypeTexture),
                    hc.r, hc.g, hc.b, hc.a,
                    dc.r, dc.g, dc.b, dc.a);

                _marshalSetMonoDetailPrototype2(detail.minWidth, detail.maxWidth, detail.minHeight, detail.maxHeight,
                    detail.noiseSpread, detail.bendFactor, (int)detail.renderMode, detail.usePrototypeMesh ? 1 : 0);
            }
        }

        public void MarshallManagedMonoSplatPrototype(long so)
        {
            var splat = (SplatPrototype)GCHandledObjects.GCHandleToObject(so);
            if (splat != null)
            {
                // Textures go as handles; the tile size and offset vectors are flattened to their
                // x and y floats.
                _marshalSetMonoSplatPrototype(GCHandledObjects.ObjectToGCHandle(splat.texture),
                    GCHandledObjects.ObjectToGCHandle(splat.normalMap),
                    splat.tileSize.x, splat.tileSize.y, splat.tileOffset.x, splat.tileOffset.y);
            }
        }

        public void MarshallManagedScriptingCharacterInfo(long so)
        {
            var ci = (CharacterInfo)GCHandledObjects.GCHandleToObject(so);
            // Both rects are converted to RectWrapper first, and style is sent as its enum's int
            // value.
            _marshalSetScriptingCharacterInfo(ci.index, FromUnityEngineRect(ci.uv), FromUnityEngineRect(ci.vert),
                ci.width, ci.size, (int)ci.style, ci.flipped);
        }

        // Marshalling native -> managed: u64 contains a long that is a GCHandle.toIntPtr.
        public void MarshallNativeAnimationEventPtr(int ptr, long dest)
        {
            // Resolves dest to an existing AnimationEvent and overwrites its pointer. As in every
            // method here that fills a dest object, a null target is silently skipped.
            var animation = (AnimationEvent)GCHandledObjects.GCHandleToObject(dest);
            if (animation != null) animation.m_Ptr = new IntPtr(ptr);
        }

        public void MarshallNativeAssetBundleRequestTo(int ptr, long assetBundle, object path, long type, long dest)
        {
            // path arrives as object and is cast to string, so any non-string other than null
            // throws InvalidCastException. The bundle and type arrive as handles and are resolved.
            var assetBundleRequest = (AssetBundleRequest)GCHandledObjects.GCHandleToObject(dest);
            if (assetBundleRequest != null)
            {
                assetBundleRequest.m_Ptr = new IntPtr(ptr);
                assetBundleRequest.m_AssetBundle = (AssetBundle)GCHandledObjects.GCHandleToObject(assetBundle);
                assetBundleRequest.m_Path = (string)path;
                assetBundleRequest.m_Type = (Type)GCHandledObjects.GCHandleToObject(type);
            }
        }

        public void MarshallNativeResourceRequestTo(int ptr, object path, long type, long dest)
        {
            var resourceRequest = (ResourceRequest)GCHandledObjects.GCHandleToObject(dest);
            if (resourceRequest != null)
            {
                resourceRequest.m_Ptr = new IntPtr(ptr);
                resourceRequest.m_Path = (string)path;
                resourceRequest.m_Type = (Type)GCHandledObjects.GCHandleToObject(type);
            }
        }

        public void MarshallNativeNavMashPathTo(int ptr, long corners, long dest)
        {
            var pth = (NavMeshPath)GCHandledObjects.GCHandleToObject(dest);
            if (pth != null)
            {
                pth.m_Ptr = new IntPtr(ptr);
                // Corners arrive as a pinned-array handle and are resolved with
                // GCHandleToPinnedArrayObject, the same form MarshallManagedMonoNavMeshPath sends
                // out.
                pth.m_corners = (Vector3[])GCHandledObjects.GCHandleToPinnedArrayObject(corners);
            }
        }

        public void MarshallNativeVoidPtrTo(int ptr, long dest)
        {
            // dest is cast to AnimationState, so a target of any other type throws
            // InvalidCastException.
            var abs = (AnimationState)GCHandledObjects.GCHandleToObject(dest);
            if (abs != null) abs.m_Ptr = new IntPtr(ptr);
        }

        public void MarshallNativeControllerColliderHitTo(long controller, long collider, float px, float py, float pz, float nx, float ny, float nz, float mdx, float mdy, float mdz, float motionLength, int push, long dest)
        {
            // Each of the three vectors is rebuilt from its separate float components, and the
            // controller and collider are resolved from their handles.
            var cch = (ControllerColliderHit)GCHandledObjects.GCHandleToObject(dest);
            if (cch != null)
            {
                cch.m_Controller = (CharacterController)GCHandledObjects.GCHandleToObject(controller);
                cch.m_Collider = (Collider)GCHandledObjects.GCHandleToObject(collider);
                cch.m_Point = new Vector3(px, py, pz);
                cch.m_Normal = new Vector3(nx, ny, nz);
                cch.m_MoveDirection = new Vector3(mdx, mdy, mdz);
                cch.m_MoveLength = motionLength;
                cch.m_Push = push;
            }
        }

        public void MarshallNativeAsyncOperationPtrTo(int ptr, long dest)
        {
            var op = (AsyncOperation)GCHandledObjects.GCHandleToObject(dest);
            if (op != null) op.m_Ptr = new IntPtr(ptr);
        }

        public long MarshallNativeMonoContactPointTo(float px, float py, float pz, float nx, float ny, float nz, long thisCollider, long otherCollider)
        {
            // Builds a new ContactPoint and returns a handle to it, instead of filling a dest
            // object.
            var contact = new ContactPoint();
            contact.m_Point = new Vector3(px, py, pz);
            contact.m_Normal = new Vector3(nx, ny, nz);
            contact.m_ThisCollider = (Collider)GCHandledObjects.GCHandleToObject(thisCollider);
            contact.m_OtherCollider = (Collider)GCHandledObjects.GCHandleToObject(otherCollider);

            return GCHandledObjects.ObjectToGCHandle(contact);
        }

        public void MarshallNativeMonoTreePrototypeTo(long prefab, float bendFactor, long dest)
        {
            var tree = (TreePrototype)GCHandledObjects.GCHandleToObject(dest);
            if (tree != null)
            {
                tree.m_Prefab = (GameObject)GCHandledObjects.GCHandleToObject(prefab);
                tree.m_BendFactor = bendFactor;
            }
        }

        public long MarshallNativeMonoWebCamDeviceTo(object name, int flags)
        {
            // name arrives as object and is cast to string; the new device is returned as a new
            // handle.
            var device = new WebCamDevice();
            device.m_Name = (string)name;
            device.m_Flags = flags;
            return GCHandledObjects.ObjectToGCHandle(device);
        }

        public void MarshallNativeMonoCollisionTo(float rvx, float rvy, float rvz, long rigidbody, long collder, long contacts, long dest)
        {
            var collision = (Collision)GCHandledObjects.GCHandleToObject(dest);
            if (collision != null)
            {
                collision.m_RelativeVelocity = new Vector3(rvx, rvy, rvz);
                collision.m_Rigidbody = (Rigidbody)GCHandledObjects.GCHandleToObject(rigidbody);
                collision.m_Collider = (Collider)GCHandledObjects.GCHandleToObject(collder);
                // Contacts arrive as a pinned-array handle holding ContactPoint values.
                collision.m_Contacts = (ContactPoint[])GCHandledObjects.GCHandleToPinnedArrayObject(contacts);
            }
        }

        public void MarshallNativeLightmapDataMonoTo(long lightmap, long indirectLightmap, long dest)
        {
            var lightmapData = (LightmapData)GCHandledObjects.GCHandleToObject(dest);
            if (lightmapData != null)
            {
                lightmapData.m_Lightmap = (Texture2D)GCHandledObjects.GCHandleToObject(lightmap);
                lightmapData.m_IndirectLightmap = (Texture2D)GCHandledObjects.GCHandleToObject(indirectLightmap);
            }
        }

        /// <summary>
        /// Receiving side of the first detail callback: resolves the two object handles and
        /// rebuilds both colours from their RGBA floats.
        /// </summary>
        public void MarshallNativeMonoDetailPrototype1To(long prototype, long prototypeTexture, float healthyColorR, float healthyColorG, float healthyColorB, float healthyColorA, float dryColorR, float dryColorG, float dryColorB, float dryColorA, long dest)
        {
            var detail = (DetailPrototype)GCHandledObjects.GCHandleToObject(dest);
            if (detail != null)
            {
                detail.prototype = (GameObject)GCHandledObjects.GCHandleToObject(prototype);
                detail.prototypeTexture = (Texture2D)GCHandledObjects.GCHandleToObject(prototypeTexture);
                detail.healthyColor = new Color(healthyColorR, healthyColorG, healthyColorB, healthyColorA);
                detail.dryColor = new Color(dryColorR, dryColorG, dryColorB, dryColorA);
            }
        }

        public void MarshallNativeMonoDetailPrototype2To(float minWidth, float maxWidth, float minHeight, float maxHeight, float noiseSpread, float bendFactor, int renderMode, int usePrototypeMesh, long dest)
        {
            var detail = (DetailPrototype)GCHandledObjects.GCHandleToObject(dest);
            if (detail != null)
            {
                detail.minWidth = minWidth;
                detail.maxWidth = maxWidth;
                detail.minHeight = minHeight;
                detail.maxHeight = maxHeight;
                detail.noiseSpread = noiseSpread;
                detail.bendFactor = bendFactor;
                // renderMode is cast to DetailRenderMode without a range check. Any nonzero
                // usePrototypeMesh means true, so 2 gives true and only 0 gives false.
                detail.renderMode = (DetailRenderMode)renderMode;
                detail.usePrototypeMesh = (usePrototypeMesh == 0) ? false : true;
            }
        }

        public void MarshallNativeMonoSplatPrototypeTo(long texture, long normalMap, float tileSizeX, float tileSizeY, float tileOffsetX, float tileOffsetY, long dest)
        {
            var splat = (SplatPrototype)GCHandledObjects.GCHandleToObject(dest);
            if (splat != null)
            {
                // Resolves both texture handles and rebuilds the tile size and offset from their x
                // and y components.
                splat.texture = (Texture2D)GCHandledObjects.GCHandleToObject(texture);
                splat.normalMap = (Texture2D)GCHandledObjects.GCHandleToObject(normalMap);
                splat.tileSize = new Vector2(tileSizeX, tileSizeY);
                splat.tileOffset = new Vector2(tileOffsetX, tileOffsetY);
            }
        }

        public void MarshallNativeCollision2DTo(float rvx, float rvy, long rigidbody, long collider, long contacts, long dest)
        {
            // 2D form of MarshallNativeMonoCollisionTo, with a two-component velocity and
            // ContactPoint2D contacts.
            var collision = (Collision2D)GCHandledObjects.GCHandleToObject(dest);
            if (collision != null)
            {
                collision.m_RelativeVelocity = new Vector2(rvx, rvy);
                collision.m_Rigidbody = (Rigidbody2D)GCHandledObjects.GCHandleToObject(rigidbody);
                collision.m_Collider = (Collider2D)GCHandledObjects.GCHandleToObject(collider);
                collision.m_Contacts = (ContactPoint2D[])GCHandledObjects.GCHandleToPinnedArrayObject(contacts);
            }
        }

        public long MarshallNativeContactPoint2DTo(float px, float py, float nx, float ny, long collider, long otherCollider)
        {
            // Builds a new ContactPoint2D and returns a handle to it.
            var contact = new ContactPoint2D();
            contact.m_Point = new Vector2(px, py);
            contact.m_Normal = new Vector2(nx, ny);
            contact.m_Collider = (Collider2D)GCHandledObjects.GCHandleToObject(collider);
            contact.m_OtherCollider = (Collider2D)GCHandledObjects.GCHandleToObject(otherCollider);

            return GCHandledObjects.ObjectToGCHandle(contact);
        }

        public long MarshallNativeScriptingCharacterInfoTo(int index, RectWrapper uv, RectWrapper vert, float width, int size, int style, bool flipped)
        {
            // Builds a new CharacterInfo from the flattened values, converting the two
            // RectWrappers back with ToUnityEngineRect and style to FontStyle, and returns a new
            // handle.
            var ci = new CharacterInfo();
            ci.index = index;
            ci.uv = ToUnityEngineRect(uv);
            ci.vert = ToUnityEngineRect(vert);
            ci.width = width;
            ci.size = size;
            ci.style = (FontStyle)style;
            ci.flipped = flipped;

            return GCHandledObjects.ObjectToGCHandle(ci);
        }
    }
}
