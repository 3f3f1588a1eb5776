namespace RenriLin
{
	/// <summary>
	/// A strategy that turns objects to and from JSON values; the bindings only report this type.
	/// </summary>
	public interface IJsonSerializerStrategy
	{
	}
}
