using UnityEngine;


/// <summary>
/// Chainable helpers. Each adds one property to the config and returns the same config.
/// </summary>
public static class TweenConfigExtensions
{
	/// <summary>
	/// The target may be an AutoSpriteBase, its GameObject or its Transform. The same holds for
	/// spriteColor, spriteSize and spritePosition.
	/// </summary>
	public static TweenConfig spriteAlpha( this TweenConfig self, float endValue, bool isRelative = false )
	{
		var prop = new SpriteAlphaTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );

		return self;
	}


	public static TweenConfig spriteColor( this TweenConfig self, Color endValue, bool isRelative = false )
	{
		var prop = new SpriteColorTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}


	public static TweenConfig spriteSize( this TweenConfig self, Vector2 endValue, bool isRelative = false )
	{
		var prop = new SpriteSizeTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}


	/// <summary>
	/// Moves only world x and y; z stays as it is.
	/// </summary>
	public static TweenConfig spritePosition( this TweenConfig self, Vector2 endValue, bool isRelative = false )
	{
		var prop = new SpritePositionTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}


	/// <summary>
	/// The target must be the UISprite itself. GameObject and Transform targets are rejected,
	/// unlike spriteAlpha.
	/// </summary>
	public static TweenConfig uiSpriteAlpha( this TweenConfig self, float endValue, bool isRelative = false )
	{
		var prop = new UISpriteAlphaTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}
	
	
	/// <summary>
	/// Sets only the loop type and adds no property.
	/// </summary>
	public static TweenConfig setLoopType( this TweenConfig self, LoopType type )
	{
		self.loopType = type;
		return self;
	}
		
	/// <summary>
	/// The target must be the AudioSource itself.
	/// </summary>
	public static TweenConfig volume( this TweenConfig self, float endValue, bool isRelative = false )
	{
		var prop = new VolumeTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}


	/// <summary>
	/// In passing an endValue, you are specifying the absolute orthographicSize (in world units) the camera viewport should have.
	/// isRelative will change this to be a relative value from the starting orthographicSize for the camera viewport.
	/// Defaults to false.
	/// </summary>
	public static TweenConfig orthographicSize( this TweenConfig self, float endValue, bool isRelative = false )
	{
		var prop = new OrthographicSizeTweenProperty( endValue, isRelative );
		self.addTweenProperty( prop );
		
		return self;
	}	

}
