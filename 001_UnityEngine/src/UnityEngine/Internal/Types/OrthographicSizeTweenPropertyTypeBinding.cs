/*
 * Binds OrthographicSizeTweenProperty as a TypeBindingBase: CreateInstance constructs one from
 * UIntPtr.Zero, and GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class OrthographicSizeTweenPropertyTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::OrthographicSizeTweenProperty(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::OrthographicSizeTweenProperty); }
    }
}
