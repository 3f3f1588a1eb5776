/// <summary>
/// Shell of a mortar gun. Only the script binding names it.
/// </summary>
public class MortarGunBullet : Bullet
{
	protected internal MortarGunBullet(System.UIntPtr dummy) : base(dummy) {}
}
