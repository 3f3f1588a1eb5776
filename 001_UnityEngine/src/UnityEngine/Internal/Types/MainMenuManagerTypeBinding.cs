/*
 * Binds MainMenuManager as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero;
 * GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class MainMenuManagerTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MainMenuManager(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MainMenuManager); }
    }
}
