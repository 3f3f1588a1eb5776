using UnityEngine;

/// <summary>
/// A special-weapon slider the player swipes to fire the weapon.
/// </summary>
public class ButtonToSwipe : MonoBehaviour {
	Vector3 startPosition;

	void Awake() {
		startPosition = transform.localPosition;
	}

	/// <summary>
	/// Drops a swipe in progress: the slider goes back to where it started.
	/// </summary>
	public void Clear() {
		transform.localPosition = startPosition;
	}
}
