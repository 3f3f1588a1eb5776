// Stand-in for SpriteManager 2: sprites that keep size, colour and draw layer, and frame animations stepped by the engine's frame hook.
using System.Collections.Generic;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public SpriteManager manager;
	public bool managed;
	public int DrawLayer { get; set; }
	public float Scale { get; set; } = 1;

	public virtual void SetColor( Color c )
	{
		color = c;
	}

	public virtual void SetSize( float w, float h )
	{
		width = w;
		height = h;
	}

	public virtual void Hide( bool tf )
	{}
}


public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate( SpriteBase sprite );

	protected AnimCompleteDelegate animCompleteDelegate;

	/// <summary>
	/// The delegate is called each time a non-looping animation plays to its end.
	/// </summary>
	public void SetAnimCompleteDelegate( AnimCompleteDelegate del )
	{
		animCompleteDelegate = del;
	}
}


public class AutoSpriteBase : SpriteBase
{
	static readonly List<AutoSpriteBase> _animating = new List<AutoSpriteBase>();

	public UVAnimation[] animations = new UVAnimation[0];
	protected UVAnimation curAnim;
	protected float timeSinceLastFrame;

	static AutoSpriteBase()
	{
		EngineLoop.Frame += delegate
		{
			foreach( var sprite in _animating.ToArray() )
			{
				// A destroyed sprite leaves the pump.
				if( sprite == null )
					_animating.Remove( sprite );
				else
					sprite.StepAnim( Time.deltaTime );
			}
		};
	}

	public UVAnimation GetCurAnim()
	{
		return curAnim;
	}

	public void PlayAnim( string name )
	{
		PlayAnim( name, 0 );
	}

	/// <summary>
	/// Starts the named animation at the given frame; an unknown name leaves the sprite as it is.
	/// </summary>
	public void PlayAnim( string name, int frame )
	{
		foreach( var anim in animations )
		{
			if( anim.name != name )
				continue;
			curAnim = anim;
			anim.SetCurrentFrame( frame );
			timeSinceLastFrame = 0;
			UnpauseAnim();
			return;
		}
		Debug.LogWarning( "Could not find animation \"" + name + "\"" );
	}

	/// <summary>
	/// Plays the animation only if it is not already the one playing.
	/// </summary>
	public void DoAnim( string name )
	{
		if( curAnim == null || curAnim.name != name || !_animating.Contains( this ) )
			PlayAnim( name );
	}

	public void PauseAnim()
	{
		_animating.Remove( this );
	}

	public void UnpauseAnim()
	{
		if( curAnim != null && !_animating.Contains( this ) )
			_animating.Add( this );
	}

	/// <summary>
	/// Moves one frame per 1/framerate seconds. When the animation has no frame left it stops and the
	/// completion delegate is called.
	/// </summary>
	protected void StepAnim( float deltaTime )
	{
		timeSinceLastFrame += deltaTime;
		float frameTime = 1f / curAnim.framerate;
		while( timeSinceLastFrame >= frameTime )
		{
			timeSinceLastFrame -= frameTime;
			if( !curAnim.GetNextFrame() )
			{
				PauseAnim();
				if( animCompleteDelegate != null )
					animCompleteDelegate( this );
				return;
			}
		}
	}
}


public class PackedSprite : AutoSpriteBase
{}


public class UVAnimation
{
	public string name;
	public float framerate = 15f;
	/// <summary>
	/// Times the animation repeats after its first pass; -1 repeats forever.
	/// </summary>
	public int loopCycles;
	/// <summary>
	/// Each frame's UV rectangle in the sprite's texture.
	/// </summary>
	public Rect[] frames = new Rect[0];

	protected int curFrame;
	protected int numLoops;

	public int GetFrameCount()
	{
		return frames.Length;
	}

	public void SetCurrentFrame( int frame )
	{
		curFrame = Mathf.Clamp( frame, 0, Mathf.Max( frames.Length - 1, 0 ) );
		numLoops = 0;
	}

	/// <summary>
	/// Advances to the next frame, wrapping while loop cycles remain; false when the animation has ended.
	/// </summary>
	public bool GetNextFrame()
	{
		if( curFrame + 1 < frames.Length )
		{
			curFrame++;
			return true;
		}
		if( loopCycles != -1 && numLoops >= loopCycles )
			return false;
		numLoops++;
		curFrame = 0;
		return true;
	}
}


public class SpriteManager : MonoBehaviour
{
	public void AddSprite( SpriteRoot sprite )
	{
		sprite.manager = this;
		sprite.managed = true;
	}

	public void RemoveSprite( SpriteRoot sprite )
	{
		sprite.manager = null;
		sprite.managed = false;
	}
}
