namespace ListExt
{
	/// <summary>
	/// Extension methods on lists. Only the script binding names it, and it creates none.
	/// </summary>
	public static class ListExtension
	{
	}
}
