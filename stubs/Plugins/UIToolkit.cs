// Stand-in for UIToolkit: UI objects that keep position, size, colour, alpha, visibility and parents, eased animations stepped by the engine's frame hook, buttons and text.
// Positions are in screen units with the origin at the top left and y growing downwards as negative values; a child's position is relative to its parentUIObject.
// The sprite atlas is TexturePacker JSON, read from the TextAsset named texturePackerConfigName in Resources or given to loadTexturePackerJSON.
// UITouchableSprite.simulateTap stands in for a finger tapping the sprite.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UITextAlignMode { Left, Center, Right }
public enum UITextVerticalAlignMode { Top, Middle, Bottom }


public struct UIUVRect
{
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;

	public UIUVRect( int x, int y, int width, int height, Vector2 textureSize )
	{
		lowerLeftUV = new Vector2( x / textureSize.x, 1 - ( y + height ) / textureSize.y );
		uvDimensions = new Vector2( width / textureSize.x, height / textureSize.y );
	}

	public override string ToString()
	{
		return "x: " + lowerLeftUV.x + ", y: " + lowerLeftUV.y + ", w: " + uvDimensions.x + ", h: " + uvDimensions.y;
	}
}


public struct UITextureInfo
{
	public UIUVRect uvRect;
	public Rect frame;
}


public static class UI
{
	/// <summary>
	/// The first UIToolkit that woke.
	/// </summary>
	public static UIToolkit firstToolkit;
}


public class UIToolkit : MonoBehaviour
{
	public string texturePackerConfigName;

	Dictionary<string, UITextureInfo> _textureDetails;

	protected void Awake()
	{
		if( UI.firstToolkit == null )
			UI.firstToolkit = this;
	}

	public void loadTexturePackerJSON( string json )
	{
		using( var doc = JsonDocument.Parse( json ) )
		{
			var root = doc.RootElement;
			var size = root.GetProperty( "meta" ).GetProperty( "size" );
			var textureSize = new Vector2( size.GetProperty( "w" ).GetSingle(), size.GetProperty( "h" ).GetSingle() );

			_textureDetails = new Dictionary<string, UITextureInfo>();
			foreach( var entry in root.GetProperty( "frames" ).EnumerateObject() )
			{
				var frame = entry.Value.GetProperty( "frame" );
				int x = frame.GetProperty( "x" ).GetInt32(), y = frame.GetProperty( "y" ).GetInt32(), w = frame.GetProperty( "w" ).GetInt32(), h = frame.GetProperty( "h" ).GetInt32();
				_textureDetails[entry.Name] = new UITextureInfo { frame = new Rect( x, y, w, h ), uvRect = new UIUVRect( x, y, w, h, textureSize ) };
			}
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for a file the atlas does not hold.
	/// </summary>
	public UITextureInfo textureInfoForFilename( string filename )
	{
		if( _textureDetails == null )
			loadTexturePackerJSON( ( (TextAsset)Resources.Load( texturePackerConfigName ) ).text );
		return _textureDetails[filename];
	}

	public void addSprite( UISprite sprite )
	{
		sprite.manager = this;
	}

	/// <summary>
	/// The sprite leaves this toolkit: its manager becomes null.
	/// </summary>
	public void removeElement( UISprite sprite )
	{
		if( sprite.manager == this )
			sprite.manager = null;
	}
}


public class UIObject
{
	public UIObject parentUIObject;
	public Vector3 position;
	public Vector3 localScale = Vector3.one;
	public object userData;
	public Color color = Color.white;
	public bool hidden;
	public float width { get; protected set; }
	public float height { get; protected set; }

	public void setSize( float width, float height )
	{
		this.width = width;
		this.height = height;
	}

	public UIObject()
	{}

	protected UIObject( UIntPtr dummy )
	{}

	public float zIndex
	{
		get { return position.z; }
		set { position.z = value; }
	}

	public void setAlpha( float alpha )
	{
		var col = color;
		col.a = alpha;
		color = col;
	}

	public UIObjectAnimation alphaTo( float duration, float target, Func<float, float> ease )
	{
		float start = color.a;
		return new UIObjectAnimation( duration, ease, p => setAlpha( start + ( target - start ) * p ) );
	}

	public UIObjectAnimation positionTo( float duration, Vector3 target, Func<float, float> ease )
	{
		var start = position;
		return new UIObjectAnimation( duration, ease, p => position = start + ( target - start ) * p );
	}

	// Layout inside the parent (or the screen): the arguments are fractions of the parent's size.
	float parentWidth { get { return parentUIObject != null ? parentUIObject.width : Screen.width; } }
	float parentHeight { get { return parentUIObject != null ? parentUIObject.height : Screen.height; } }

	void place( float x, float y )
	{
		position = new Vector3( x, -y, position.z );
	}

	public void positionCenter()
	{
		positionFromCenter( 0, 0 );
	}

	public void positionFromCenter( float percentFromTop, float percentFromLeft )
	{
		place( ( parentWidth - width ) / 2 + percentFromLeft * parentWidth, ( parentHeight - height ) / 2 + percentFromTop * parentHeight );
	}

	public void positionFromTopLeft( float percentFromTop, float percentFromLeft )
	{
		place( percentFromLeft * parentWidth, percentFromTop * parentHeight );
	}

	public void positionFromTopRight( float percentFromTop, float percentFromRight )
	{
		place( ( 1 - percentFromRight ) * parentWidth - width, percentFromTop * parentHeight );
	}

	public void positionFromBottomLeft( float percentFromBottom, float percentFromLeft )
	{
		place( percentFromLeft * parentWidth, ( 1 - percentFromBottom ) * parentHeight - height );
	}

	public void positionFromBottomRight( float percentFromBottom, float percentFromRight )
	{
		place( ( 1 - percentFromRight ) * parentWidth - width, ( 1 - percentFromBottom ) * parentHeight - height );
	}

	public void positionFromBottom( float percentFromBottom )
	{
		place( ( parentWidth - width ) / 2, ( 1 - percentFromBottom ) * parentHeight - height );
	}
}


public class UISprite : UIObject
{
	public UIToolkit manager;
	public UIUVRect uvFrame;

	public UISprite()
	{}

	public UISprite( Rect frame, int depth, UIUVRect uvFrame )
	{
		position = new Vector3( frame.x, -frame.y, depth );
		width = frame.width;
		height = frame.height;
		this.uvFrame = uvFrame;
	}

	protected UISprite( UIntPtr dummy ) : base( dummy )
	{}

	/// <summary>
	/// Needs the sprite to be added to a toolkit first.
	/// </summary>
	public void setSpriteImage( string filename )
	{
		uvFrame = manager.textureInfoForFilename( filename ).uvRect;
	}

	public void centerize()
	{}

	public void destroy()
	{
		if( manager != null )
			manager.removeElement( this );
	}
}


public class UITouchableSprite : UISprite
{
	public UITouchableSprite( Rect frame, int depth, UIUVRect uvFrame ) : base( frame, depth, uvFrame )
	{}

	protected UITouchableSprite( UIntPtr dummy ) : base( dummy )
	{}

	public virtual void onTouchBegan( Touch touch, Vector2 touchPos )
	{}

	/// <summary>
	/// Touch can end anywhere, so wasInside tells whether it ended within the sprite.
	/// </summary>
	public virtual void onTouchEnded( Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame )
	{}

	/// <summary>
	/// A finger (id 0) goes down on the sprite's centre and lifts there, reported as the toolkit's touch handling would.
	/// </summary>
	public void simulateTap()
	{
		var pos = new Vector2( position.x + width / 2, -position.y + height / 2 );
		var touch = new Touch { fingerId = 0, position = pos, tapCount = 1, phase = TouchPhase.Began };
		onTouchBegan( touch, pos );
		touch.phase = TouchPhase.Ended;
		onTouchEnded( touch, pos, true );
	}
}


public class UIButton : UITouchableSprite
{
	public event Action<UIButton> onTouchUpInside;

	public static UIButton create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth = 1 )
	{
		var textureInfo = manager.textureInfoForFilename( filename );
		var frame = new Rect( xPos, yPos, textureInfo.frame.width, textureInfo.frame.height );
		return new UIButton( manager, frame, depth, textureInfo.uvRect, manager.textureInfoForFilename( highlightedFilename ).uvRect );
	}

	public UIButton( UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe ) : base( frame, depth, uvFrame )
	{
		manager.addSprite( this );
	}

	protected UIButton( UIntPtr dummy ) : base( dummy )
	{}

	/// <summary>
	/// A hidden button ignores the touch.
	/// </summary>
	public override void onTouchEnded( Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame )
	{
		base.onTouchEnded( touch, touchPos, touchWasInsideTouchFrame );
		if( touchWasInsideTouchFrame && !hidden && onTouchUpInside != null )
			onTouchUpInside( this );
	}
}


/// <summary>
/// A button whose highlighted image, a child sprite, fades in while touched and out again on release.
/// </summary>
public class UIFadingButton : UIButton
{
	public UISprite highlightedSprite;
	public float fadeTime;

	public static UIFadingButton create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth, float fadeTime )
	{
		var textureInfo = manager.textureInfoForFilename( filename );
		var frame = new Rect( xPos, yPos, textureInfo.frame.width, textureInfo.frame.height );
		return new UIFadingButton( manager, frame, depth, textureInfo.uvRect, manager.textureInfoForFilename( highlightedFilename ).uvRect, fadeTime );
	}

	public UIFadingButton( UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe, float fadeTime ) : base( manager, frame, depth, uvFrame, highlightedUVframe )
	{
		this.fadeTime = fadeTime;
		highlightedSprite = new UISprite( new Rect( 0, 0, frame.width, frame.height ), depth - 1, highlightedUVframe );
		manager.addSprite( highlightedSprite );
		highlightedSprite.parentUIObject = this;
		highlightedSprite.setAlpha( 0 );
	}

	protected UIFadingButton( UIntPtr dummy ) : base( dummy )
	{}

	public void setSizes( float width, float height )
	{
		setSize( width, height );
		highlightedSprite.setSize( width, height );
	}

	public override void onTouchBegan( Touch touch, Vector2 touchPos )
	{
		base.onTouchBegan( touch, touchPos );
		highlightedSprite.alphaTo( fadeTime, 1, Easing.Linear.easeIn );
	}

	public override void onTouchEnded( Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame )
	{
		base.onTouchEnded( touch, touchPos, touchWasInsideTouchFrame );
		highlightedSprite.alphaTo( fadeTime, 0, Easing.Linear.easeOut );
	}
}


/// <summary>
/// A font's text maker; nothing is drawn, so the font and alignments are not kept.
/// </summary>
public class UIText
{
	public UIText( UIToolkit manager, string fontName, string textureFilename )
	{}

	/// <summary>
	/// xPos and yPos are measured from the screen's top left; depth becomes the zIndex.
	/// </summary>
	public UITextInstance addTextInstance( string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode )
	{
		var instance = new UITextInstance();
		instance.text = text;
		instance.position = new Vector3( xPos, -yPos, depth );
		instance.localScale = new Vector3( scale, scale, 1 );
		instance.color = color;
		return instance;
	}
}


public class UITextInstance : UIObject
{
	public string text;

	public void clear()
	{
		text = null;
	}
}


public abstract class UIAbstractContainer : UIObject
{
	public enum UIContainerAlignMode { Left, Center, Right }

	public UIContainerAlignMode alignMode;
	protected int _spacing;
	protected readonly List<UISprite> _children = new List<UISprite>();

	public List<UISprite> Children
	{
		get { return _children; }
	}

	public void addChild( params UISprite[] children )
	{
		foreach( var child in children )
		{
			child.parentUIObject = this;
			_children.Add( child );
		}
		layoutChildren();
	}

	protected abstract void layoutChildren();
}


/// <summary>
/// Stacks its children top to bottom, spacing apart, aligned across its width by alignMode.
/// </summary>
public class UIScrollableVerticalLayoutEx : UIAbstractContainer
{
	public UIScrollableVerticalLayoutEx( int spacing )
	{
		_spacing = spacing;
	}

	protected override void layoutChildren()
	{
		float y = 0;
		foreach( var child in _children )
		{
			float x = alignMode == UIContainerAlignMode.Left ? 0 : alignMode == UIContainerAlignMode.Center ? ( width - child.width ) / 2 : width - child.width;
			child.position = new Vector3( x, -y, child.position.z );
			y += child.height + _spacing;
		}
	}

	public void Clear()
	{
		_children.Clear();
	}
}


/// <summary>
/// Runs from the frame it is made: each engine step moves it on by the step's time and applies the eased
/// fraction; onComplete is called once the duration has passed.
/// </summary>
public class UIAnimation
{
	static readonly List<UIAnimation> _running = new List<UIAnimation>();

	public Action onComplete;

	readonly float _duration;
	readonly Func<float, float> _ease;
	readonly Action<float> _apply;
	float _elapsed;

	static UIAnimation()
	{
		EngineLoop.Frame += delegate
		{
			foreach( var anim in _running.ToArray() )
				if( anim.step( Time.deltaTime ) )
					_running.Remove( anim );
		};
	}

	internal UIAnimation( float duration, Func<float, float> ease, Action<float> apply )
	{
		_duration = duration;
		_ease = ease;
		_apply = apply;
		_running.Add( this );
	}

	bool step( float deltaTime )
	{
		_elapsed += deltaTime;
		float progress = _duration > 0 ? Mathf.Clamp01( _elapsed / _duration ) : 1;
		_apply( _ease( progress ) );
		if( progress < 1 )
			return false;
		if( onComplete != null )
			onComplete();
		return true;
	}
}


public class UIObjectAnimation : UIAnimation
{
	internal UIObjectAnimation( float duration, Func<float, float> ease, Action<float> apply ) : base( duration, ease, apply )
	{}
}


/// <summary>
/// Ease curves over a 0-1 fraction.
/// </summary>
public static class Easing
{
	public static class Linear
	{
		public static float easeIn( float t ) { return t; }
		public static float easeOut( float t ) { return t; }
	}

	public static class Exponential
	{
		public static float easeIn( float t ) { return t <= 0 ? 0 : Mathf.Pow( 2, 10 * ( t - 1 ) ); }
		public static float easeOut( float t ) { return t >= 1 ? 1 : 1 - Mathf.Pow( 2, -10 * t ); }
	}
}
