using UnityEngine;

/// <summary>
/// Runs the survival mode. Only the script binding names it.
/// </summary>
public class SurvivalManager : MonoBehaviour
{
	protected internal SurvivalManager(System.UIntPtr dummy) : base(dummy) {}
}
