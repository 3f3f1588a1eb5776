/// <summary>
/// Data of a weapon kind. Only the script binding names it.
/// </summary>
public class WeaponData
{
	protected internal WeaponData(System.UIntPtr dummy) {}
}
