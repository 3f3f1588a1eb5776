/*
 * Binds PauseMenuButton as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero;
 * GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class PauseMenuButtonTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::PauseMenuButton(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::PauseMenuButton); }
    }
}
