/// <summary>
/// Walks down to the bunker's line, shooting once per moveTime on the way and after arriving.
/// </summary>
public class MovingAndShootingActivity : BaseUnitActivity
{
	public MovingAndShootingActivity(BaseUnit unit) : base(unit) {}
	
	public override void Update() {
		isMoving = MoveTowardBunker();
		UpdateShooting();
	}
	
	protected internal MovingAndShootingActivity(System.UIntPtr dummy) : base(dummy) {}
}
