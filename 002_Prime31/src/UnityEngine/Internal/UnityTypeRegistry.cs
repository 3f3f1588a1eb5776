/*
 * Turns an integer id into a GC handle around a newly built object, so code holding only an IntPtr
 * can reach a managed instance. The single static method switches on the id, creates the matching
 * Types object, wraps it in a normal GCHandle that keeps it alive, and returns the handle as a
 * pointer.
 */
namespace UnityEngine.Internal
{
	using System;
	using System.Runtime.InteropServices;

	public static class UnityTypeRegistry
	{
		/// <summary>
		/// Gets the type for scripting.
		/// </summary>
		/// <returns>The handle for GC</returns>
		/// <param name="id">Identifier.</param>
		public static IntPtr GetUnityType(int id)
		{
			// The accepted ids are 613 through 636. Each call builds a new instance and a new
			// handle, so two calls with the same id give two distinct objects.
			switch (id)
			{
			case 613:
				// GCHandle.Alloc with no type argument makes a normal handle, so the object stays
				// reachable until the caller turns the pointer back with GCHandle.FromIntPtr and
				// calls Free.
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot613()));
			case 614:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot614()));
			case 615:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot615()));
			case 616:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot616()));
			case 617:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot617()));
			case 618:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot618()));
			case 619:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot619()));
			case 620:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot620()));
			case 621:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot621()));
			case 622:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot622()));
			case 623:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot623()));
			case 624:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot624()));
			case 625:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot625()));
			case 626:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot626()));
			case 627:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot627()));
			case 628:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot628()));
			case 629:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot629()));
			case 630:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UnityTypeSlot630()));
			case 631:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.GetDelegateType()));
			case 632:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.SetDelegateType()));
			case 633:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.SimpleJsonType()));
			case 634:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.StringExtensionsTypeInfo()));
			case 635:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.ThreadingCallbackHelperTypeInfo()));
			case 636:
				return GCHandle.ToIntPtr(GCHandle.Alloc(new Types.UtilsTypeInfo()));
			// Any other id returns IntPtr.Zero and allocates nothing, so a caller can test for
			// zero to detect an unknown id.
			default:
				return IntPtr.Zero;
			}
		}
	}
}
