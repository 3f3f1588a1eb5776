using System.Collections.Generic;


namespace RenriLin
{
	/// <summary>
	/// A JSON object: JSON values keyed by member name.
	/// </summary>
	public class JsonObject : Dictionary<string, object>
	{
	}
}
