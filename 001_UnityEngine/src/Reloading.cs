using UnityEngine;

/// <summary>
/// A gun's reload bar: shown when the gun starts reloading, its bar scaled to the part of the
/// reload still left, hidden when the gun is ready.
/// </summary>
public class Reloading : MonoBehaviour
{
	public Transform bar;
	
	public void ShowReloading() {
		gameObject.SetActive(true);
		SetProgress(1);
	}
	
	public void HideReloading() {
		gameObject.SetActive(false);
	}
	
	public void SetProgress(float progress) {
		Vector3 scale = bar.localScale;
		scale.x = progress;
		bar.localScale = scale;
	}
	
	protected internal Reloading(System.UIntPtr dummy) : base(dummy) {}
}
