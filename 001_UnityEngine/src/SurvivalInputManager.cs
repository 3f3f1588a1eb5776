using UnityEngine;

/// <summary>
/// Reads taps on the survival screen. Only the script binding names it.
/// </summary>
public class SurvivalInputManager : MonoBehaviour {
	protected internal SurvivalInputManager(System.UIntPtr dummy) : base(dummy) {}
}
