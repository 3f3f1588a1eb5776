/*
 * Binds MedalTutorial as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero;
 * GetSystemType returns its type.
 */
using StateMachineCore;
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class MedalTutorialTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MedalTutorial(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MedalTutorial); }
    }
}
