/*
 * Binds LevelSelectInputManager as a TypeBindingBase: CreateInstance constructs one from
 * UIntPtr.Zero, and GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class LevelSelectInputManagerTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::LevelSelectInputManager(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::LevelSelectInputManager); }
    }
}
