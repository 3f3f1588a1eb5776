/// <summary>
/// Teaches picking up the medals that fallen enemies drop.
/// </summary>
public class MedalTutorial : BaseTutorial {
	public MedalTutorial() : base("medal", "Tap a medal to pick it up.") {}

	protected internal MedalTutorial(System.UIntPtr dummy) : base(dummy) {}
}
