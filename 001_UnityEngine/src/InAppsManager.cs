using UnityEngine;

/// <summary>
/// The in-app purchase screen: it asks the store for its listing on waking, holds the fonts and the
/// border, which fills the screen, and grants what a purchase or a restored licence brings.
/// </summary>
public class InAppsManager : MonoBehaviour
{
	public UIToolkit uiManager;
	
	private static InAppsManager instance;
	
	protected UIText uiText;
	protected UIText uiTextThin;
	
	void Awake()
	{
		instance = this;
		uiText = new UIText(uiManager, "impacto", "impacto.png");
		uiTextThin = new UIText(uiManager, "impacto_thin", "impacto_thin.png");
		D39StoreAssets.Load();
	}
	
	
	public static UIText UiText{ get{ return instance.uiText; } }
	public static UIText UiTextThin{ get{ return instance.uiTextThin; } }
	
	public static float BorderWidth{ get{ return ScreenInfo.Width; } }
	public static float BorderHeight{ get{ return ScreenInfo.Height; } }
	
	
	/// <summary>
	/// A paid purchase: its content is granted, and the list reloads once the thank-you modal
	/// is closed.
	/// </summary>
	public static void OnMarketPurchase(string sku)
	{
		Grant(sku);
		InAppList.ShouldLoadItemsAfterModal = true;
		InAppList.ShowModal(TextManager.Get("Thank you for your purchase!"), null, "OK", " ");
	}
	
	
	// A restore brings back unlocks only: medal packs are used up when bought.
	public static void OnMarketRestore(string sku)
	{
		if(D39StoreAssets.GetItemAmount(sku) == 0)
		{
			Grant(sku);
		}
	}
	
	
	// Medal packs add their amount to the score and to the purchased medals, which a reset keeps.
	protected static void Grant(string sku)
	{
		switch(sku)
		{
		case D39StoreAssets.MISSIONS_PRODUCT_ID:
			PlayerInfo.MissionsPurchased = true;
			break;
		case D39StoreAssets.SURVIVAL_PRODUCT_ID:
			PlayerInfo.SurvivalPurchased = true;
			break;
		case D39StoreAssets.MISSIONS_SURVIVAL_PRODUCT_ID:
			PlayerInfo.MissionsPurchased = true;
			PlayerInfo.SurvivalPurchased = true;
			break;
		case D39StoreAssets.MULTIPLIER_3X_PRODUCT_ID:
			PlayerInfo.Multiplier3xPurchased = true;
			break;
		default:
			int amount = D39StoreAssets.GetItemAmount(sku);
			PlayerInfo.PurchasedMedals += amount;
			PlayerInfo.Score += amount;
			break;
		}
		
		PlayerInfo.Save();
	}
	
	protected internal InAppsManager(System.UIntPtr dummy) : base(dummy) {}
}
