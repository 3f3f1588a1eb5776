/*
 * Binds LevelGenerator as a TypeBindingBase: CreateInstance constructs one from UIntPtr.Zero, and
 * GetSystemType returns its type.
 */
using System;
using StateMachineCore;
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class LevelGeneratorTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::LevelGenerator(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::LevelGenerator); }
    }
}
