using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31.WinPhoneStore;
using UnityEngine;

// Store and in-app screen: registers a catalogue (id:name:price[:consumable]) with the billing
// stand-in, opens the in-app screen, prints its items and taps the ones named; purchases answer unpaid.
//   game [store=missions:Missions:$1.99,medals_50k:Medals:$0.99:consumable] [tap=missions] [listing=fail]
public static class GameStoreHost
{
	public static void Run(string[] args)
	{
		string[][] catalogue = HostInputs.List("store", "missions:Missions:$1.99,survival:Survival:$1.99,missions_survival:Both modes:$2.99,multiplier_3x:Multiplier:$0.99,medals_50k:Medals:$2.99:consumable",
			"store entry", (string entry, out string[] f) => (f = entry.Split(':')).Length >= 3);
		Fresh(HostInputs.Get("lang", "en"));
		foreach (string[] f in catalogue)
			Store.RegisterProduct(f[0], f[1], f[1] + " for the bunker", f[2], f.Length > 3 ? ProductType.Consumable : ProductType.Durable);
		Store.SetListingFails(HostInputs.Get("listing", "") == "fail");

		// Items are listed once the listing is in; without one the wait gives up after 15 s.
		InAppList list = Open(17f);
		Console.WriteLine("store: listing " + (D39StoreAssets.itemsLoaded ? "loaded" : "failed") + ", owned: " + string.Join(",", D39StoreAssets.ownedItems)
			+ (InAppsInputManager.Locked ? ", modal: " + list.modalText.text.Replace("\n", " ") : ""));
		List<UIInAppItem> items = Items(list);
		foreach (UIInAppItem item in items)
			Console.WriteLine("  " + item.shopItem + ": " + item.name.text + " / " + item.description.text + " / " + item.price.text + (item.pickMe != null && item.pickMe.color.a > 0f ? " <- pick me" : ""));

		foreach (string id in HostInputs.Get("tap", "missions_survival").Split(','))
		{
			UIInAppItem item = items.FirstOrDefault(i => i.shopItem == id);
			bool locked = InAppList.Locked;
			item?.simulateTap();
			EngineLoop.Run(5, 0.1f);
			Console.WriteLine("tap " + id + ": " + (item == null ? "not listed" : locked ? "ignored, screen locked" : "purchase requested") + "; missions " + PlayerInfo.MissionsPurchased
				+ ", survival " + PlayerInfo.SurvivalPurchased + ", 3x " + PlayerInfo.Multiplier3xPurchased + ", medals " + PlayerInfo.PurchasedMedals);
		}
		TempPrefs.End();
	}

	// A clean engine and billing stand-in: fresh PlayerPrefs, nothing listed or owned, input open,
	// the player started.
	public static void Fresh(string lang)
	{
		EngineLoop.Reset();
		TempPrefs.Start("store-");
		PlayerPrefs.Reload();
		TextManager.language = lang;
		LevelInfo.currentLevel = null;
		Store.Reset();
		D39StoreAssets.ownedItems.Clear();
		D39StoreAssets.itemsLoaded = false;
		D39StoreAssets.wp8StoreData = null;
		D39StoreAssets.itemLoadingMsg = null;
		InAppsInputManager.Locked = false;
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
	}

	static T Script<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	// The in-app screen as the game builds it: opens it and steps frames of 0.1 s for the given seconds.
	public static InAppList Open(float seconds)
	{
		Screen.width = 640;
		Screen.height = 960;
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.orthographicSize = 480f;
		new GameObject("ScreenInfo").AddComponent<ScreenInfo>();
		GameObject fade = new GameObject("Fading");
		fade.AddComponent<PackedSprite>();
		fade.AddComponent<Fading>();
		UIToolkit ui = Script<UIToolkit>("UI");
		ui.texturePackerConfigName = "InAppsAtlas";
		ui.gameObject.SetActive(true);
		InAppsManager manager = Script<InAppsManager>("InApps");
		manager.uiManager = ui;
		manager.gameObject.SetActive(true);
		InAppList list = Script<InAppList>("InAppList");
		list.uiManager = ui;
		list.modalManager = ui;
		list.parent = list.transform;
		GameObject wait = new GameObject("Wait");
		wait.AddComponent<Renderer>();
		list.waitText = wait.AddComponent<TextMesh>();
		list.gameObject.SetActive(true);
		EngineLoop.Run((int)(seconds / 0.1f), 0.1f);
		return list;
	}

	public static List<UIInAppItem> Items(InAppList list)
	{
		var scrollable = (UIAbstractContainer)typeof(InAppList).GetField("scrollable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
		return scrollable.Children.OfType<UIInAppItem>().ToList();
	}
}
