/*
 * Binds Bunker: CreateInstance constructs one from UIntPtr.Zero; GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class BunkerTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::Bunker(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::Bunker); }
    }
}
