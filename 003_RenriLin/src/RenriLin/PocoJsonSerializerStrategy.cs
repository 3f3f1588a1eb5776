namespace RenriLin
{
	/// <summary>
	/// The serializer strategy for plain objects.
	/// </summary>
	public class PocoJsonSerializerStrategy : IJsonSerializerStrategy
	{
	}
}
