/*
 * Binds PauseButton as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero, and
 * GetSystemType returns its type.
 */
using UnityEngine;
using StateMachineCore;

namespace UnityEngine.Internal.Types
{
    public sealed class PauseButtonTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::PauseButton(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::PauseButton); }
    }
}
