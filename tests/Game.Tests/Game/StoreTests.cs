/*
 * Exercises the in-app store layer on top of the WinPhoneStore Store class: products are
 * registered, licences and purchase answers are set on Store, and D39StoreAssets and the InAppList
 * screen are checked against them. Each test starts from GameStoreHost.Fresh and registers a
 * catalogue. It then either calls D39StoreAssets.Load directly or opens the screen with
 * GameStoreHost.Open and steps EngineLoop so that loading, waiting and modals play out. Listing
 * failure, licences and purchase answers are all settings on Store, so the order of these calls
 * before Load or Open decides what the screen sees.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31.WinPhoneStore;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The catalogue the store tests register, and how the in-app screen's wait text is watched.
	static class StoreScene
	{
		public static void Catalogue()
		{
			// Three durables and two consumables. The medal pack has a null price, which the tests
			// read back as "-".
			Store.RegisterProduct("missions", "Missions", "All missions", "$1.99", ProductType.Durable);
			Store.RegisterProduct("survival", "Survival", "Survival mode", "$1.99", ProductType.Durable);
			Store.RegisterProduct("missions_survival", "Missions and survival", "Both modes", "$2.99", ProductType.Durable);
			Store.RegisterProduct("medals_50k", "Medal pack", "15000 medals", null, ProductType.Consumable);
			Store.RegisterProduct("isotonic", "Isotonic", "A drink", "$0.99", ProductType.Consumable);
		}

		// Whether the "please wait" text's colour still changes over the next two frames.
		public static bool WaitPulses(InAppList list)
		{
			// The colour is read, then compared across two 0.1 s steps. A change across either
			// step counts as pulsing.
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
		public void ListingLoadsAndActiveLicencesRestoreNonConsumables()
		{
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			// Licences are switched on before Load so that Load can restore them. Durable survival
			// comes back as owned; consumable isotonic does not.
			Store.SetLicenseActive("survival", true);
			Store.SetLicenseActive("isotonic", true);
			D39StoreAssets.Load();
			Assert.True(D39StoreAssets.itemsLoaded);
			Assert.True(D39StoreAssets.IsItemOwned("survival"));
			Assert.False(D39StoreAssets.IsItemOwned("isotonic"));
			Assert.False(D39StoreAssets.IsItemOwned("missions"));
			Assert.True(D39StoreAssets.PurchasedAnything());

			// Names and descriptions come back in upper case, and a null price or null id gives
			// "-". GetPrice gives -1 for missions, and the medal pack's amount is 15000.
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
			// medals_125k and multiplier_3x are not registered here, so these two lists do not
			// come from the Store listing.
			Assert.Equal("medals_125k", D39StoreAssets.GetCurrencyPacks()[0]);
			Assert.Contains("multiplier_3x", D39StoreAssets.GetNonConsumableItems());

			D39StoreAssets.SetItemOwned("survival", false);
			Assert.False(D39StoreAssets.PurchasedAnything());
			// No purchase check passes on ownership alone.
			D39StoreAssets.SetItemOwned("missions");
			Assert.False(PlayerInfo.MissionsPurchased);

			// A listing without the combined pack still restores the licences.
			Store.Reset();
			Store.RegisterProduct("survival", "Survival", "Survival mode", "$1.99", ProductType.Durable);
			Store.SetLicenseActive("survival", true);
			D39StoreAssets.Load();
			Assert.True(D39StoreAssets.IsItemOwned("survival"));
		}

		[Fact]
		public void FailedListingLoadLeavesNoListingAndUnknownProductsHaveNone()
		{
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			D39StoreAssets.Load();
			// multiplier_3x is missing from this catalogue, so the name lookup throws
			// KeyNotFoundException instead of giving "-".
			Assert.Throws<KeyNotFoundException>(() => D39StoreAssets.GetName("multiplier_3x"));
			// A failing second Load clears the first result: itemsLoaded goes false and
			// wp8StoreData null.
			Store.SetListingFails(true);
			D39StoreAssets.Load();
			Assert.False(D39StoreAssets.itemsLoaded);
			Assert.Null(D39StoreAssets.wp8StoreData);
		}

		[Fact]
		public void ScreenListsItemsPulsesThePickAndAnUnpaidTapBuysNothing()
		{
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			InAppList list = GameStoreHost.Open(1f);
			List<UIInAppItem> items = GameStoreHost.Items(list);
			// Listed non-consumables first, then packs; the multiplier has no listing.
			Assert.Equal(new[] { "missions", "survival", "missions_survival", "medals_50k" }, items.Select(i => i.shopItem));
			Assert.Equal("MISSIONS", items[0].name.text);
			Assert.Equal("ALL MISSIONS", items[0].description.text);
			Assert.Equal("$1.99", items[0].price.text);
			Assert.Equal("-", items[3].price.text);
			// The item is its icon's UI parent, and the item's own parent is the list frame.
			Assert.Same(items[0], items[0].icon.parentUIObject);
			// The list sits inside the screen the host set, which the camera follows.
			UIObject frame = items[0].parentUIObject;
			Assert.InRange(frame.position.x, 0f, Screen.width - frame.width);
			Assert.False(list.waitText.gameObject.activeSelf);
			Assert.False(StoreScene.WaitPulses(list));
			Assert.False(InAppList.Locked);
			// The combined pack's pick-me marker pulses; the medal pack's stays hidden.
			Assert.True(items[2].pickMe.color.a > 0f);
			Assert.Equal(0f, items[3].pickMe.color.a);

			// No purchase answer is set on Store here, so after the tap the screen stays locked
			// through the half second stepped and nothing is granted.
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
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			// Registering the multiplier lets it appear once the list reloads.
			Store.RegisterProduct("multiplier_3x", "Multiplier", "3x medals", "$0.99", ProductType.Durable);
			InAppList list = GameStoreHost.Open(1f);
			Store.SetPurchaseAnswer(true);
			// With a true answer, the combined pack grants missions and survival at once, and the
			// thank-you modal locks input.
			GameStoreHost.Items(list).First(i => i.shopItem == "missions_survival").simulateTap();
			Assert.True(PlayerInfo.MissionsPurchased);
			Assert.True(PlayerInfo.SurvivalPurchased);
			Assert.True(InAppsInputManager.Locked);
			Assert.StartsWith("Thank you", list.modalText.text);

			// The one-button modal's OK hides it and the list reloads.
			((UIButton)typeof(InAppList).GetField("yesBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list)).simulateTap();
			EngineLoop.Run(10, 0.1f);
			Assert.False(InAppsInputManager.Locked);
			List<UIInAppItem> items = GameStoreHost.Items(list);
			// The owned durables drop out after the reload, and the multiplier, now first, carries
			// the pulsing pick-me marker.
			Assert.Equal(new[] { "multiplier_3x", "medals_50k" }, items.Select(i => i.shopItem));
			Assert.True(items[0].pickMe.color.a > 0f);

			// Buying the medal pack adds its 15000 to both the score and the purchased-medal
			// total.
			GameStoreHost.Items(list)[1].simulateTap();
			Assert.Equal(15000, PlayerInfo.Score);
			Assert.Equal(15000, PlayerInfo.PurchasedMedals);
		}

		[Fact]
		public void WithNoListingTheWaitTimesOutIntoAOneButtonModal()
		{
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			Store.SetListingFails(true);
			// While the listing keeps failing, the wait text is shown and pulses. 110 steps of 0.1
			// s (11 s) run it into the timeout, after which the pulse stops, a No Internet modal
			// locks input and the loading message is cleared.
			InAppList list = GameStoreHost.Open(5f);
			Assert.True(list.waitText.gameObject.activeSelf);
			Assert.True(StoreScene.WaitPulses(list));
			Assert.Empty(GameStoreHost.Items(list));
			EngineLoop.Run(110, 0.1f);
			Assert.False(list.waitText.gameObject.activeSelf);
			Assert.False(StoreScene.WaitPulses(list));
			Assert.StartsWith("No Internet", list.modalText.text);
			Assert.True(InAppsInputManager.Locked);
			Assert.Null(D39StoreAssets.itemLoadingMsg);
		}

		[Fact]
		public void WithoutTheCombinedPackTheListLoadsAndReloads()
		{
			GameStoreHost.Fresh("en");
			Store.RegisterProduct("missions", "Missions", "All missions", "$1.99", ProductType.Durable);
			Store.RegisterProduct("survival", "Survival", "Survival mode", "$1.99", ProductType.Durable);
			InAppList list = GameStoreHost.Open(1f);
			Assert.False(InAppList.Locked);
			// LoadItemsStatic reloads the open list; after a second of steps the same two durables
			// are listed again.
			InAppList.LoadItemsStatic();
			EngineLoop.Run(10, 0.1f);
			Assert.Equal(new[] { "missions", "survival" }, GameStoreHost.Items(list).Select(i => i.shopItem));
		}

		[Fact]
		public void TheModalTextIsWidenedOnceOnAWiderScreen()
		{
			GameStoreHost.Fresh("en");
			StoreScene.Catalogue();
			InAppList list = GameStoreHost.Open(1f);
			// 720 wide instead of the layout's 640.
			Camera.main.aspect = 0.75f;
			// ScreenInfo is rebuilt after the aspect change, so the wider screen is in effect
			// before the modal opens.
			Object.Destroy(GameObject.Find("ScreenInfo"));
			EngineLoop.Step(0.1f);
			new GameObject("ScreenInfo").AddComponent<ScreenInfo>();
			// The first modal widens x to 720 / 640 = 1.125 times y. The second modal keeps that
			// same x, so the widening is not applied twice.
			InAppList.ShowModal("First", null);
			float shown = list.modalText.localScale.x;
			InAppList.HideModal();
			InAppList.ShowModal("Second", null);
			Assert.Equal(list.modalText.localScale.y * 1.125f, shown, 3);
			Assert.Equal(shown, list.modalText.localScale.x);
		}

		[Fact]
		public void LeavingTheScreenWhileWaitingStopsTheWaitPulse()
		{
			GameStoreHost.Fresh("en");
			Store.SetListingFails(true);
			InAppList list = GameStoreHost.Open(1f);
			// The failing listing keeps the screen waiting; destroying it must stop the pulse
			// within the next steps.
			Object.Destroy(list.gameObject);
			EngineLoop.Step(0.1f);
			Assert.False(StoreScene.WaitPulses(list));
		}
	}
}
