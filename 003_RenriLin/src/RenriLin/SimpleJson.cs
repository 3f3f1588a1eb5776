namespace RenriLin
{
	/// <summary>
	/// The JSON entry class; the bindings only report this type.
	/// </summary>
	public static class SimpleJson
	{
	}
}
