/*
 * Binds MultiTargetingTutorial as a TypeBindingBase: CreateInstance constructs a new one from
 * UIntPtr.Zero, and GetSystemType returns that same type.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine.Internal.Types
{
    public sealed class MultiTargetingTutorialTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MultiTargetingTutorial(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MultiTargetingTutorial); }
    }
}
