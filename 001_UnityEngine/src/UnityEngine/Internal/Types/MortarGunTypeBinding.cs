/*
 * Binds MortarGun as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero, and
 * GetSystemType returns its type.
 */
using UnityEngine;
using StateMachineCore;

namespace UnityEngine.Internal.Types
{
    public sealed class MortarGunTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MortarGun(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MortarGun); }
    }
}
