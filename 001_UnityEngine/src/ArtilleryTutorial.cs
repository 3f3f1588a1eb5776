/// <summary>
/// Teaches calling the artillery with its special-weapon slider.
/// </summary>
public class ArtilleryTutorial : BaseTutorial {
	public ArtilleryTutorial() : base("artillery", "Swipe the artillery button to call in the artillery.") {}

	protected internal ArtilleryTutorial(System.UIntPtr dummy) : base(dummy) {}
}
