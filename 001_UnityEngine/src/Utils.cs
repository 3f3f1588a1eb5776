/// <summary>
/// Helpers. Only the script binding names it.
/// </summary>
public class Utils
{
	protected internal Utils(System.UIntPtr dummy) {}
}
