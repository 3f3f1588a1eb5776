/*
 * Fades a UISprite's alpha. prepareForUse derives the start and the change from the given value
 * and the current color.a, and tick copies the colour, replaces only its alpha and assigns it
 * back.
 */
using UnityEngine;

/// <summary>
/// UIToolkit counterpart of SpriteAlphaTweenProperty. It writes alpha through UISprite.color.
/// </summary>
public class UISpriteAlphaTweenProperty : AbstractTweenProperty
{
	protected float _originalEndValue;
	protected float _startValue;
	protected float _endValue;
	protected float _diffValue;
	
	protected UISprite sprite;
	protected Color tmpCol;
	
	
	public UISpriteAlphaTweenProperty( float endValue, bool isRelative = false ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	protected internal UISpriteAlphaTweenProperty( System.UIntPtr dummy )
	{}


	public override bool validateTarget( object target )
	{
		// Only a UISprite target is accepted; a GameObject or Transform that holds one fails
		// validation.
		sprite = target as UISprite;
		return sprite != null;
	}
	
	
	public override void prepareForUse()
	{
		if( sprite == null )
			sprite = _ownerTween.target as UISprite;
		tmpCol = new Color();
			
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue = sprite.color.a;
		}
		else
		{
			_startValue = sprite.color.a;
		}
		
		// With isRelative on a to-tween the value is the change, so a relative 0.5 from alpha 0.2
		// eases to 0.7.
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
		tmpCol = sprite.color;
		tmpCol.a = easedTime;
		sprite.color = tmpCol;
	}
}
