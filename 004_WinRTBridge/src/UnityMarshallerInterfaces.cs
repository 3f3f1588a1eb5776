/*
 * Gives each Unity type that keeps a native pointer in m_Ptr a small adapter that reads and writes
 * that field through an untyped object. Marshalling picks an adapter by runtime type from its
 * table. Every adapter casts its argument to its own type first, so an object of another type
 * throws InvalidCastException and a null object throws NullReferenceException.
 */
using System;
using UnityEngine;

namespace WinRTBridge
{
    /// <summary>
    /// Contract used by the type table: SetIntPtr stores a native pointer into the object's m_Ptr
    /// and GetIntPtr reads it back, with no conversion in either direction.
    /// </summary>
    internal interface IIntPtrMarshaler
    {
        void SetIntPtr(object o, IntPtr ptr);
        IntPtr GetIntPtr(object o);
    }

    /// <summary>
    /// Each adapter below follows this one-cast pattern and differs only in the target type it
    /// casts to.
    /// </summary>
    internal class RectOffsetIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((RectOffset)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((RectOffset)o).m_Ptr; }
    }
    internal class AnimationStateIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((AnimationState)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((AnimationState)o).m_Ptr; }
    }
    internal class AnimationEventIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((AnimationEvent)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((AnimationEvent)o).m_Ptr; }
    }
    internal class AnimationCurveIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((AnimationCurve)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((AnimationCurve)o).m_Ptr; }
    }
    internal class CoroutineIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((Coroutine)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((Coroutine)o).m_Ptr; }
    }
    internal class EventIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((UnityEngine.Event)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((UnityEngine.Event)o).m_Ptr; }
    }
    internal class GradientIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((Gradient)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((Gradient)o).m_Ptr; }
    }
    internal class MaterialPropertyBlockIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((MaterialPropertyBlock)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((MaterialPropertyBlock)o).m_Ptr; }
    }
    internal class GUIStyleStateIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((GUIStyleState)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((GUIStyleState)o).m_Ptr; }
    }
    internal class GUIStyleIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((GUIStyle)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((GUIStyle)o).m_Ptr; }
    }
    internal class NavMeshPathIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((NavMeshPath)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((NavMeshPath)o).m_Ptr; }
    }
    internal class AssetBundleRequestIntPtrMarshaler : IIntPtrMarshaler
    {
        /// <summary>
        /// The object is first cast to AssetBundleRequest, which checks its type, then viewed as
        /// AsyncOperation to reach m_Ptr. The two other request adapters below repeat this two-step
        /// cast.
        /// </summary>
        public void SetIntPtr(object o, IntPtr ptr) { ((UnityEngine.AsyncOperation)(AssetBundleRequest)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((UnityEngine.AsyncOperation)(AssetBundleRequest)o).m_Ptr; }
    }
    internal class ResourceRequestIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((UnityEngine.AsyncOperation)(ResourceRequest)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((UnityEngine.AsyncOperation)(ResourceRequest)o).m_Ptr; }
    }
    internal class AssetBundleCreateRequestIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((UnityEngine.AsyncOperation)(AssetBundleCreateRequest)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((UnityEngine.AsyncOperation)(AssetBundleCreateRequest)o).m_Ptr; }
    }
    internal class AsyncOperationIntPtrMarshaler : IIntPtrMarshaler
    {
        /// <summary>
        /// Serves objects whose exact runtime type is AsyncOperation; because the table lookup uses
        /// the exact type, the request subclasses reach their own adapters instead.
        /// </summary>
        public void SetIntPtr(object o, IntPtr ptr) { ((UnityEngine.AsyncOperation)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((UnityEngine.AsyncOperation)o).m_Ptr; }
    }
    internal class ComputeBufferIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((ComputeBuffer)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((ComputeBuffer)o).m_Ptr; }
    }
    internal class WWWIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((WWW)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((WWW)o).m_Ptr; }
    }
    internal class TouchScreenKeyboardIntPtrMarshaler : IIntPtrMarshaler
    {
        public void SetIntPtr(object o, IntPtr ptr) { ((TouchScreenKeyboard)o).m_Ptr = ptr; }
        public IntPtr GetIntPtr(object o) { return ((TouchScreenKeyboard)o).m_Ptr; }
    }
}
