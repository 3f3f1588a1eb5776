using UnityEngine;

/// <summary>
/// Shows the survival score. Only the script binding names it.
/// </summary>
public class SurvivalScoreDisplay : MonoBehaviour
{
	protected internal SurvivalScoreDisplay(System.UIntPtr dummy) : base(dummy) {}
}
