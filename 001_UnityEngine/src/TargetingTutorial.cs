/// <summary>
/// Teaches aiming: tap an enemy to shoot at it.
/// </summary>
public class TargetingTutorial : BaseTutorial {
	public TargetingTutorial() : base("targeting", "Tap an enemy to shoot at it.") {}

	protected internal TargetingTutorial(System.UIntPtr dummy) : base(dummy) {}
}
