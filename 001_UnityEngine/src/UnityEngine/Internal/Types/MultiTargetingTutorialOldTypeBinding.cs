/*
 * Binds MultiTargetingTutorialOld as a TypeBindingBase: CreateInstance constructs a new one from
 * UIntPtr.Zero, and GetSystemType returns that same type.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace UnityEngine.Internal.Types
{
    public sealed class MultiTargetingTutorialOldTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MultiTargetingTutorialOld(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MultiTargetingTutorialOld); }
    }
}
