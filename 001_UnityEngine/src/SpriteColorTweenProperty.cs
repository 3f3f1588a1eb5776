/*
 * Tweens an AutoSpriteBase colour, finding the sprite the same way the alpha tween does. It takes
 * the start or end from the sprite's current colour before the base class finishes preparation,
 * then lerps with an eased 0-to-1 progress on each tick.
 */
using UnityEngine;

public class SpriteColorTweenProperty : AbstractColorTweenProperty
{
	protected AutoSpriteBase sprite;


	public SpriteColorTweenProperty( Color endValue, bool isRelative = false ) : base( endValue, isRelative )
	{}

	protected internal SpriteColorTweenProperty( System.UIntPtr dummy )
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
			_endValue = sprite.color;
		}
		else
		{
			_startValue = sprite.color;
		}
		
		// Called last so that the base class sees the final start and end values.
		base.prepareForUse();
	}
	
	
	public override void tick( float totalElapsedTime )
	{
		// The ease maps elapsed time to a progress from 0 to 1, which unclampedColorLerp applies
		// to the start colour and the change.
		var easedTime = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		var col = GoTweenUtils.unclampedColorLerp( _startValue, _diffValue, easedTime );
		sprite.SetColor( col );
	}
}
