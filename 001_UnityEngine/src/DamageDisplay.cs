using UnityEngine;

/// <summary>
/// The text of the damage the bunker has taken. Synced to the fading, it moves to the fading
/// overlay's layer so it stays readable over the fade.
/// </summary>
public class DamageDisplay : MonoBehaviour
{
	public TextMesh text;
	public int fadingLayer;
	
	private static DamageDisplay instance;
	
	void Awake() {
		instance = this;
	}
	
	public static void ShowText() {
		instance.text.renderer.enabled = true;
	}
	
	public static void SyncTextToFading(bool sync) {
		Func.SetLayerRecursively(instance.text.gameObject, sync ? instance.fadingLayer : instance.gameObject.layer);
	}
}
