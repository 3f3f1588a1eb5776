/*
 * A fading button that shows one store product. SetItem looks up the name, description, price,
 * currency and icon for a product id. The text instances and sprites are created lazily on the
 * first call, and later calls only update them. Everything created is kept in children, so
 * AlphaTo, tweenAlphaTo and Remove act on the whole group. The text and textThin fields must be
 * assigned before SetItem or SetButtons run. A completed touch calls OnBuy, which locks the list
 * and asks Store for a purchase; a successful callback credits the item through InAppsManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Prime31.WinPhoneStore;


public class UIInAppItem : UIFadingButton
{
	
	public UIText text;
	public UIText textThin;
	
	public string				shopItem;
	
	public UITextInstance		name;
	public UITextInstance		price;
	public UITextInstance		buyText;
	public UITextInstance		description;
	
	public UIFadingButton		buy;
	public UISprite				icon;
	public UISprite				pickMe;
	public UISprite				bestDeal;
	public UISprite				mostPopular;
	
	/// <summary>
	/// Byte colour values divided by 255 to get Unity's 0 to 1 range, e.g. 225/255 ≈ 0.882.
	/// </summary>
	public static Color nameCol = new Color(225f / 255, 245f / 255, 156f / 255, 1);
	
	public static Color priceGreenCol = new Color(164f / 255, 255f / 255, 89f / 255, 1);
	public static Color priceRedCol = new Color(222f / 255, 60f / 255, 45f / 255, 1);
	public static Color priceNeutralCol = new Color(72f / 255, 108f / 255, 115f / 255, 1);
	
	
	public static Color iconGreenCol = new Color(182f / 255, 241f / 255, 101f / 255, 1);
	public static Color iconYellowCol = new Color(244f / 255, 211f / 255, 41f / 255, 1);
	public static Color iconRedCol = new Color(238f / 255, 118f / 255, 109f / 255, 1);
	public static Color iconLockedCol = new Color(53f / 255, 86f / 255, 82f / 255, 1);
	
	/// <summary>
	/// Every lazily created text instance and sprite is added here so fades and removal reach them.
	/// </summary>
	protected List<UIObject> children;
	protected Vector3 touchStart;
	protected float touchDiff;
	
	/// <summary>
	/// -1 means no touch is tracked. It is set by the first touch that begins and cleared once a
	/// purchase is started.
	/// </summary>
	private int fingerId = -1;
	
	
	public UIInAppItem( UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe, float fadeTime ) : base(manager, frame, depth, uvFrame, highlightedUVframe, fadeTime)
	{
		children = new List<UIObject>();
	}
	
	
	public static UIInAppItem create( string filename, string highlightedFilename, int xPos, int yPos, float fadeTime )
	{
		return create(UI.firstToolkit, filename, highlightedFilename, xPos, yPos, fadeTime);
	}
	
	
	public static UIInAppItem create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, float fadeTime )
	{
		return create(manager, filename, highlightedFilename, xPos, yPos, 1, fadeTime);
	}
	
	
	/// <summary>
	/// The frame takes its size from the normal texture; only the uvRect is used from the
	/// highlighted texture.
	/// </summary>
	public static UIInAppItem create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth, float fadeTime )
	{
		UITextureInfo textureInfo = manager.textureInfoForFilename(filename);
		Rect rect = new Rect(xPos, yPos, textureInfo.frame.width, textureInfo.frame.height);
		
		UITextureInfo highlightedTextureInfo = manager.textureInfoForFilename(highlightedFilename);
		

		return new UIInAppItem(manager, rect, depth, textureInfo.uvRect, highlightedTextureInfo.uvRect, fadeTime);
	}
	
	
	
	
	
	protected Color SetColor( UIObject obj )
	{
		// Default colour is iconGreenCol; the return value is the colour read back from the
		// object.
		return SetColor(obj, iconGreenCol);
	}
	
	
	
	
	protected Color SetColor( UIObject obj, Color col )
	{
		obj.color = col;
		return obj.color;
	}
	
	
	
	protected void SetName( string nam )
	{
		if(name == null)
		{
			// Only the first call runs the text through Func.BreakText; later calls assign the
			// text as given.
			nam = Func.BreakText(nam, 30);
			name = text.addTextInstance(nam, 0, 0, 0.4f * ScreenInfo.FontFactor, 35, nameCol, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
			// Created invisible so the item's fade brings it in with the rest.
			name.setAlpha(0);
			
			
			name.parentUIObject = this;
			name.positionFromTopLeft(0.25f, 0.3f);
	
			children.Add(name);
		}
		
		// Overrides nameCol, given at creation, with iconGreenCol on every call.
		SetColor(name);
		name.text = nam;
		
	}
	
	
	
	protected void SetDescription( string descr )
	{
		if(description == null)
		{
			descr = Func.BreakText(descr, 36);
			description = text.addTextInstance(descr, 0, 0, 0.3f * ScreenInfo.FontFactor, 35, nameCol, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
			description.setAlpha(0);
			
			description.parentUIObject = this;
			description.positionFromTopLeft(0.45f, 0.3f);
			
			children.Add(description);
		}
		
		SetColor(description);
		description.text = descr;
		
	}
	
	
	
	
	
	/// <summary>
	/// A negative price shows only the currency text, e.g. 1.99 with "USD" gives "1.99 USD", while
	/// -1 gives "USD".
	/// </summary>
	protected void SetPrice( double pric, string currency )
	{
		
		if(price == null)
		{
			price = textThin.addTextInstance(pric.ToString(), 0, 0, 0.6f * ScreenInfo.FontFactor, 35, priceGreenCol, UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
			
			price.zIndex = 35f;
			
			price.parentUIObject = this;
			price.positionFromCenter(0.33f, 0.39f);
	
			children.Add(price);
		}
		
		price.zIndex = 35f;
		
		try
		{
			if(pric >= 0)
			{
				price.text = pric.ToString() + " " + currency;
			}
			else
			{
				price.text = currency;
			}
		}
		catch(Exception e)
		{
			// If building the text throws, the currency is converted with Func.UnicodeToAscii and
			// dropped entirely if the result contains '?'.
			Debugger.Log("exc: " + e);
			
			string cur = Func.UnicodeToAscii(currency);
			
			if(cur.Contains("?"))
			{
				cur = string.Empty;
			}
			
			price.text = pric.ToString() + " " + cur;
		}
		
		
		// The price always ends in the neutral colour and at alpha 0, whatever colour it was
		// created with.
		price.color = priceNeutralCol;
		
		price.setAlpha(0);
		
		price.zIndex = 35f;
		
	}
	
	
	
	
	protected void SetButtons()
	{
		if(buy == null)
		{
			buy = UIFadingButton.create(manager, "bttn_buy.png", "bttn_buy_2.png", 0, 0, 40, 0.25f);
			// The button takes 47% of the item's width and 33% of its height, placed at the bottom
			// right; the BUY label is parented to the button, not to the item.
			buy.setSize(width * 0.47f, height * 0.33f);
			
			
			buy.parentUIObject = this;
			buy.positionFromBottomRight(0.02f, 0.06f);
			buy.setAlpha(0);
	
			children.Add(buy);
			
			
			buyText = textThin.addTextInstance("BUY", 0, 0, 0.55f * ScreenInfo.FontFactor, 30, Color.black, UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
			buyText.parentUIObject = buy;
			buyText.positionFromCenter(0.04f, -0.24f);
			buyText.setAlpha(0);
			
			children.Add(buyText);
		}
		
		buyText.text = "BUY";
		
	}
	
	
	
	protected void SetIcon( string itemid )
	{
		
		
		string spriteName = string.Empty;
		bool pickMeVisible = false;
		bool bestDealVisible = false;
		bool mostPopularVisible = false;
		
		
		
		// Maps a product id to its icon and badges. An id not listed leaves spriteName empty and
		// shows no badge; e.g. "medals_50k" gives icon_50k.png plus the pick-me and most-popular
		// badges.
		switch(itemid)
		{
			case "medals_10k":
				spriteName = "icon_10k.png";
				
				break;
				
			case "medals_25k":
				spriteName = "icon_25k.png";
				
				break;
				
			case "medals_50k":
				spriteName = "icon_50k.png";
				pickMeVisible = true;
				
				mostPopularVisible = true;
				
				break;
				
			case "medals_80k":
				spriteName = "icon_80k.png";
				
				break;
				
			case "medals_125k":
				spriteName = "icon_125k.png";
				
				bestDealVisible = true;
				
				break;
				
			case "multiplier_3x":
				spriteName = "icon_multiplier_3x.png";
				pickMeVisible = true;
				
				break;
				
			case "missions":
				spriteName = "icon_missions.png";
				
				break;
				
			case "survival":
				spriteName = "icon_survival.png";
				
				break;
				
			case "missions_survival":
				spriteName = "icon_missions_survival.png";
				pickMeVisible = true;
				
				break;
		}
		
		// The icon is square, with its side at 0.886 of the item's height.
		float iconSize = height * 0.886f;
		
		
		if(icon == null)
		{
			icon = new UISprite();
			manager.addSprite(icon);
			icon.zIndex = 30;
			
			icon.setSize(iconSize, iconSize);
			
			icon.parentUIObject = this;
			icon.positionFromTopLeft(0.01f, 0f);
			
			icon.setSpriteImage(spriteName);
			
			children.Add(icon);
		}
		
		
		icon.setSpriteImage(spriteName);
		
		
		if(pickMe != null)
		{
			// Stops tweens on the previous pick-me sprite and clears the reference, so the next
			// block builds a fresh one when this item needs it.
			Go.killAllTweensWithTarget(pickMe);
			pickMe = null;
		}
		
		
		if(pickMeVisible && pickMe == null)
		{
			pickMe = new UISprite();
			manager.addSprite(pickMe);
			pickMe.zIndex = 25;
			
			pickMe.setSize(iconSize, iconSize);
			
			
			pickMe.parentUIObject = this;
			pickMe.positionFromTopLeft(0.01f, 0f);
			
			// The sprite name includes the language code, e.g. "en" gives icon_choose_me_en.png.
			pickMe.setSpriteImage("icon_choose_me_" + TextManager.language + ".png");
			
			children.Add(pickMe);
		}
		
		
		// The best-deal and most-popular badges are created only the first time an item needs
		// them, and nothing here clears them afterwards.
		if(bestDealVisible && bestDeal == null)
		{
			bestDeal = new UISprite();
			manager.addSprite(bestDeal);
			bestDeal.zIndex = 25;
			bestDeal.setSize(height * 0.991f, height * 0.443f);
			
			
			bestDeal.parentUIObject = this;
			bestDeal.positionFromTopRight(0.17f, -0.1f);
			
			bestDeal.setSpriteImage("best_deal_" + TextManager.language + ".png");
	
			children.Add(bestDeal);
		}
		
		if(mostPopularVisible && mostPopular == null)
		{
			mostPopular = new UISprite();
			manager.addSprite(mostPopular);
			mostPopular.zIndex = 25;
			mostPopular.setSize(height * 0.991f, height * 0.443f);
			
			
			mostPopular.parentUIObject = this;
			mostPopular.positionFromTopRight(0.19f, -0.1f);
			
			mostPopular.setSpriteImage("most_pop_" + TextManager.language + ".png");
	
			children.Add(mostPopular);
		}
		
		
		icon.zIndex = 30;
		
	}
	
	
	
	//container stuff
	public void SetItem(string item)
	{
		
		// Runs in this order: the text fields first, then the icon and badges.
		shopItem = item;
		
		SetName(D39StoreAssets.GetName(item));
		SetDescription(D39StoreAssets.GetDescription(item));
		SetPrice(D39StoreAssets.GetPrice(item), D39StoreAssets.GetCurrency(item));
		
		SetIcon(item);
		
	}
	
	
	
	
	
	#region UITouches because container can not have time for an event yet
	
	/// <summary>
	/// Touch began is triggered for any touches that start within the sprite's boundries
	/// </summary>
	public override void onTouchBegan( Touch touch, Vector2 touchPos )
	{
		base.onTouchBegan(touch, touchPos);
		
		
		// Records the mouse position, not touchPos. Only the first finger is kept until a purchase
		// resets fingerId.
		touchStart = Input.mousePosition;
		
		if(fingerId == -1)
		{
			fingerId = touch.fingerId;
		}
	}
	
	/// <summary>
	/// Touch can end anywhere so to check for inside you need to use the wasInside bool
	/// </summary>
	public override void onTouchEnded( Touch touch, Vector2 pos, bool wasInside )
	{
		// A purchase starts only when the finger that began the touch ends it with phase Ended.
		if(touch.fingerId == fingerId && touch.phase == TouchPhase.Ended)
		{
			OnBuy(this);
			
			fingerId = -1;
		}
	}
	
	#endregion
	
	
	
	
	
	
	public void OnBuy(UIObject sender)
	{
		//prevent spamming
		if(InAppList.Locked)
		{
			return;
		}
		
		InAppList.Fade(0.05f, 1f, true);
		
		InAppList.Locked = true;
		
		
		
		Debug.Log("buyin " + shopItem);
		// The result arrives later in logProductPurchaseResult.
		Store.requestProductPurchase(shopItem, logProductPurchaseResult);
		
		SoundManager.PlayClickSound();
	}
	
	//pseudobuy
	public IEnumerator FakeBuy()
	{
		// A coroutine, so it must be started with StartCoroutine. It fades the list, waits 0.2
		// seconds and credits the item without contacting the store.
		InAppList.Fade(0.2f, 0.7f, true);
		
		yield return new WaitForSeconds(0.2f);
		
		InAppsManager.OnMarketPurchase(shopItem);
	}
	
	//after buy animation
	public void AfterBuy()
	{
		InAppList.RefreshItems();
	}
	
	
	public void Remove()
	{
		// Clears name, description and price without null checks, so SetItem must have run first.
		// Then it removes every child that is a UISprite or UITouchableSprite.
		manager.removeElement(highlightedSprite);
		name.clear();
		description.clear();
		price.clear();
		
		foreach(UIObject child in children)
		{
			UITouchableSprite childTouch = child as UITouchableSprite;
			if(childTouch != null)
			{
				manager.removeElement(childTouch);
			}
			
			UISprite childSprite = child as UISprite;
			if(childSprite != null)
			{
				manager.removeElement(childSprite);
			}
		}
		
		
		manager.removeElement(this);
	}
	
	
	
	
	public void AlphaTo( float target )
	{
		Color col = color;
		col.a = target;
		
		color = col;
		
		foreach(UIObject child in children)
		{
			// When fading in, children with userData and the pick-me sprite keep their alpha;
			// fading to 0 hides them too, e.g. AlphaTo(0) hides pickMe but AlphaTo(1) leaves it as
			// it is.
			if((child.userData != null || child == pickMe) && target > 0)//don't animate info sprite
			{
				continue;
			}
			
			col = child.color;
			col.a = target;
			
			child.color = col;
		}
	}
	
	
	
	
	
	public UIAnimation tweenAlphaTo(float duration, float target, Func<float, float> ease)
	{
		
		foreach(UIObject child in children)
		{
			// Unlike AlphaTo, these children are skipped for any target, so a tween never changes
			// their alpha.
			if(child.userData != null || child == pickMe)//don't animate info sprite
			{
				continue;
			}
				
			child.alphaTo(duration, target, ease);
		}
		
		// Returns only the item's own animation, not those of its children.
		return alphaTo(duration, target, ease);
	}
	
	
	
	
	
	private void logProductPurchaseResult( string receipt, Exception error )
	{
		// Credits and reports fulfilment only when a receipt arrives without an error; a null
		// receipt with no error does nothing.
		if(receipt != null && error == null)
		{
			InAppsManager.OnMarketPurchase(shopItem);
			Store.reportProductFulfillment(shopItem);
		}
		else if(error != null)
		{
			Debug.Log(error);
		}
	}
	
	protected internal UIInAppItem(UIntPtr dummy) : base(dummy) {}
}
