/// <summary>
/// Teaches throwing a grenade with its special-weapon slider.
/// </summary>
public class GrenadeTutorial : BaseTutorial {
	public GrenadeTutorial() : base("grenade", "Swipe the grenade button to throw a grenade.") {}
}
