/*
 * Declares twenty-one sealed bindings on TypeBindingBase with empty bodies: eighteen numbered
 * slots, 613 through 630 in order, and three named TypeInfo classes. With no members of their own,
 * each behaves exactly as TypeBindingBase does, and they differ only by type.
 */
namespace UnityEngine.Internal.Types
{
	/// <summary>
	/// Bindings for Prime31 types the registry hands out by id; none creates an instance or reports a type.
	/// </summary>
	public sealed class UnityTypeSlot613 : TypeBindingBase { }
	/// <summary>
	/// The numbers run without gaps, one class each, and the host's default type ids begin with
	/// 613, the number in the first slot's name.
	/// </summary>
	public sealed class UnityTypeSlot614 : TypeBindingBase { }
	public sealed class UnityTypeSlot615 : TypeBindingBase { }
	public sealed class UnityTypeSlot616 : TypeBindingBase { }
	public sealed class UnityTypeSlot617 : TypeBindingBase { }
	public sealed class UnityTypeSlot618 : TypeBindingBase { }
	public sealed class UnityTypeSlot619 : TypeBindingBase { }
	public sealed class UnityTypeSlot620 : TypeBindingBase { }
	public sealed class UnityTypeSlot621 : TypeBindingBase { }
	public sealed class UnityTypeSlot622 : TypeBindingBase { }
	public sealed class UnityTypeSlot623 : TypeBindingBase { }
	public sealed class UnityTypeSlot624 : TypeBindingBase { }
	public sealed class UnityTypeSlot625 : TypeBindingBase { }
	public sealed class UnityTypeSlot626 : TypeBindingBase { }
	public sealed class UnityTypeSlot627 : TypeBindingBase { }
	public sealed class UnityTypeSlot628 : TypeBindingBase { }
	public sealed class UnityTypeSlot629 : TypeBindingBase { }
	public sealed class UnityTypeSlot630 : TypeBindingBase { }
	/// <summary>
	/// The named bindings carry no number and close the list.
	/// </summary>
	public sealed class StringExtensionsTypeInfo : TypeBindingBase { }
	public sealed class ThreadingCallbackHelperTypeInfo : TypeBindingBase { }
	public sealed class UtilsTypeInfo : TypeBindingBase { }
}
