/*
 * Binds MortarGunBullet as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero;
 * GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class MortarGunBulletTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MortarGunBullet(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MortarGunBullet); }
    }
}
