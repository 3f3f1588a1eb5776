using System;
using System.Linq;
using System.Reflection;
using Prime31.WinPhoneStore;
using UnityEngine;

// Store and in-app screen: registers a catalogue (id:name:price[:consumable]) with the billing
// stand-in, opens the in-app screen, prints its items and taps the ones named; purchases answer unpaid.
//   game [store=missions:Missions:$1.99,medals_50k:Medals:$0.99:consumable] [tap=missions] [listing=fail]
static class GameStoreHost
{
	public static void Run(string[] args)
	{

		EngineLoop.Reset();
		PlayerPrefs.FilePath = System.IO.Path.GetTempFileName();
		PlayerPrefs.Reload();
		LevelInfo.currentLevel = null;
		Store.Reset();
		D39StoreAssets.ownedItems.Clear();
		D39StoreAssets.itemLoadingMsg = null;
		InAppsInputManager.Locked = false;
		foreach (string[] f in HostInputs.Get("store", "missions:Missions:$1.99,survival:Survival:$1.99,missions_survival:Both modes:$2.99,multiplier_3x:Multiplier:$0.99,medals_50k:Medals:$2.99:consumable")
			.Split(',').Select(p => p.Split(':')))
			Store.RegisterProduct(f[0], f[1], f[1] + " for the bunker", f[2], f.Length > 3 ? ProductType.Consumable : ProductType.Durable);
		Store.SetListingFails(HostInputs.Get("listing", "") == "fail");

		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographicSize = 480;
		camera.aspect = 640f / 960f;
		new GameObject("ScreenInfo").AddComponent<ScreenInfo>();
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		new GameObject("Fading", typeof(PackedSprite), typeof(Fading));
		GameObject scene = new GameObject("InApps");
		scene.SetActive(false);
		UIToolkit ui = scene.AddComponent<UIToolkit>();
		ui.texturePackerConfigName = "InAppsAtlas";
		scene.AddComponent<InAppsManager>().uiManager = ui;
		InAppList list = scene.AddComponent<InAppList>();
		list.uiManager = list.modalManager = ui;
		list.parent = scene.transform;
		list.waitText = new GameObject("Wait", typeof(MeshRenderer)).AddComponent<TextMesh>();
		scene.SetActive(true);
		// Items are listed once the listing is in; without one the wait gives up after 15 s.
		EngineLoop.Run(170, 0.1f);
		Console.WriteLine("store: listing " + (D39StoreAssets.itemsLoaded ? "loaded" : "failed") + ", owned: " + string.Join(",", D39StoreAssets.ownedItems)
			+ (InAppsInputManager.Locked ? ", modal: " + list.modalText.text.Replace("\n", " ") : ""));
		var scrollable = (UIAbstractContainer)typeof(InAppList).GetField("scrollable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
		var items = scrollable.Children.OfType<UIInAppItem>().ToList();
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
	}
}
