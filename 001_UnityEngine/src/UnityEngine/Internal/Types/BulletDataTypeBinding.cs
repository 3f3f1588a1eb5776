/*
 * Binds BulletData: CreateInstance constructs one from UIntPtr.Zero, and GetSystemType returns its
 * type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class BulletDataTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::BulletData(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::BulletData); }
    }
}
