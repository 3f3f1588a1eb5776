using UnityEngine;

/// <summary>
/// Alpha of a TextMesh, kept in its material's colour, and tweens of it.
/// </summary>
public static class TextMeshExtensions {
	public static float alpha(this TextMesh self) {
		return self.renderer.material.color.a;
	}

	public static void setAlpha(this TextMesh self, float val) {
		Color c = self.renderer.material.color;
		c.a = val;
		self.renderer.material.color = c;
	}

	public static Tween alphaTo(this TextMesh self, float duration, float endValue, EaseType easeType) {
		Color c = self.renderer.material.color;
		c.a = endValue;
		return Go.to(self.renderer.material, duration, new TweenConfig().materialColor(c).setEaseType(easeType));
	}
}
