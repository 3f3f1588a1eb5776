/*
 * Moves an AutoSpriteBase in world x and y. validateTarget finds the sprite, init caches its
 * Transform, prepareForUse reads the start or end from that Transform's position, and tick writes
 * the lerped point back.
 */
using UnityEngine;

public class SpritePositionTweenProperty : AbstractVector2TweenProperty
{
	protected AutoSpriteBase sprite;
	protected Transform tr;
	
	
	public SpritePositionTweenProperty( Vector2 endValue, bool isRelative = false ) : base( endValue, isRelative )
	{}

	protected internal SpritePositionTweenProperty( System.UIntPtr dummy ) : base( dummy )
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

		// prepareForUse and tick both use tr, so init must run after validateTarget has found the
		// sprite and before the tween is prepared.
		tr = sprite.transform;
	}
	
	
	public override void prepareForUse()
	{
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue.Set( tr.position.x, tr.position.y );
		}
		else
		{
			_startValue.Set( tr.position.x, tr.position.y );
		}
		
		base.prepareForUse();
	}
	
	
	public override void tick( float totalElapsedTime )
	{
		var easedTime = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		var pos = GoTweenUtils.unclampedVector2Lerp( _startValue, _diffValue, easedTime );
		// Only x and y are replaced, so the sprite keeps its world z.
		var objPos = tr.position;
		objPos.x = pos.x;
		objPos.y = pos.y;
		tr.position = objPos;
	}
}
