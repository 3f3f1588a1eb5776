/*
 * Reports MiniJSON.Json as its type, without overriding CreateInstance.
 */
using System;

namespace UnityEngine.Internal.Types {
	public sealed class JsonTypeBinding : UnityEngine.Internal.TypeBindingBase
	{
		override public System.Type GetSystemType() { return typeof(MiniJSON.Json); }
	}
}
