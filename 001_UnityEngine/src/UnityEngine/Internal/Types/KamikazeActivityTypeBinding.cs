/*
 * Binds KamikazeActivity: CreateInstance constructs one from UIntPtr.Zero, and GetSystemType
 * returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class KamikazeActivityTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::KamikazeActivity(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::KamikazeActivity); }
    }
}
