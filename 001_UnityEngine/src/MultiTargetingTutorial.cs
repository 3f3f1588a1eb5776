/// <summary>
/// Teaches shooting at several enemies one after another.
/// </summary>
public class MultiTargetingTutorial : BaseTutorial {
	public MultiTargetingTutorial() : base("multitargeting", "Tap several enemies one after another to shoot at each of them.") {}

	protected internal MultiTargetingTutorial(System.UIntPtr dummy) : base(dummy) {}
}
