using UnityEngine;

/// <summary>
/// A gun's aim marker. Guns take targetingTime seconds to turn onto a new target.
/// </summary>
public class Crosshair : MonoBehaviour
{
	public static float targetingTime = 0.05f;
	
	public void Pause() {
		PackedSprite sprite = GetComponent<PackedSprite>();
		if(sprite != null) {
			sprite.PauseAnim();
		}
	}
	
	public void Unpause() {
		PackedSprite sprite = GetComponent<PackedSprite>();
		if(sprite != null) {
			sprite.UnpauseAnim();
		}
	}
}
