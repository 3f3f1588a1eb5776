/*
 * Reports ListExt.ListExtension as its type through an explicit empty constructor, without
 * overriding CreateInstance.
 */
using UnityEngine;

namespace UnityEngine.Internal.Types
{
    public sealed class ListExtensionTypeBinding : UnityEngine.Internal.TypeBindingBase
    {
        public ListExtensionTypeBinding() { }
        override public System.Type GetSystemType() { return typeof(ListExt.ListExtension); }
    }
}
