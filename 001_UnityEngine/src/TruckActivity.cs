/// <summary>
/// Drives straight through, past the bunker, and is gone once it has left the bottom of the
/// screen.
/// </summary>
public class TruckActivity : BaseUnitActivity
{
	public TruckActivity(BaseUnit unit) : base(unit) {}
	
	public override void Update() {
		isMoving = true;
		Move();
		if(unit.transform.position.y < -ScreenInfo.Height/2 - unit.sprite.height) {
			isMoving = false;
			unit.SetActive(false);
		}
	}
	
	protected internal TruckActivity(System.UIntPtr dummy) : base(dummy) {}
}
