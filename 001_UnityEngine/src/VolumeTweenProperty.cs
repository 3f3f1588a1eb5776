/*
 * Tweens an AudioSource's volume, with the AudioSource itself as the target. The given value is an
 * absolute end, the start for a from-tween, or the change when relative.
 */
using UnityEngine;

public class VolumeTweenProperty : AbstractTweenProperty
{
	protected float _originalEndValue;
	protected float _startValue;
	protected float _endValue;
	protected float _diffValue;
	
	protected AudioSource audio;
	protected Color tmpCol;
	
		
	public VolumeTweenProperty( float endValue, bool isRelative = false ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	protected internal VolumeTweenProperty( System.UIntPtr dummy )
	{}


	public override bool validateTarget( object target )
	{
		audio = target as AudioSource;
		return audio != null;
	}
	
	
	public override void prepareForUse()
	{
		if( audio == null )
			audio = _ownerTween.target as AudioSource;
			
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			// A from-tween with value 0 on a source at volume 1 rises from 0 to 1, because the
			// current volume becomes the end.
			_startValue = _endValue;
			_endValue = audio.volume;
		}
		else
		{
			_startValue = audio.volume;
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
		audio.volume = easedTime;
	}
}
