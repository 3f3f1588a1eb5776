/*
 * Fades the alpha of an AutoSpriteBase sprite. The target may be the sprite itself, or a
 * GameObject or Transform that carries one. prepareForUse turns the given alpha into a start and a
 * change, and tick eases between them over the tween duration while leaving the other colour
 * channels as they are.
 */
using UnityEngine;

public class SpriteAlphaTweenProperty : AbstractTweenProperty
{
	protected float _originalEndValue;
	protected float _startValue;
	protected float _endValue;
	protected float _diffValue;
	
	protected AutoSpriteBase sprite;
	protected Color tmpCol;
	
	
	public SpriteAlphaTweenProperty( float endValue, bool isRelative = false ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	protected internal SpriteAlphaTweenProperty( System.UIntPtr dummy )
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
	
	
	public override void prepareForUse()
	{
		if( sprite == null )
			sprite = _ownerTween.target as AutoSpriteBase;
		tmpCol = new Color();
			
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue = sprite.alpha();
		}
		else
		{
			_startValue = sprite.alpha();
		}
		
		// Relative mode applies only to to-tweens, where the given value is itself the change, so
		// a relative 0.5 from alpha 0.3 ends at 0.8; from-tweens always use end minus start.
		if( _isRelative && !_ownerTween.isFrom )
		{
			_diffValue = _endValue;
		}
		else
		{
			_diffValue = _endValue - _startValue;
		}
	}
	
	
	public override void tick( float totalElapsedTime )
	{
		var easedTime = _easeFunction( totalElapsedTime, _startValue, _diffValue, _ownerTween.duration );
		// The colour is read again on each tick, so RGB changes made elsewhere during the fade are
		// kept.
		tmpCol = sprite.color;
		tmpCol.a = easedTime;
		sprite.SetColor( tmpCol );
	}
}
