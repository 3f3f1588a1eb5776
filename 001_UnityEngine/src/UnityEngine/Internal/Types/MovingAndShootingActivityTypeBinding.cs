/*
 * Binds MovingAndShootingActivity as a TypeBindingBase: CreateInstance constructs one from
 * UIntPtr.Zero, and GetSystemType returns its type.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class MovingAndShootingActivityTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public override object CreateInstance() { return new global::MovingAndShootingActivity(System.UIntPtr.Zero); }
        public override System.Type GetSystemType() { return typeof(global::MovingAndShootingActivity); }
    }
}
