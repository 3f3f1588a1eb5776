/// <summary>
/// Earlier version of the multi-targeting tutorial. Only the script binding names it.
/// </summary>
public class MultiTargetingTutorialOld : BaseTutorial {
	protected internal MultiTargetingTutorialOld(System.UIntPtr dummy) : base(dummy) {}
}
