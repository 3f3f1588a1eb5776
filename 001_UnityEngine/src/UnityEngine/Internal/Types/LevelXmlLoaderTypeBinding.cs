/*
 * Binds LevelXmlLoader as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero;
 * GetSystemType returns its type.
 */
using System;
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class LevelXmlLoaderTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::LevelXmlLoader(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::LevelXmlLoader); }
    }
}
