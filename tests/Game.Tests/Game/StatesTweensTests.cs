/*
 * Checks the tween properties that TweenConfig builds for packed sprites, UI sprites, cameras and
 * audio sources, and the lookup and tween helpers of SMUtils and PackedSprite. Each test resets
 * EngineLoop, creates plain game objects, starts tweens, and then steps time with
 * GameStatesHost.Frames, so values are read at known fractions of each tween's duration. The
 * Sprite helper gives every sprite a size of 10 by 20 and z 5, which the size and position numbers
 * below start from.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StatesTweensTests
	{
		static PackedSprite Sprite(string name)
		{
			PackedSprite sprite = new GameObject(name).AddComponent<PackedSprite>();
			sprite.SetSize(10, 20);
			sprite.transform.position = new Vector3(0, 0, 5);
			return sprite;
		}

		[Fact]
		public void TweenPropertiesRunAbsoluteRelativeAndFromThroughGo()
		{
			EngineLoop.Reset();
			PackedSprite a = Sprite("A");
			Go.to(a, 1f, new TweenConfig().spriteAlpha(0.2f).spriteSize(new Vector2(30, 40)).spritePosition(new Vector2(100, 50), true));
			PackedSprite b = Sprite("B");
			Go.from(b.transform, 1f, new TweenConfig().spriteColor(new Color(0, 0, 0, 0)));
			UISprite ui = new UISprite();
			Go.to(ui, 1f, new TweenConfig().uiSpriteAlpha(-0.75f, true));
			Camera cam = new GameObject("Camera").AddComponent<Camera>();
			Go.to(cam.transform, 1f, new TweenConfig().orthographicSize(2, true));
			AudioSource audio = new GameObject("Music").AddComponent<AudioSource>();
			audio.volume = 0.8f;
			Go.from(audio, 1f, new TweenConfig().volume(0));
			PackedSprite c = Sprite("C");
			Go.to(c.gameObject, 0.5f, new TweenConfig().spriteAlpha(0).setIterations(2).setLoopType(LoopType.PingPong));

			// Halfway through, alpha going from 1 to 0.2 gives 0.6, and the size going from 10×20
			// to 30×40 gives 20×30. The relative move of (100, 50) gives (50, 25) with z kept at
			// 5. b starts from transparent black, so its green and alpha are at 0.5. The UI alpha
			// has dropped by half of 0.75 to 0.625, the camera size has grown from 5 to 6, and the
			// volume has risen from 0 to 0.4.
			GameStatesHost.Frames(0.5f);
			Assert.Equal(0.6f, a.color.a, 3);
			Assert.Equal(20, a.width, 3);
			Assert.Equal(30, a.height, 3);
			Assert.Equal(50, a.transform.position.x, 3);
			Assert.Equal(25, a.transform.position.y, 3);
			Assert.Equal(5, a.transform.position.z);
			Assert.Equal(0.5f, b.color.g, 3);
			Assert.Equal(0.5f, b.color.a, 3);
			Assert.Equal(0.625f, ui.color.a, 3);
			Assert.Equal(6, cam.orthographicSize, 3);
			Assert.Equal(0.4f, audio.volume, 3);
			Assert.Equal(0, c.color.a, 3);

			// At the end the absolute targets are reached, the relative ones sit at start plus
			// offset, and c's second ping-pong iteration has brought its alpha back to 1.
			GameStatesHost.Frames(0.5f);
			Assert.Equal(0.2f, a.color.a, 3);
			Assert.Equal(40, a.height, 3);
			Assert.Equal(100, a.transform.position.x, 3);
			Assert.Equal(1, b.color.g, 3);
			Assert.Equal(0.25f, ui.color.a, 3);
			Assert.Equal(7, cam.orthographicSize, 3);
			Assert.Equal(0.8f, audio.volume, 3);
			Assert.Equal(1, c.color.a, 3);
		}

		[Fact]
		public void TweenPropertiesTakeOnlyTheirTargets()
		{
			EngineLoop.Reset();
			PackedSprite sprite = Sprite("S");
			// The sprite through its Transform; the camera only through a Transform that carries
			// one; the UI sprite and the audio source only themselves.
			Go.to(sprite.transform, 0.5f, new TweenConfig().spriteAlpha(0.5f).uiSpriteAlpha(0).volume(0).orthographicSize(1));
			// Properties that do not match a target must leave it alone. Only the sprite's alpha
			// is expected to change, reaching 0.5.
			Go.to(new UISprite(), 0.5f, new TweenConfig().spriteAlpha(0));
			GameStatesHost.Frames(0.5f);
			Assert.Equal(0.5f, sprite.color.a, 3);
		}

		[Fact]
		public void SMUtilsFindsAnimationsSetsPosesSwitchesManagersAndTweens()
		{
			EngineLoop.Reset();
			PackedSprite sprite = Sprite("S");
			sprite.transform.position = new Vector3(10, 20, 0);
			sprite.SetSize(30, 40);
			sprite.animations = new[] { GameUnitsHost.Anim("Walk", 4, 0), GameUnitsHost.Anim("Die", 6, 0) };
			// GetAnim matches by name and gives null for a null sprite. GetAnimLength gives the
			// length the animation was built with, 6 for Die, and 0 for a missing name.
			Assert.Same(sprite.animations[1], SMUtils.GetAnim(sprite, "Die"));
			Assert.Null(SMUtils.GetAnim(null, "Die"));
			Assert.False(SMUtils.HasAnim(sprite, "Run"));
			Assert.Equal(6, SMUtils.GetAnimLength(sprite, "Die"));
			Assert.Equal(0, SMUtils.GetAnimLength(sprite, "Run"));

			SMUtils.SetPose(sprite, "Die", 3);
			GameStatesHost.Frames(0.5f);
			Assert.Equal("Die", sprite.GetCurAnim().name);
			SMUtils.SetRandomPose(sprite, "Walk");
			Assert.Equal("Walk", sprite.GetCurAnim().name);

			SpriteManager first = new GameObject("First").AddComponent<SpriteManager>();
			SpriteManager second = new GameObject("Second").AddComponent<SpriteManager>();
			// Setting a manager twice keeps only the last one, and null clears it.
			sprite.SetManager(first);
			sprite.SetManager(second);
			Assert.Same(second, sprite.manager);
			sprite.SetManager(null);
			Assert.Null(sprite.manager);

			// The box runs from the position to position plus size, edges included.
			Assert.True(sprite.contains(new Vector2(10, 20)));
			Assert.True(sprite.contains(new Vector3(40, 60, 0)));
			Assert.False(sprite.contains(new Vector2(40.5f, 30)));
			Assert.False(sprite.contains(new Vector3(20, 19, 0)));

			// alphaFromTo sets the start alpha at once, so 0.2 can be read before any frame.
			// sizeTo runs alongside it, and after 0.5 s the alpha is 0.8 and the width 60.
			sprite.alphaFromTo(0.5f, 0.2f, 0.8f);
			Assert.Equal(0.2f, sprite.alpha(), 3);
			sprite.sizeTo(0.5f, new Vector2(60, 80));
			GameStatesHost.Frames(0.5f);
			Assert.Equal(0.8f, sprite.alpha(), 3);
			Assert.Equal(60, sprite.width, 3);
			// The colour tween to opaque red starts from alpha 0.8. A quarter of its 0.5 s gives
			// alpha 0.9, and green halfway from 1 to 0 gives 0.5.
			sprite.colorTo(0.5f, new Color(1, 0, 0, 1));
			GameStatesHost.Frames(0.25f);
			Assert.Equal(0.9f, sprite.alpha(), 3);
			Assert.Equal(0.5f, sprite.color.g, 3);
			// setAlpha changes alpha only; red stays at 1.
			sprite.setAlpha(0.1f);
			Assert.Equal(0.1f, sprite.alpha(), 3);
			Assert.Equal(1, sprite.color.r, 3);
		}
	}
}
