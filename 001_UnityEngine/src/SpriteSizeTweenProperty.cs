/*
 * Resizes an AutoSpriteBase through SetSize. The current width and height serve as the start, or
 * as the end for a from-tween, and both are interpolated together as one Vector2 with an eased
 * 0-to-1 progress.
 */
using UnityEngine;

public class SpriteSizeTweenProperty : AbstractVector2TweenProperty
{
	protected AutoSpriteBase sprite;
	
	
	public SpriteSizeTweenProperty( Vector2 endValue, bool isRelative = false ) : base( endValue, isRelative )
	{}

	protected internal SpriteSizeTweenProperty( System.UIntPtr dummy ) : base( dummy )
	{}


	public override bool validateTarget( object target )
	{
		sprite = target as AutoSpriteBase;
		
		if( sprite == null )
		{
			var go = target as GameObject;
			if( go != null )
				sprite = go.GetComponent<AutoSpriteBase>();

			if( sprite == null )
			{
				var tr = target as Transform;
				if( tr != null )
					sprite = tr.GetComponent<AutoSpriteBase>();
			}
		}
		
		return sprite != null;
	}
	
	
	public override void init( Tween owner )
	{
		base.init( owner );
	}
	
	
	public override void prepareForUse()
	{
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			// For a from-tween the given size becomes the start, so the tween runs from that size
			// back to the sprite's current width and height.
			_endValue.Set( sprite.width, sprite.height );
		}
		else
		{
			_startValue.Set( sprite.width, sprite.height );
		}
		
		base.prepareForUse();
	}
	
	
	public override void tick( float totalElapsedTime )
	{
		var easedTime = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		var size = GoTweenUtils.unclampedVector2Lerp( _startValue, _diffValue, easedTime );
		sprite.SetSize( size.x, size.y );
	}
}
