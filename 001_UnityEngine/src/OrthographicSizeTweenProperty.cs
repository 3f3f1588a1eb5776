/*
 * Tweens a Camera's orthographicSize as a single float. validateTarget finds the Camera on the
 * target Transform, prepareForUse fixes the start value and the change, and tick writes the eased
 * value every frame.
 */
using UnityEngine;

public class OrthographicSizeTweenProperty : AbstractTweenProperty
{
	protected float _originalEndValue;
	protected float _startValue;
	protected float _endValue;
	protected float _diffValue;
	
	protected Camera cam;
	
	public OrthographicSizeTweenProperty( float endValue, bool isRelative = false ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	protected internal OrthographicSizeTweenProperty( System.UIntPtr dummy )
	{}


	public override bool validateTarget( object target )
	{
		cam = (target as Transform).GetComponent<Camera>();
		
		return cam != null;
	}
	
	
	public override void prepareForUse()
	{
		if( cam == null )
			cam = (_ownerTween.target as Transform).GetComponent<Camera>();
			
		_endValue = _originalEndValue;
		// For a from-tween the given value becomes the start and the camera's current size becomes
		// the end, so a from-tween to 10 on a size-5 camera runs from 10 down to 5.
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue = cam.orthographicSize;
		}
		else
		{
			_startValue = cam.orthographicSize;
		}
		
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
		cam.orthographicSize = easedTime;
	}
}
