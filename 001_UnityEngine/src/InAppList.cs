/*
 * Builds and runs an in-app purchase list screen. On start it creates a dimming fade layer, an
 * off-screen confirmation modal and a bottom bar, then starts a coroutine that waits for the store
 * catalogue, fills a vertical scroll layout with one item button per listed product and pulses a
 * single "pick me" marker. Awake stores the component in a static field, so static wrappers such
 * as ShowModal, HideModal, Fade and ClearItems can drive it from other code. The modal slides in
 * from the right and back out by one screen width while the fade dims the list, and hiding it can
 * start a reload through ShouldLoadItemsAfterModal. The loadingItems flag allows only one load
 * coroutine at a time, and shouldCreatePickMeAnim allows one marker animation per clear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class InAppList : MonoBehaviour, IUnitySerializable
{
	public UIToolkit uiManager;
	public UIToolkit modalManager;	
	
	/// <summary>
	/// Scratch vector reused by UpdateScrollablePos, so positioning the layout does not build a new
	/// Vector3 each time.
	/// </summary>
	protected Vector3 tmpvec = Vector3.zero;
	
	public Transform parent;
	protected UIScrollableVerticalLayoutEx scrollable;
	
	public UISprite modal;
	public UITextInstance modalText;
	
	protected UIText text;
	protected UIText textThin;
	protected UIText modalUiText;
	
	protected UIButton fade;
	
	/// <summary>
	/// Item passed to ShowModal; _HideModal sets it back to null.
	/// </summary>
	protected UIInAppItem modalSender = null;
	/// <summary>
	/// Set by the first Yes or No touch and cleared only in the hide animation's onComplete, so
	/// further taps while the modal slides out are ignored.
	/// </summary>
	protected bool modalLocked = false;
	
	protected UISprite pickMissionsSurvival;
	protected UISprite pickMultiplier;
	protected UISprite pickMedalPack;
	protected UISprite bestDeal;
	protected UISprite mostPopular;
	protected UISprite recommended;
	
	protected UISprite bgBottom;
	
	protected UIFadingButton yesBtn;
	protected UIFadingButton noBtn;
	
	protected UITextInstance yesText;
	protected UITextInstance noText;
	
	protected UITextInstance wait;
	public TextMesh waitText;
	
	protected UITextInstance fadeDbg;
	/// <summary>
	/// Starts true and is cleared at the end of a successful LoadItems or by _HideModal; other code
	/// reads and writes it through the static Locked property.
	/// </summary>
	protected bool locked = true;
	
	private bool _movedContainer;
	
	protected bool loadingItems = false;
	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one all static members act on; every
	/// static member except LoadItemsStatic dereferences it without a null check, so they must not
	/// be called before Awake.
	/// </summary>
	private static InAppList instance;
	
	public InAppList()
	{
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// modalUiText must exist before CreateFade and CreateModalBox, because both add text instances
	/// to it. LoadItems runs synchronously only up to its first yield, and that is at the latest
	/// the 0.1 s wait before it replaces bgBottom, so the bgBottom built at the end of Start
	/// already exists by then.
	/// </summary>
	private void Start()
	{
		text = InAppsManager.UiText;
		textThin = InAppsManager.UiTextThin;
		
		modalUiText = new UIText(modalManager,"impacto", "impacto.png");
		
		scrollable = new UIScrollableVerticalLayoutEx(1);
		
		scrollable.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
		
		// Example: with a border of 1000 by 800 the list area is 906 by 748.
		scrollable.setSize(InAppsManager.BorderWidth*.906f,InAppsManager.BorderHeight*0.935f);
		scrollable.positionFromCenter(0.055f,0f);
		scrollable.zIndex = 40.0f;
		
		CreateFade();
		
		Fading.Fade(0.1f,0);
		
		CreateModalBox();
		
		StartCoroutine(LoadItems());
		
		bgBottom = new UISprite();
		uiManager.addSprite(bgBottom);
		bgBottom.zIndex = 11.0f;
		bgBottom.setSpriteImage("bg_bottom.png");
		bgBottom.setSize(ScreenInfo.Width,ScreenInfo.Height*0.06875f);
		bgBottom.positionFromBottom(0f);
	}
	
	private void CreateWaitTextAnim()
	{
		// Pulses the "wait" text between its colour and half-transparent white every 0.5 s; -1
		// iterations with PingPong loops until LoadItems or OnDestroy kills tweens on the same
		// transform.
		Tween tween = new Tween(waitText.transform, 0.5f, new TweenConfig().materialColor(new Color(1.0f,1.0f,1.0f,0.5f), MaterialColorType.Color, false).setIterations(-1).setLoopType(LoopType.PingPong), null);
		Go.addTween(tween);
	}
	
	private void OnDestroy()
	{
		Go.killAllTweensWithTarget(waitText.transform);
	}
	
	
	/// <summary>
	/// _Fade to zero sets the colour directly, with no tween and no onComplete, and LoadItems ends
	/// with setAlpha(0), so this poll is what hides the fade layer in those cases.
	/// </summary>
	private void Update()
	{
		if (fade.color.a == 0.0f)
		{
			fade.hidden = true;
		}
	}
	
	/// <summary>
	/// Places the list relative to parent: 4.2% of the border width to the right and 23.2% of the
	/// border height down. Example: a border of 1000 by 800 gives offsets of +42 and -185.6.
	/// </summary>
	private void UpdateScrollablePos()
	{
		tmpvec = scrollable.position;
		
		tmpvec.x = parent.position.x + 0.042f * InAppsManager.BorderWidth;
		tmpvec.y = parent.position.y - 0.232f * InAppsManager.BorderHeight;
		
		scrollable.position = tmpvec;
	}
	
	public static void LoadItemsStatic()
	{
		if(instance != null)
		{instance.StartCoroutine(instance.LoadItems());}
	}
	
	/// <summary>
	/// Clears the old list, polls the store until it is loaded or reports a message, and then
	/// either shows an error modal or builds one button per listed product. A second call while one
	/// is running returns at once.
	/// </summary>
	public IEnumerator LoadItems()
	{
		if(loadingItems)
		{
			yield break;
		}
		loadingItems = true;
		
		float fadeTime = 0.3f;
		
		Debugger.Clear();
		Debugger.Log("LOADITEMZ clearing");
		ClearItems();
		
		waitText.gameObject.SetActive(true);
		CreateWaitTextAnim();
		
		Debugger.Log("LOADITEMZ cleared");
		
		// Polls every 0.2 s and takes 0.2 off a 15 s budget each time, so about 75 polls pass
		// before "TIMEOUT!" is set as the message. That message then ends the loop on the next
		// check.
		float timer = 15.0f;
		
		while(!D39StoreAssets.itemsLoaded && D39StoreAssets.itemLoadingMsg == null)
		{
			timer-=0.2f;
			if(timer <= 0.0f && D39StoreAssets.itemLoadingMsg == null)
			{
				D39StoreAssets.itemLoadingMsg = "TIMEOUT!";
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		Debugger.Log("LOADITEMZ after wait");
		
		// Error path: the message is reset to null so the next attempt waits again, the wait text
		// is stopped and hidden, and loadingItems is released; locked keeps its value.
		if(!D39StoreAssets.itemsLoaded)
		{
			Debugger.Log("LoadItems failed!");
			Debugger.Log(D39StoreAssets.itemLoadingMsg);
			
					bool isConnectedToInternet = false;
			
					if(!isConnectedToInternet)
					{
						// Passing " " as the No label makes _ShowModal trim it to empty and show
						// only the OK button.
						ShowModal((TextManager.Get("No Internet connection available!")), null,"OK"," ");
					}
					else
					{
						ShowModal((TextManager.Get("Loading items failed.")), null,"OK"," ");						
					}
				
			
			D39StoreAssets.itemLoadingMsg = null;
			
			if(waitText != null)
			{
				Go.killAllTweensWithTarget(waitText.transform);
				waitText.gameObject.SetActive(false);
			}
			
			loadingItems = false;
			yield break;
		}
		
		Go.killAllTweensWithTarget(waitText.transform);
		waitText.gameObject.SetActive(false);
			
			// Owned SKUs are handed to OnMarketRestore before the filter below, which reads the
			// PlayerInfo purchase flags.
			foreach(string sku in D39StoreAssets.ownedItems)
			{
				InAppsManager.OnMarketRestore(sku);
			}
		
		// Skips items already bought and items with no store listing. The missions_survival bundle
		// is hidden once either of its parts is bought. Each button is built inside try/catch, so
		// one failing item is logged and the rest still appear.
		foreach(string item in D39StoreAssets.GetNonConsumableItems())
		{
			if(item=="missions" && PlayerInfo.MissionsPurchased){continue;}
			if(item=="survival" && PlayerInfo.SurvivalPurchased){continue;}
			if(item=="missions_survival" && (PlayerInfo.MissionsPurchased || PlayerInfo.SurvivalPurchased)){continue;}
			if(item=="multiplier_3x" && PlayerInfo.Multiplier3xPurchased){continue;}
			if(!D39StoreAssets.wp8StoreData.productListings.ContainsKey(item)){continue;}

			try
			{
				UIInAppItem btn = CreateButton(item);
			
				// Marker sprites are kept so CreatePickMeAnim can later choose which one to pulse.
				if(item == "missions_survival")
				{
					pickMissionsSurvival = btn.pickMe;
				}
				else if(item == "multiplier_3x")
				{
					pickMultiplier = btn.pickMe;
				}
				
				scrollable.addChild(new UISprite[]{btn});
				
				// Each button starts transparent and fades to full alpha over fadeTime (0.3 s).
				btn.setAlpha(0.0f);
				
				btn.tweenAlphaTo(fadeTime,1f,Easing.Linear.easeIn);
			}
			catch(Exception e)
			{
				Debugger.Log("Error: " + e);
			}
		}
			// Currency packs are added after the non-consumables, only when they have a listing,
			// and without the per-item try/catch. Only medals_50k supplies a marker.
			foreach(string pack in D39StoreAssets.GetCurrencyPacks())
			{
				if(D39StoreAssets.wp8StoreData.productListings.ContainsKey(pack))
				{
					Debugger.Log("LOADITEMZ addin pack " + pack);
					UIInAppItem btn = CreateButton(pack);
					if(pack == "medals_50k")
					{
						if(pickMedalPack != null)
						Debugger.Log("pickMedalPAck before: " + pickMedalPack.uvFrame);
					
						pickMedalPack = btn.pickMe;
						Debugger.Log("pickMedalPAck after: " + pickMedalPack.uvFrame);
					}
					
					scrollable.addChild(new UISprite[]{btn});
					
					btn.setAlpha(0.0f);
					
					btn.tweenAlphaTo(fadeTime,1f,Easing.Linear.easeIn);
				}
			}
		// Every marker starts transparent; CreatePickMeAnim then pulses at most one of them.
		if(pickMissionsSurvival != null)
		{
			pickMissionsSurvival.setAlpha(0.0f);
		}
		
		if(pickMultiplier != null)
		{
			pickMultiplier.setAlpha(0.0f);
		}
		
		if(pickMedalPack != null)
		{
			pickMedalPack.setAlpha(0.0f);
		}
		
		// Empty sprite appended after the last item; it adds space equal to 10% of the screen
		// height.
		UISprite separator = new UISprite();
		uiManager.addSprite(separator);
		separator.setSize(ScreenInfo.Width,ScreenInfo.Height*0.1f);
		scrollable.addChild(new UISprite[]{separator});
		
		
		yield return new WaitForSeconds(0.1f);
		
		CreatePickMeAnim();
		
		// The bottom bar is destroyed and rebuilt with the same image, z-index, size and bottom
		// anchoring used in Start.
		uiManager.removeElement(this.bgBottom);
		this.bgBottom.destroy();
		
		bgBottom = new UISprite();
		uiManager.addSprite(bgBottom);
		bgBottom.zIndex = 11.0f;
		bgBottom.setSpriteImage("bg_bottom.png");
		bgBottom.setSize(ScreenInfo.Width,ScreenInfo.Height*0.06875f);
		bgBottom.positionFromBottom(0f);
		
		// End of a successful load: locked and loadingItems are released, and the fade alpha goes
		// to zero so Update hides it.
		locked = false;
		
		Debugger.Log("LOADITEMZ END!!!");
		Debugger.Log("LOADITEMZ ---------------------------");
		loadingItems = false;
		fade.setAlpha(0.0f);
	}
	
	/// <summary>
	/// The box is sized to 95% by 38% of the screen and placed at x = 2.5% of the width,
	/// bottom-aligned. It is then shifted one screen width to the right. _ShowModal subtracts that
	/// width and _HideModal adds it back, so the two calls must alternate or the box drifts.
	/// </summary>
	protected void CreateModalBox()
	{
		modal = new UISprite();
		modalManager.addSprite(modal);
		modal.setSpriteImage("popup_bckgrnd.png");
		modal.setSize(0.95f*ScreenInfo.Width, 0.38f*ScreenInfo.Height);
		modal.zIndex = 8.0f;
		
		modal.positionCenter();
		
		modal.position = new Vector3(0.025f*ScreenInfo.Width,-ScreenInfo.Height/2.0f+modal.height/2.0f,8f);
		
		modalText = modalUiText.addTextInstance("Do you really?",
			0, 0.0f,0.65f*ScreenInfo.FontFactor,2,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		modalText.parentUIObject = modal;
		modalText.positionFromCenter(-0.0f,0.0f);
		
		
		// Both buttons are 29% of the modal's width and height, inset 8% horizontally and 7%
		// vertically from the bottom corners.
		yesBtn = UIFadingButton.create(modalManager,"green_off.png","green_on.png",0, 0, 8, 0.25f);
		
		yesBtn.setSize(modal.width*0.29f,modal.height*0.29f);
		yesBtn.parentUIObject = modal;
		yesBtn.positionFromBottomLeft(0.08f,0.07f);
		yesBtn.onTouchUpInside += OnModalYesTouchUp;
		
		yesText =  modalUiText.addTextInstance(TextManager.Get("YES"),
			0, 0.0f,0.7f*ScreenInfo.FontFactor,5,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		yesText.parentUIObject = yesBtn;
		yesText.positionCenter();
		
		
		noBtn = UIFadingButton.create( modalManager,"red_off.png","red_on.png",0, 0, 8, 0.25f);
		
		noBtn.setSize(modal.width*0.29f,modal.height*0.29f);
		noBtn.parentUIObject = modal;
		noBtn.positionFromBottomRight(0.08f,0.07f);
		noBtn.onTouchUpInside += OnModalNoTouchUp;
		
		noText =  modalUiText.addTextInstance(TextManager.Get("NO"),
			0, 0.0f, 0.7f*ScreenInfo.FontFactor,5,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		noText.parentUIObject = noBtn;
		noText.positionCenter();
		
		Vector3 vec = modal.position;
		vec.x += ScreenInfo.Width;
		modal.position = vec;
	}
	
	
	/// <summary>
	/// The button width is 90% of the list width and the height is 0.303 of that. Example: a
	/// 600-wide list gives 540 by about 163.6. The button starts at alpha 0 and takes the shared
	/// text renderers.
	/// </summary>
	private UIInAppItem CreateButton(string item)
	{
		UIInAppItem btn = UIInAppItem.create(uiManager,"item.png","item_highlighted.png",0, 0, 40, 0.2f);
		btn.AlphaTo(0.0f);
		btn.text = this.text;
		btn.textThin = this.textThin;
		btn.setSizes(scrollable.width*0.9f,scrollable.width*0.9f*0.303f);
		btn.SetItem(item);
		return btn;
	}
	
	public static void StartCoroutineStatic(IEnumerator cor)
	{
		instance.StartCoroutine(cor);
	}
	
	/// <summary>
	/// Black pixel stretched to twice the screen size in each direction and centred at z 10, so it
	/// covers the whole screen. It starts fully transparent and hidden, and the wait text and the
	/// "F" text also start hidden.
	/// </summary>
	protected void CreateFade()
	{
		fade = UIButton.create(uiManager,"black_pixel.png","black_pixel.png",0,0,2);
		fade.setSize(ScreenInfo.Width*2.0f,ScreenInfo.Height*2.0f);
		fade.positionCenter();
		fade.position = new Vector3(0.0f,0.0f,10.0f);
		fade.centerize();
		
		fade.color = new Color(0.0f,0.0f,0.0f,0.0f);
		fade.hidden = true;
		
		wait = modalUiText.addTextInstance(TextManager.Get("Please wait..."),ScreenInfo.Width/2.0f,ScreenInfo.Height/2.0f,
		                                   ScreenInfo.FontFactor,1,new Color(1.0f,1.0f,1.0f),UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		wait.positionCenter();
		wait.hidden = true;
		
		fadeDbg = modalUiText.addTextInstance("F",
			ScreenInfo.Width*0.75f,ScreenInfo.Height*0.9f,ScreenInfo.FontFactor,1,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		
		fadeDbg.hidden = true;
	}
	
	/// <summary>
	/// Runs once per ClearItems. If neither missions nor survival is bought, it pulses the bundle
	/// marker; otherwise the multiplier marker, or the medal pack marker once the multiplier is
	/// bought. Tweens on all three markers are killed first, so only one pulses.
	/// </summary>
	public void CreatePickMeAnim()
	{		
		if(!shouldCreatePickMeAnim){return;}
		shouldCreatePickMeAnim = false;
		
		UISprite visible = pickMissionsSurvival;
		
		if(PlayerInfo.MissionsPurchased || PlayerInfo.SurvivalPurchased)
		{
			if(PlayerInfo.Multiplier3xPurchased)
			{
				visible = pickMedalPack;
				Debugger.Log("visible: medals");
			}
			else
			{
				visible = pickMultiplier;
				Debugger.Log("visible: multiplier");
			}
		}
		else
		{
			Debugger.Log("visible: survival");
		}
		
		Go.killAllTweensWithTarget(pickMedalPack);
		Go.killAllTweensWithTarget(pickMissionsSurvival);
		Go.killAllTweensWithTarget(pickMultiplier);
		
		// The suggested item may have no listing, and then there is no marker to pulse.
		if(visible == null){return;}
		
		Debugger.Log("visible uv: " + visible.uvFrame);
		
		// Pulses the marker's alpha up to 1 and back every second, without end.
		Tween t = new Tween(visible, 1f,
		                    new TweenConfig().uiSpriteAlpha(1.0f,false).setLoopType(LoopType.PingPong).setIterations(-1),
			                        null);
		
		Go.addTween(t);
	}
	
	public static void ShowModal(string text,UIInAppItem item,string yes = "YES",string no = "NO")
	{
		instance._ShowModal(text,item,yes,no);
	}
	
	public void _ShowModal(string text, UIInAppItem item, string yes, string no)
	{
		// The list items go transparent while the fade dims to 0.7 over 0.3 s behind the modal.
		_SetAlpha(0.0f);
		_Fade(0.3f, 0.7f);
		modalText.text = Func.BreakText(text,28);
		Vector3 lScale = modalText.localScale;
		// The x scale is derived from the y scale times WidthFactor. Example: y = 1 and
		// WidthFactor = 0.8 give x = 0.8.
		lScale.x = lScale.y*ScreenInfo.WidthFactor;
		modalText.localScale = lScale;
		
		yesText.text = yes;
		noText.text = no;
		
		// A null, empty or whitespace-only No label gives the one-button layout;
		// IsNullOrEmpty(null) is true, so null is never trimmed.
		if(string.IsNullOrEmpty(no == null ? no : no.Trim()))
		{
			_SetToOneButton();
		}
		else
		{	
			_SetToTwoButtons();
		}
		
		Vector3 pos = modal.position;
		pos.x -= ScreenInfo.Width;
		modalSender = item;
		modal.positionTo(0.35f,pos,Easing.Exponential.easeOut);
		InAppsInputManager.Locked = true;
	}
	
	public static void HideModal()
	{
		instance._HideModal();
	}
	
	/// <summary>
	/// The input locks are released at once, but the fade, the item alpha, modalLocked and any
	/// pending reload wait until the 0.15 s slide-out finishes.
	/// </summary>
	public void _HideModal()
	{
		Vector3 pos = modal.position;
		pos.x += ScreenInfo.Width;
		modalSender = null;
		
		UIObjectAnimation anim = modal.positionTo(0.15f,pos,Easing.Exponential.easeIn);
		anim.onComplete = delegate(){
			
			_Fade(0.1f, 0.0f);
			_SetAlpha(1.0f);
			
			modalLocked = false;
			
			// The flag starts true, so the first hide starts a load. If one is already running,
			// LoadItems returns immediately.
			if(shouldLoadItemsAfterModal)
			{
				LoadItemsStatic();
				shouldLoadItemsAfterModal = false;
			}
				
		};
		
		InAppsInputManager.Locked = false;
		Locked = false;
	}
	
	public static void Fade(float duration, float toAlpha, bool withWait = false)
	{
		instance._Fade(duration,toAlpha,withWait);
	}
	
	/// <summary>
	/// A nonzero target unhides the layer and tweens it, and the tween's onComplete hides it again
	/// only if it ended transparent. A zero target ignores duration and sets the fade and wait
	/// colours to alpha 0 directly. The wait text is hidden unless withWait is true.
	/// </summary>
	public void _Fade(float duration, float toAlpha, bool withWait = false)
	{
		
		if(toAlpha != 0.0f)
		{
			fade.hidden = false;
			fade.alphaTo(duration,toAlpha, Easing.Linear.easeIn).onComplete+=FadeOnComplete;
			if(withWait)
			{
				wait.hidden = false;
				wait.alphaTo(duration,toAlpha, Easing.Linear.easeIn).onComplete+=WaitOnComplete;
			}
		}
		else
		{
			Color fadeAlphaZeroColor = fade.color;
			fadeAlphaZeroColor.a = 0.0f;
			fade.color = fadeAlphaZeroColor;
			
			fadeAlphaZeroColor = Color.white;
			fadeAlphaZeroColor.a = 0.0f;
			wait.color = fadeAlphaZeroColor;
		}
		
		if(!withWait)
		{
			wait.hidden = true;
		}
	}
	
	public static void RefreshItems()
	{
		instance._RefreshItems();
	}
	
	public void _RefreshItems()
	{
	}

	
	
	public static bool Locked
	{
		get{return instance.locked;}
		set{instance.locked = value;}
	}
	
	public static UISprite BgBottom
	{
		get{return instance.bgBottom;}
	}
	
	public static bool ShouldLoadItemsAfterModal
	{
		get{return instance.shouldLoadItemsAfterModal;}
		set{instance.shouldLoadItemsAfterModal = value;}
	}
	
	public static void SetAlpha(float a)
	{
		instance._SetAlpha(a);
	}
	
	/// <summary>
	/// Only UIInAppItem children are changed, so the trailing separator sprite is left alone.
	/// </summary>
	public void _SetAlpha(float a)
	{
		for(int i = 0; i < scrollable.Children.Count; i++)
		{
			UIInAppItem spr = scrollable.Children[i] as UIInAppItem;
			if(spr != null)
			{
				spr.AlphaTo(a);
			}
		}
	}
	
	
	
	public static void ClearItems()
	{
		instance._ClearItems();
	}
	
	/// <summary>
	/// Stops and hides the markers, removes each item button, empties the layout and re-arms the
	/// pick-me animation. Marker references are kept, and LoadItems replaces them only for items
	/// that appear again.
	/// </summary>
	protected void _ClearItems()
	{
		Go.killAllTweensWithTarget(pickMedalPack);
		Go.killAllTweensWithTarget(pickMissionsSurvival);
		Go.killAllTweensWithTarget(pickMultiplier);
		
		if(pickMissionsSurvival != null)
		{
			pickMissionsSurvival.setAlpha(0.0f);
		}
		
		if(pickMultiplier != null)
		{
			pickMultiplier.setAlpha(0.0f);
		}
		
		if(pickMedalPack != null)
		{
			pickMedalPack.setAlpha(0.0f);
		}
		
		for(int i = 0; i < scrollable.Children.Count; i++)
		{
			UIInAppItem spr = scrollable.Children[i] as UIInAppItem;
			if(spr != null)
			{
				spr.Remove();
			}
		}
		
		scrollable.Clear();
		
		shouldCreatePickMeAnim = true;
	}
	
	public static void SetToTwoButtons()
	{
		instance._SetToTwoButtons();
	}
	
	public void _SetToTwoButtons()
	{
		yesBtn.hidden = false;
		yesBtn.positionFromBottomLeft(0.08f,0.07f);
		noBtn.hidden = false;
		noBtn.positionFromBottomRight(0.08f,0.07f);
	}
	
	public static void SetToOneButton()
	{
		instance._SetToOneButton();
	}
	
	public void _SetToOneButton()
	{
		yesBtn.hidden = false;
		// With No hidden, the Yes button is moved to a centre offset instead of its bottom-left
		// corner.
		yesBtn.positionFromCenter(0.28f,0.0f);
		noBtn.hidden = true;
	}
	
	/// <summary>
	/// Yes and No do the same thing: both hide the modal, which clears modalSender, and play the
	/// click sound.
	/// </summary>
	void OnModalYesTouchUp(UIButton sender)
	{
		if(modalLocked){return;}
		modalLocked = true;
		
		_HideModal();

		SoundManager.PlayClickSound();
	}
	
	void OnModalNoTouchUp(UIButton sender)
	{
		if(modalLocked){return;}
		modalLocked = true;
		
		_HideModal();
		
		SoundManager.PlayClickSound();
	}
	private void FadeOnComplete()
	{
		fade.hidden = fade.color.a == 0.0f;
	}
	
	private void WaitOnComplete()
	{
		wait.hidden = wait.color.a == 0.0f;
	}
	
	/// <summary>
	/// Both flags start true, so the first load creates the marker animation and the first modal
	/// hide triggers a reload.
	/// </summary>
	private bool shouldCreatePickMeAnim = true;
	private bool shouldLoadItemsAfterModal = true;
	
	
	// UNITY SERIALIZE STUFF
	[dynamicMethod(DynamicMethodType.Instance | DynamicMethodType.Reflection)]
	public override void Unity_Serialize()
	{
		// Writes the four inspector references in a fixed order; Unity_Deserialize must read them
		// back in the same order (uiManager, modalManager, parent, waitText).
		SerializedStateWriter.Instance.WriteUnityEngineObject(uiManager);
		SerializedStateWriter.Instance.WriteUnityEngineObject(modalManager);
		SerializedStateWriter.Instance.WriteUnityEngineObject(parent);
		SerializedStateWriter.Instance.WriteUnityEngineObject(waitText);
	}

	[dynamicMethod(DynamicMethodType.Instance | DynamicMethodType.Reflection)]
	public override void Unity_Deserialize()
	{
		// Each value is cast with "as", so an object of another type becomes null rather than
		// throwing.
		uiManager = SerializedStateReader.Instance.ReadUnityEngineObject() as UIToolkit;
		modalManager = SerializedStateReader.Instance.ReadUnityEngineObject() as UIToolkit;
		parent = SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Transform;
		waitText = SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.TextMesh;
	}

	[dynamicMethod(DynamicMethodType.Instance | DynamicMethodType.Reflection)]
	public override void Unity_RemapPPtrs()
	{
		// Each reference that is set is swapped for the instance the remapper returns; null fields
		// are left alone.
		if (uiManager != null)
		{
			uiManager = PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(uiManager) as UIToolkit;
		}
		if (modalManager != null)
		{
			modalManager = PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(modalManager) as UIToolkit;
		}
		if (parent != null)
		{
			parent = PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(parent) as UnityEngine.Transform;
		}
		if (waitText != null)
		{
			waitText = PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(waitText) as UnityEngine.TextMesh;
		}
	}

	[dynamicMethod(DynamicMethodType.Constructor | DynamicMethodType.Reflection)]
	protected internal InAppList(UIntPtr dummy) : base(dummy) {}
}
