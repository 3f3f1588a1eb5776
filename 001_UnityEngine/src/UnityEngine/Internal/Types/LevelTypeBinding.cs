/*
 * Binds Level as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero, and
 * GetSystemType returns its type.
 */
using System;
using UnityEngine;
using StateMachineCore;

namespace UnityEngine.Internal.Types
{
    public sealed class LevelTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::Level(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::Level); }
    }
}
