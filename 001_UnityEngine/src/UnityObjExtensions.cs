/// <summary>
/// Extension methods on engine objects. Only the script binding names it, and it creates none.
/// </summary>
public static class UnityObjExtensions
{
}
