using System;

using UnityEngine;

/// <summary>
/// Full-screen sprite that fades the scene to a colour. Fade tweens its alpha, and the handler
/// set before a fade runs once when that fade ends.
/// </summary>
public class Fading : MonoBehaviour {
	private static Fading instance;

	AutoSpriteBase sprite;
	Tween tween;
	Action handler;

	void Awake() {
		instance = this;
		sprite = GetComponent<AutoSpriteBase>();
	}

	public static void SetColor(Color color) {
		instance.sprite.SetColor(color);
	}

	public static void SetOnCompleteHandler(Action onComplete) {
		instance.handler = onComplete;
	}

	public static void Fade(float duration, float alpha) {
		// A new fade replaces one still running; the handler belongs to this fade only.
		if (instance.tween != null) {
			instance.tween.destroy();
		}
		Action onComplete = instance.handler;
		instance.handler = null;
		instance.sprite.Hide(false);
		instance.tween = Go.to(instance.sprite, duration, new TweenConfig().spriteAlpha(alpha).onComplete(delegate(AbstractTween t) {
			instance.tween = null;
			if (onComplete != null) {
				onComplete();
			}
		}));
	}
}
