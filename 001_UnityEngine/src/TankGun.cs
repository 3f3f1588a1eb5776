/// <summary>
/// Gun of a tank. Only the script binding names it.
/// </summary>
public class TankGun : Gun
{
	protected internal TankGun(System.UIntPtr dummy) {}
}
