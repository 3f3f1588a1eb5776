/// <summary>
/// Gun that lobs mortar shells. Only the script binding names it.
/// </summary>
public class MortarGun : Gun
{
	protected internal MortarGun(System.UIntPtr dummy) {}
}
