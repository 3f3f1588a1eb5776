/// <summary>
/// Walks down to the bunker's line and stops there.
/// </summary>
public class MovingActivity : BaseUnitActivity
{
	public MovingActivity(BaseUnit unit) : base(unit) {}
	
	public override void Update() {
		isMoving = MoveTowardBunker();
	}
	
	protected internal MovingActivity(System.UIntPtr dummy) : base(dummy) {}
}
