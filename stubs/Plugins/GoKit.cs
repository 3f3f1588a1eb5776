// Stand-in for GoKit: tweens stepped by the engine's frame hook, with easing, loops, from/relative tweens and chains.
using System;
using System.Collections.Generic;
using UnityEngine;

// Numbered as in GoKit: after Linear, each family's In, Out and InOut follow one another.
public enum EaseType { Linear, CubicOut = 8, CircIn = 19, CircOut = 20 }

public enum LoopType { None, RestartFromBeginning, PingPong }

public enum MaterialColorType { Color }


public static class Go
{
	/// <summary>
	/// When true, a tween whose target is a destroyed engine object is destroyed instead of ticked.
	/// </summary>
	public static bool validateTargetObjectsEachTick = true;

	static readonly List<AbstractTween> _tweens = new List<AbstractTween>();

	static Go()
	{
		EngineLoop.Frame += update;
	}

	static void update()
	{
		foreach( var tween in _tweens.ToArray() )
		{
			var target = ( tween as Tween )?.target as UnityEngine.Object;
			if( validateTargetObjectsEachTick && !ReferenceEquals( target, null ) && target == null )
				tween.destroy();
			else if( tween.update( Time.deltaTime ) )
				_tweens.Remove( tween );
		}
	}

	public static Tween to( object target, float duration, TweenConfig config )
	{
		var tween = new Tween( target, duration, config );
		addTween( tween );
		return tween;
	}

	/// <summary>
	/// The config's values become the start and the target's current values the end.
	/// </summary>
	public static Tween from( object target, float duration, TweenConfig config )
	{
		config.isFrom = true;
		return to( target, duration, config );
	}

	public static void addTween( AbstractTween tween )
	{
		if( !_tweens.Contains( tween ) )
			_tweens.Add( tween );
	}

	public static void removeTween( AbstractTween tween )
	{
		_tweens.Remove( tween );
	}

	public static void killAllTweensWithTarget( object target )
	{
		foreach( var tween in _tweens.ToArray() )
			if( tween is Tween t && t.target != null && t.target == target )
				tween.destroy();
	}
}


public abstract class AbstractTween
{
	public float duration;
	public int iterations = 1;
	public LoopType loopType;
	protected Action<AbstractTween> _onComplete;
	protected bool _isComplete;
	protected bool _isDestroyed;
	protected int _completedIterations;

	public void setOnCompleteHandler( Action<AbstractTween> onComplete )
	{
		_onComplete = onComplete;
	}

	/// <summary>
	/// -1 iterations repeat forever. With PingPong each direction counts as one iteration.
	/// </summary>
	public void setIterations( int iterations, LoopType loopType )
	{
		this.iterations = iterations;
		this.loopType = loopType;
	}

	public void play()
	{
		Go.addTween( this );
	}

	public virtual void destroy()
	{
		_isDestroyed = true;
		Go.removeTween( this );
	}

	/// <summary>
	/// Counts one finished iteration; true once the last one is done, after the completion handler ran.
	/// </summary>
	protected bool finishIteration()
	{
		_completedIterations++;
		if( iterations < 0 || _completedIterations < iterations )
			return false;

		_isComplete = true;
		if( _onComplete != null )
			_onComplete( this );
		return true;
	}

	internal virtual void reset()
	{
		_isComplete = false;
		_completedIterations = 0;
	}

	/// <summary>
	/// Advances the tween by deltaTime seconds; true once it has finished or was destroyed.
	/// </summary>
	internal abstract bool update( float deltaTime );
}


public class Tween : AbstractTween
{
	public object target { get; private set; }
	public bool isFrom;
	public EaseType easeType;

	readonly List<AbstractTweenProperty> _properties = new List<AbstractTweenProperty>();
	float _elapsed;
	bool _started;
	bool _isReversed;

	/// <summary>
	/// Properties that reject the target are left out. onComplete, when given, replaces the config's handler.
	/// </summary>
	public Tween( object target, float duration, TweenConfig config, Action<AbstractTween> onComplete = null )
	{
		this.target = target;
		this.duration = duration;
		iterations = config.iterations;
		loopType = config.loopType;
		easeType = config.easeType;
		isFrom = config.isFrom;
		_onComplete = onComplete ?? config.onCompleteHandler;

		foreach( var prop in config.tweenProperties )
		{
			if( prop.validateTarget( target ) )
			{
				prop.init( this );
				_properties.Add( prop );
			}
			else
			{
				Debug.LogWarning( prop.GetType().Name + " is not valid for target " + target );
			}
		}
		reset();
	}

	internal override void reset()
	{
		base.reset();
		_elapsed = 0;
		_started = false;
		_isReversed = false;
	}

	internal override bool update( float deltaTime )
	{
		if( _isDestroyed || _isComplete )
			return true;

		// Start values are read when the tween begins to run.
		if( !_started )
		{
			_started = true;
			foreach( var prop in _properties )
				prop.prepareForUse();
		}

		_elapsed += deltaTime;
		while( _elapsed >= duration )
		{
			tick( _isReversed ? 0 : duration );
			if( finishIteration() )
				return true;

			if( loopType == LoopType.PingPong )
				_isReversed = !_isReversed;
			if( duration <= 0 )
				return false;
			_elapsed -= duration;
		}

		tick( _isReversed ? duration - _elapsed : _elapsed );
		return false;
	}

	void tick( float time )
	{
		foreach( var prop in _properties )
			prop.tick( time );
	}
}


/// <summary>
/// Plays its tweens and delays one after another. Appended tweens are taken out of Go and run only through the chain.
/// </summary>
public class TweenChain : AbstractTween
{
	readonly List<AbstractTween> _items = new List<AbstractTween>();
	int _current;

	public TweenChain append( AbstractTween tween )
	{
		Go.removeTween( tween );
		_items.Add( tween );
		return this;
	}

	public TweenChain appendDelay( float delay )
	{
		return append( new Tween( null, delay, new TweenConfig() ) );
	}

	public override void destroy()
	{
		base.destroy();
		foreach( var item in _items )
			item.destroy();
	}

	internal override void reset()
	{
		base.reset();
		restart();
	}

	void restart()
	{
		_current = 0;
		foreach( var item in _items )
			item.reset();
	}

	internal override bool update( float deltaTime )
	{
		if( _isDestroyed || _isComplete )
			return true;

		for( ; _current < _items.Count; _current++, deltaTime = 0 )
			if( !_items[_current].update( deltaTime ) )
				return false;

		if( finishIteration() )
			return true;
		restart();
		return false;
	}
}


public class TweenConfig
{
	public readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	public int iterations = 1;
	public LoopType loopType;
	public EaseType easeType = EaseType.Linear;
	public bool isFrom;
	public Action<AbstractTween> onCompleteHandler;

	public TweenConfig addTweenProperty( AbstractTweenProperty tweenProp )
	{
		tweenProperties.Add( tweenProp );
		return this;
	}

	/// <summary>
	/// Tweens a Transform's world position.
	/// </summary>
	public TweenConfig position( Vector3 endValue, bool isRelative = false )
	{
		return addTweenProperty( new TransformVector3TweenProperty( endValue, isRelative, false ) );
	}

	/// <summary>
	/// Tweens a Transform's world euler angles.
	/// </summary>
	public TweenConfig rotation( Vector3 endValue, bool isRelative = false )
	{
		return addTweenProperty( new TransformVector3TweenProperty( endValue, isRelative, true ) );
	}

	/// <summary>
	/// The target may be a Material, or a GameObject, Transform or Renderer whose renderer's material is tweened.
	/// </summary>
	public TweenConfig materialColor( Color endValue, MaterialColorType colorType = MaterialColorType.Color, bool isRelative = false )
	{
		return addTweenProperty( new MaterialColorTweenProperty( endValue, isRelative ) );
	}

	public TweenConfig setIterations( int iterations )
	{
		this.iterations = iterations;
		return this;
	}

	public TweenConfig setEaseType( EaseType easeType )
	{
		this.easeType = easeType;
		return this;
	}

	public TweenConfig onComplete( Action<AbstractTween> onComplete )
	{
		onCompleteHandler = onComplete;
		return this;
	}
}


public static class GoKitTweenExtensions
{
	public static Tween positionTo( this Transform self, float duration, Vector3 endValue, bool isRelative = false )
	{
		return Go.to( self, duration, new TweenConfig().position( endValue, isRelative ) );
	}

	public static Tween colorTo( this Material self, float duration, Color endValue, MaterialColorType colorType = MaterialColorType.Color )
	{
		return Go.to( self, duration, new TweenConfig().materialColor( endValue, colorType ) );
	}
}
