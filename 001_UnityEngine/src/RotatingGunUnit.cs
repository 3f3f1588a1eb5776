/// <summary>
/// Unit with a rotating gun. Only the script binding names it.
/// </summary>
public class RotatingGunUnit : BaseUnit
{
	protected internal RotatingGunUnit(System.UIntPtr dummy) : base(dummy) {}
}
