/*
 * Maps numeric ids to binding objects that each report a type from the RenriLin namespace and, for
 * some, build a fresh instance of it. GetUnityType wraps each new binding in a GC handle and
 * returns the handle as a raw pointer, or zero for an unknown id. Bindings for the interface, the
 * delegate types and the other classes without a CreateInstance override here rely on whatever
 * TypeBindingBase supplies for creation.
 */
using System;
using System.Runtime.InteropServices;


namespace UnityEngine.Internal
{
	public static class UnityTypeResolver
	{

	/// <summary>
	/// Each call allocates a new GC handle the caller receives as a raw pointer; the handle keeps
	/// the object alive until something frees it. The ids 637 to 647 must match the ids the
	/// bridge asks for, so renumbering one side alone breaks lookup.
	/// </summary>
	public static IntPtr GetUnityType(int id)
	{
		switch (id)
		{
			// A new binding and handle are made on every call, so asking twice for 640 yields two
			// distinct LogType objects and two handles.
			case 637: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.JsonSerializerStrategyType()));
			case 638: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.JsonArrayType()));
			case 639: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.JsonObjectType()));
			case 640: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.LogType()));
			case 641: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.PocoJsonSerializerStrategyType()));
			case 642: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.ReflectionUtilsType()));
			case 643: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.ConstructorDelegateType()));
			case 644: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.GetDelegateType()));
			case 645: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.SetDelegateType()));
			case 646: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.SimpleJsonType()));
			case 647: return GCHandle.ToIntPtr(GCHandle.Alloc(new global::UnityEngine.Internal.Types.UIHelperType()));
		}
		// Any id outside 637 to 647 lands here, so callers must test for zero before converting
		// the pointer back into a handle.
		return IntPtr.Zero;
	}
	}
}

namespace UnityEngine.Internal.Types
{
	/// <summary>
	/// No CreateInstance override, as an interface cannot be constructed.
	/// </summary>
	public sealed class JsonSerializerStrategyType : TypeBindingBase
	{
		public JsonSerializerStrategyType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.IJsonSerializerStrategy);
		}
	}

	public sealed class JsonArrayType : TypeBindingBase
	{
		public JsonArrayType()
		{
		}

		/// <summary>
		/// Each call returns a separate empty array, so callers never share state through this
		/// binding.
		/// </summary>
		public override object CreateInstance()
		{
			return new RenriLin.JsonArray();
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.JsonArray);
		}
	}

	public sealed class JsonObjectType : TypeBindingBase
	{
		public JsonObjectType()
		{
		}

		public override object CreateInstance()
		{
			return new RenriLin.JsonObject();
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.JsonObject);
		}
	}

	/// <summary>
	/// Only the type is reported; creation falls back to the base class.
	/// </summary>
	public sealed class LogType : TypeBindingBase
	{
		public LogType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.Log);
		}
	}

	public sealed class PocoJsonSerializerStrategyType : TypeBindingBase
	{
		public PocoJsonSerializerStrategyType()
		{
		}

		public override object CreateInstance()
		{
			return new RenriLin.PocoJsonSerializerStrategy();
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.PocoJsonSerializerStrategy);
		}
	}

	public sealed class ReflectionUtilsType : TypeBindingBase
	{
		public ReflectionUtilsType()
		{
		}

		public override object CreateInstance()
		{
			return new RenriLin.Reflection.ReflectionUtils();
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.Reflection.ReflectionUtils);
		}
	}

	/// <summary>
	/// Delegate types have no parameterless constructor, so this binding and the two after it
	/// report only the type.
	/// </summary>
	public sealed class ConstructorDelegateType : TypeBindingBase
	{
		public ConstructorDelegateType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.Reflection.ReflectionUtils.ConstructorDelegate);
		}
	}

	public sealed class GetDelegateType : TypeBindingBase
	{
		public GetDelegateType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.Reflection.ReflectionUtils.GetDelegate);
		}
	}

	public sealed class SetDelegateType : TypeBindingBase
	{
		public SetDelegateType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.Reflection.ReflectionUtils.SetDelegate);
		}
	}

	public sealed class SimpleJsonType : TypeBindingBase
	{
		public SimpleJsonType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.SimpleJson);
		}
	}

	/// <summary>
	/// UIHelper is a static class and cannot be instantiated, so only its type is exposed.
	/// </summary>
	public sealed class UIHelperType : TypeBindingBase
	{
		public UIHelperType()
		{
		}

		public override Type GetSystemType()
		{
			return typeof(RenriLin.UIHelper);
		}
	}
}
