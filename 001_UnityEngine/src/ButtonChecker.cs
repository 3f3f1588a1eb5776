using UnityEngine;

/// <summary>
/// Checks a tap against the in-game menu buttons: active objects with an enabled collider, each
/// taken as a unit box scaled by its transform. The name of the button hit goes to the pause menu.
/// </summary>
public class ButtonChecker : MonoBehaviour
{
	// The pause menu's input lock after the tap: the button hit decides it (a sound toggle leaves
	// input open); a tap on no button leaves it open.
	public bool Clicked()
	{
		Vector3 tap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		foreach(Collider c in FindObjectsOfType(typeof(Collider)))
		{
			Vector3 pos = c.transform.position;
			Vector3 half = c.transform.lossyScale / 2f;
			if(c.enabled && c.gameObject.activeInHierarchy && Mathf.Abs(tap.x - pos.x) <= Mathf.Abs(half.x) && Mathf.Abs(tap.y - pos.y) <= Mathf.Abs(half.y))
			{
				PauseState.ButtonClicked(c.gameObject.name);
				return PauseState.inputLocked;
			}
		}
		return false;
	}
}
