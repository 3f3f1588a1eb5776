/// <summary>
/// Data of a bullet kind. Only the script binding names it.
/// </summary>
public class BulletData
{
	protected internal BulletData(System.UIntPtr dummy) {}
}
