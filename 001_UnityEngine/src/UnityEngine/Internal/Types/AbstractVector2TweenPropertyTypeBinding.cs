/*
 * Binds AbstractVector2TweenProperty as a TypeBindingBase: CreateInstance constructs one from
 * UIntPtr.Zero, and GetSystemType returns its type.
 */
using UnityEngine;
using StateMachineCore;

namespace UnityEngine.Internal.Types
{
    public sealed class AbstractVector2TweenPropertyTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::AbstractVector2TweenProperty(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::AbstractVector2TweenProperty); }
    }
}
