/// <summary>
/// Stands where it is and shoots once per moveTime.
/// </summary>
public class ShootingActivity : BaseUnitActivity
{
	public ShootingActivity(BaseUnit unit) : base(unit) {}
	
	public override void Update() {
		isMoving = false;
		UpdateShooting();
	}
	
	protected internal ShootingActivity(System.UIntPtr dummy) : base(dummy) {}
}
