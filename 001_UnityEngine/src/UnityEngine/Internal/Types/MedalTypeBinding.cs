/*
 * Binds Medal: CreateInstance constructs one from UIntPtr.Zero, and GetSystemType returns its
 * type.
 */
using UnityEngine;
using StateMachineCore;

namespace UnityEngine.Internal.Types
{
    public sealed class MedalTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::Medal(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::Medal); }
    }
}
