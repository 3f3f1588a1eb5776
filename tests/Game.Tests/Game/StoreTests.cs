using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31.WinPhoneStore;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The in-app screen as the game builds it, over the billing stand-in with nothing paid.
	static class StoreScene
	{
		public static void Fresh()
		{
			ProgressScene.Fresh();
			Store.Reset();
			D39StoreAssets.ownedItems.Clear();
			D39StoreAssets.itemsLoaded = false;
			D39StoreAssets.wp8StoreData = null;
			D39StoreAssets.itemLoadingMsg = null;
			InAppsInputManager.Locked = false;
			ProgressScene.Player();
		}

		public static void Catalogue()
		{
			Store.RegisterProduct("missions", "Missions", "All missions", "$1.99", ProductType.Durable);
			Store.RegisterProduct("survival", "Survival", "Survival mode", "$1.99", ProductType.Durable);
			Store.RegisterProduct("missions_survival", "Missions and survival", "Both modes", "$2.99", ProductType.Durable);
			Store.RegisterProduct("medals_50k", "Medal pack", "15000 medals", null, ProductType.Consumable);
			Store.RegisterProduct("isotonic", "Isotonic", "A drink", "$0.99", ProductType.Consumable);
		}

		static T Script<T>(string name) where T : MonoBehaviour
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		// Opens the screen and steps frames until its items are listed or the wait gives up.
		public static InAppList Open(float seconds)
		{
			Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.orthographicSize = 480f;
			cam.aspect = 640f / 960f;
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
			wait.AddComponent<MeshRenderer>();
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

		// Whether the "please wait" text's colour still changes over the next two frames.
		public static bool WaitPulses(InAppList list)
		{
			Material m = list.waitText.renderer.material;
			Color a = m.color;
			EngineLoop.Step(0.1f);
			Color b = m.color;
			EngineLoop.Step(0.1f);
			return a != b || b != m.color;
		}
	}

	public class StoreTests
	{
		[Fact]
		public void G7_ListingLoadsAndActiveLicencesRestoreNonConsumables()
		{
			StoreScene.Fresh();
			StoreScene.Catalogue();
			Store.SetLicenseActive("survival", true);
			Store.SetLicenseActive("isotonic", true);
			D39StoreAssets.Load();
			Assert.True(D39StoreAssets.itemsLoaded);
			Assert.True(D39StoreAssets.IsItemOwned("survival"));
			Assert.False(D39StoreAssets.IsItemOwned("isotonic"));
			Assert.False(D39StoreAssets.IsItemOwned("missions"));
			Assert.True(D39StoreAssets.PurchasedAnything());

			Assert.Equal("MISSIONS AND SURVIVAL", D39StoreAssets.GetName("missions_survival"));
			Assert.Equal("ALL MISSIONS", D39StoreAssets.GetDescription("missions"));
			Assert.Equal("$2.99", D39StoreAssets.GetPriceString("missions_survival"));
			Assert.Equal("$1.99", D39StoreAssets.GetCurrency("survival"));
			Assert.Equal("-", D39StoreAssets.GetPriceString("medals_50k"));
			Assert.Equal("-", D39StoreAssets.GetName(null));
			Assert.Equal("-", D39StoreAssets.GetCurrency(null));
			Assert.Equal(-1, D39StoreAssets.GetPrice("missions"));
			Assert.Equal(15000, D39StoreAssets.GetItemAmount("medals_50k"));
			Assert.Equal(0, D39StoreAssets.GetItemAmount("missions"));
			Assert.Equal("medals_125k", D39StoreAssets.GetCurrencyPacks()[0]);
			Assert.Contains("multiplier_3x", D39StoreAssets.GetNonConsumableItems());

			D39StoreAssets.SetItemOwned("survival", false);
			Assert.False(D39StoreAssets.PurchasedAnything());
			// No purchase check passes on ownership alone.
			D39StoreAssets.SetItemOwned("missions");
			Assert.False(PlayerInfo.MissionsPurchased);
		}

		[Fact]
		public void FailedListingLoadLeavesNoListingAndUnknownProductsHaveNone()
		{
			StoreScene.Fresh();
			StoreScene.Catalogue();
			D39StoreAssets.Load();
			Assert.Throws<KeyNotFoundException>(() => D39StoreAssets.GetName("multiplier_3x"));
			Store.SetListingFails(true);
			D39StoreAssets.Load();
			Assert.False(D39StoreAssets.itemsLoaded);
			Assert.Null(D39StoreAssets.wp8StoreData);
		}

		[Fact]
		public void G8_ScreenListsItemsPulsesThePickAndAnUnpaidTapBuysNothing()
		{
			StoreScene.Fresh();
			StoreScene.Catalogue();
			InAppList list = StoreScene.Open(1f);
			List<UIInAppItem> items = StoreScene.Items(list);
			// Listed non-consumables first, then packs; the multiplier has no listing.
			Assert.Equal(new[] { "missions", "survival", "missions_survival", "medals_50k" }, items.Select(i => i.shopItem));
			Assert.Equal("MISSIONS", items[0].name.text);
			Assert.Equal("ALL MISSIONS", items[0].description.text);
			Assert.Equal("$1.99", items[0].price.text);
			Assert.Equal("-", items[3].price.text);
			Assert.Same(items[0], items[0].icon.parentUIObject);
			Assert.False(list.waitText.gameObject.activeSelf);
			Assert.False(StoreScene.WaitPulses(list));
			Assert.False(InAppList.Locked);
			// The combined pack's pick-me marker pulses; the medal pack's stays hidden.
			Assert.True(items[2].pickMe.color.a > 0f);
			Assert.Equal(0f, items[3].pickMe.color.a);

			items[2].simulateTap();
			EngineLoop.Run(5, 0.1f);
			Assert.True(InAppList.Locked);
			Assert.False(PlayerInfo.MissionsPurchased);
			Assert.False(PlayerInfo.SurvivalPurchased);
			Assert.False(D39StoreAssets.IsItemOwned("missions_survival"));
		}

		[Fact]
		public void PaidPurchaseIsGrantedAndTheListReloadsWithoutOwnedPacks()
		{
			StoreScene.Fresh();
			StoreScene.Catalogue();
			Store.RegisterProduct("multiplier_3x", "Multiplier", "3x medals", "$0.99", ProductType.Durable);
			InAppList list = StoreScene.Open(1f);
			Store.SetPurchaseAnswer(true);
			StoreScene.Items(list).First(i => i.shopItem == "missions_survival").simulateTap();
			Assert.True(PlayerInfo.MissionsPurchased);
			Assert.True(PlayerInfo.SurvivalPurchased);
			Assert.True(InAppsInputManager.Locked);
			Assert.StartsWith("Thank you", list.modalText.text);

			// The one-button modal's OK hides it and the list reloads.
			list.SendMessage("OnModalYesTouchUp", (UIButton)null);
			EngineLoop.Run(10, 0.1f);
			Assert.False(InAppsInputManager.Locked);
			List<UIInAppItem> items = StoreScene.Items(list);
			Assert.Equal(new[] { "multiplier_3x", "medals_50k" }, items.Select(i => i.shopItem));
			Assert.True(items[0].pickMe.color.a > 0f);

			StoreScene.Items(list)[1].simulateTap();
			Assert.Equal(15000, PlayerInfo.Score);
			Assert.Equal(15000, PlayerInfo.PurchasedMedals);
		}

		[Fact]
		public void WithNoListingTheWaitTimesOutIntoAOneButtonModal()
		{
			StoreScene.Fresh();
			StoreScene.Catalogue();
			Store.SetListingFails(true);
			InAppList list = StoreScene.Open(5f);
			Assert.True(list.waitText.gameObject.activeSelf);
			Assert.True(StoreScene.WaitPulses(list));
			Assert.Empty(StoreScene.Items(list));
			EngineLoop.Run(110, 0.1f);
			Assert.False(list.waitText.gameObject.activeSelf);
			Assert.False(StoreScene.WaitPulses(list));
			Assert.StartsWith("No Internet", list.modalText.text);
			Assert.True(InAppsInputManager.Locked);
			Assert.Null(D39StoreAssets.itemLoadingMsg);
		}

		[Fact]
		public void LeavingTheScreenWhileWaitingStopsTheWaitPulse()
		{
			StoreScene.Fresh();
			Store.SetListingFails(true);
			InAppList list = StoreScene.Open(1f);
			Object.Destroy(list.gameObject);
			EngineLoop.Step(0.1f);
			Assert.False(StoreScene.WaitPulses(list));
		}
	}
}
