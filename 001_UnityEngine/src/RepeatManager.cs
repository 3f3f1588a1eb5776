using UnityEngine;

/// <summary>
/// Repeats a level. Only the script binding names it.
/// </summary>
public class RepeatManager : MonoBehaviour
{
	protected internal RepeatManager(System.UIntPtr dummy) : base(dummy) {}
}
