/*
 * Binds Bullet: CreateInstance constructs one from UIntPtr.Zero; GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class BulletTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::Bullet(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::Bullet); }
    }
}
