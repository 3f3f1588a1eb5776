using System.Collections.Generic;


namespace RenriLin
{
	/// <summary>
	/// A JSON array: an ordered list of JSON values.
	/// </summary>
	public class JsonArray : List<object>
	{
	}
}
