// Stand-in for GoKit: the tween property bases, the Transform and material properties, and the ease/lerp helpers.
using System;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected bool _isRelative;
	protected Tween _ownerTween;
	protected Func<float, float, float, float, float> _easeFunction;

	public AbstractTweenProperty( bool isRelative = false )
	{
		_isRelative = isRelative;
	}

	public virtual bool validateTarget( object target )
	{
		return true;
	}

	public virtual void init( Tween owner )
	{
		_ownerTween = owner;
		_easeFunction = GoTweenUtils.easeFunctionForType( owner.easeType );
	}

	/// <summary>
	/// Reads the start values; runs when the owning tween starts.
	/// </summary>
	public abstract void prepareForUse();

	public abstract void tick( float totalElapsedTime );
}


public abstract class AbstractColorTweenProperty : AbstractTweenProperty
{
	protected Color _originalEndValue;
	protected Color _startValue;
	protected Color _endValue;
	protected Color _diffValue;

	public AbstractColorTweenProperty( Color endValue, bool isRelative ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	protected AbstractColorTweenProperty()
	{}

	/// <summary>
	/// Subclasses set _startValue and _endValue first.
	/// </summary>
	public override void prepareForUse()
	{
		if( _isRelative && !_ownerTween.isFrom )
			_diffValue = _endValue;
		else
			_diffValue = _endValue - _startValue;
	}
}


public class AbstractVector2TweenProperty : AbstractTweenProperty
{
	protected Vector2 _originalEndValue;
	protected Vector2 _startValue;
	protected Vector2 _endValue;
	protected Vector2 _diffValue;

	public AbstractVector2TweenProperty( Vector2 endValue, bool isRelative ) : base( isRelative )
	{
		_originalEndValue = endValue;
	}

	public AbstractVector2TweenProperty( UIntPtr dummy )
	{}

	/// <summary>
	/// Subclasses set _startValue and _endValue first.
	/// </summary>
	public override void prepareForUse()
	{
		if( _isRelative && !_ownerTween.isFrom )
			_diffValue = _endValue;
		else
			_diffValue = _endValue - _startValue;
	}

	public override void tick( float totalElapsedTime )
	{}
}


/// <summary>
/// A Transform's world position, or its world euler angles when rotation is true.
/// </summary>
class TransformVector3TweenProperty : AbstractTweenProperty
{
	readonly Vector3 _originalEndValue;
	readonly bool _rotation;
	Vector3 _startValue;
	Vector3 _diffValue;
	Transform _target;

	public TransformVector3TweenProperty( Vector3 endValue, bool isRelative, bool rotation ) : base( isRelative )
	{
		_originalEndValue = endValue;
		_rotation = rotation;
	}

	public override bool validateTarget( object target )
	{
		return target is Transform;
	}

	public override void prepareForUse()
	{
		_target = (Transform)_ownerTween.target;
		var current = _rotation ? _target.eulerAngles : _target.position;
		var endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = endValue;
			endValue = current;
		}
		else
		{
			_startValue = current;
		}
		_diffValue = _isRelative && !_ownerTween.isFrom ? endValue : endValue - _startValue;
	}

	public override void tick( float totalElapsedTime )
	{
		var value = GoTweenUtils.unclampedVector3Lerp( _startValue, _diffValue, _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration ) );
		if( _rotation )
			_target.eulerAngles = value;
		else
			_target.position = value;
	}
}


class MaterialColorTweenProperty : AbstractColorTweenProperty
{
	Material _material;

	public MaterialColorTweenProperty( Color endValue, bool isRelative ) : base( endValue, isRelative )
	{}

	public override bool validateTarget( object target )
	{
		return target is Material || target is GameObject || target is Transform || target is Renderer;
	}

	public override void init( Tween owner )
	{
		var target = owner.target;
		var renderer = target as Renderer ?? ( target as GameObject )?.renderer ?? ( target as Transform )?.renderer;
		_material = target as Material ?? renderer.material;
		base.init( owner );
	}

	public override void prepareForUse()
	{
		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue = _material.color;
		}
		else
		{
			_startValue = _material.color;
		}
		base.prepareForUse();
	}

	public override void tick( float totalElapsedTime )
	{
		var easedTime = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		_material.color = GoTweenUtils.unclampedColorLerp( _startValue, _diffValue, easedTime );
	}
}


public static class GoTweenUtils
{
	/// <summary>
	/// The ease as (elapsed, start, change, duration) giving start + change * eased fraction.
	/// </summary>
	public static Func<float, float, float, float, float> easeFunctionForType( EaseType easeType )
	{
		Func<float, float> ease;
		switch( easeType )
		{
			case EaseType.CubicOut: ease = p => 1 - ( 1 - p ) * ( 1 - p ) * ( 1 - p ); break;
			case EaseType.CircIn: ease = p => 1 - Mathf.Sqrt( 1 - p * p ); break;
			case EaseType.CircOut: ease = p => 1 - ( 1 - Mathf.Sqrt( 1 - ( 1 - p ) * ( 1 - p ) ) ); break;
			// Every ease type not listed above falls back to linear in this stub, whereas GoKit
			// gives each ease type its own curve.
			default: ease = p => p; break;
		}

		// Here t / d is clamped to 0..1, and a duration of zero or less jumps straight to the end
		// value; GoKit's own ease functions divide t by d without clamping. For example, with b =
		// 0, c = 10, d = 2 and t = 3, this stub gives 10.
		return ( t, b, c, d ) => b + c * ease( d > 0 ? Mathf.Clamp01( t / d ) : 1 );
	}

	public static Vector2 unclampedVector2Lerp( Vector2 start, Vector2 diff, float t )
	{
		return start + diff * t;
	}

	public static Vector3 unclampedVector3Lerp( Vector3 start, Vector3 diff, float t )
	{
		return start + diff * t;
	}

	public static Color unclampedColorLerp( Color start, Color diff, float t )
	{
		return new Color( start.r + diff.r * t, start.g + diff.g * t, start.b + diff.b * t, start.a + diff.a * t );
	}
}
