using System;

public static class SMUtils
{
	//Sprite Animation
	public static UVAnimation GetAnim(AutoSpriteBase sprite, string name)
	{
		if (sprite == null) return null;

		foreach (UVAnimation anim in sprite.animations)
		{
			if (anim.name == name)
			{
				return anim;
			}
		}
		return null;
	}

	public static bool HasAnim(AutoSpriteBase sprite, string name)
	{
		UVAnimation anim = GetAnim(sprite, name);
		return (anim != null);
	}

	public static int GetAnimLength(AutoSpriteBase sprite, string name)
	{
		UVAnimation anim = GetAnim(sprite, name);
		if (anim != null) {
			return anim.GetFrameCount();
		} else {
			return 0;
		}
	}

	public static void SetPose(AutoSpriteBase sprite, string anim, int frame)
	{
		if (sprite == null) return;
		sprite.PlayAnim(anim, frame);
		sprite.PauseAnim();
	}

	public static void SetRandomPose(AutoSpriteBase sprite, string anim)
	{
		SetPose(sprite, anim, UnityEngine.Random.Range(0, SMUtils.GetAnimLength(sprite, anim)));
	}

	public static void SetManager(this AutoSpriteBase sprite, SpriteManager newManager)
	{
		if (sprite.manager != newManager) {
			if (sprite.manager != null) {
				sprite.manager.RemoveSprite(sprite);
			}
			if (newManager != null) {
				newManager.AddSprite(sprite);
			}
		}
	}

	public static bool contains(this SpriteRoot self, UnityEngine.Vector2 point)
	{
		UnityEngine.Vector3 pos = self.transform.position;
		return (
			(point.x >= pos.x) &&
			(point.x <= pos.x + self.width) &&
			(point.y >= pos.y) &&
			(point.y <= pos.y + self.height)
		);
	}

	public static bool contains(this SpriteRoot self, UnityEngine.Vector3 point)
	{
		UnityEngine.Vector3 pos = self.transform.position;
		return (
			(point.x >= pos.x) &&
			(point.x <= pos.x + self.width) &&
			(point.y >= pos.y) &&
			(point.y <= pos.y + self.height)
		);
	}
    
    public static float alpha(this SpriteRoot self)
    {
        return self.color.a;
    }

    public static void setAlpha(this SpriteRoot self, float val)
    {
        UnityEngine.Color c = self.color;
        c.a = val;
        self.SetColor(c);
    }

    public static Tween alphaTo(this SpriteRoot self, float duration, float endValue)
    {
        self.Hide(false);
        return Go.to(self, duration, new TweenConfig().spriteAlpha(endValue, false));
    }

    public static Tween alphaFromTo(this SpriteRoot self, float duration, float startValue, float endValue)
    {
        self.Hide(false);
        self.setAlpha(startValue);
        return Go.to(self, duration, new TweenConfig().spriteAlpha(endValue, false));
    }
    
    public static Tween colorTo(this SpriteRoot self, float duration, UnityEngine.Color endValue)
    {
        self.Hide(false);
        return Go.to(self, duration, new TweenConfig().spriteColor(endValue, false));
    }

	public static Tween sizeTo(this SpriteRoot self, float duration, UnityEngine.Vector2 endValue)
    {
        self.Hide(false);
        return Go.to(self, duration, new TweenConfig().spriteSize(endValue, false));
    }

#if UNITY_METRO && !UNITY_EDITOR
	public static unsafe long GetAlphaBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.alpha(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))))); }

	public static unsafe long FadeAlphaFromToBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.alphaFromTo(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (*(float*)((long)args + 8)), (*(float*)((long)args + 16)), (*(float*)((long)args + 24)))); }

	public static unsafe long FadeAlphaToBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.alphaTo(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (*(float*)((long)args + 8)), (*(float*)((long)args + 16)))); }

	public static unsafe long TweenColorToBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.colorTo(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (*(float*)((long)args + 8)), (UnityEngine.Color)WinRTBridge.GCHandledObjects.GCHandleToObject ((*(long*)((long)args + 16))))); }

	public static unsafe long ContainsVector2Bridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.contains(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (UnityEngine.Vector2)WinRTBridge.GCHandledObjects.GCHandleToObject ((*(long*)((long)args + 8))))); }

	public static unsafe long ContainsVector3Bridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.contains(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (UnityEngine.Vector3)WinRTBridge.GCHandledObjects.GCHandleToObject ((*(long*)((long)args + 8))))); }

	public static unsafe long GetAnimBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.GetAnim(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(*(void**)((long)args + 8))))); }

	public static unsafe long GetAnimLengthBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.GetAnimLength(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(*(void**)((long)args + 8))))); }

	public static unsafe long HasAnimBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.HasAnim(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(*(void**)((long)args + 8))))); }

	public static unsafe long SetAlphaBridge (long instance, long* args) { SMUtils.setAlpha(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (*(float*)((long)args + 8))); return -1; }

	public static unsafe long SetManagerBridge (long instance, long* args) { SMUtils.SetManager(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (SpriteManager)WinRTBridge.GCHandledObjects.GCHandleToObject ((*(long*)((long)args + 8)))); return -1; }

	public static unsafe long SetPoseBridge (long instance, long* args) { SMUtils.SetPose(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(*(void**)((long)args + 8))), (*(int*)((long)args + 16))); return -1; }

	public static unsafe long SetRandomPoseBridge (long instance, long* args) { SMUtils.SetRandomPose(((AutoSpriteBase)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(*(void**)((long)args + 8)))); return -1; }

	public static unsafe long TweenSizeToBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SMUtils.sizeTo(((SpriteRoot)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args))), (*(float*)((long)args + 8)), (UnityEngine.Vector2)WinRTBridge.GCHandledObjects.GCHandleToObject ((*(long*)((long)args + 16))))); }
#endif
}
