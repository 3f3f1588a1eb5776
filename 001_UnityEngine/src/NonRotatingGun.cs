/// <summary>
/// Gun that keeps its rotation. Only the script binding names it.
/// </summary>
public class NonRotatingGun : Gun
{
	protected internal NonRotatingGun(System.UIntPtr dummy) {}
}
