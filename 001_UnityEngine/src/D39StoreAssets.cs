/*
 * Keeps the game's store catalogue and purchase state for the Windows Phone store plugin. Load
 * asks the store for listing data, and its callback stores the listings, sets itemsLoaded and then
 * restores owned products from the license information. The restore step and SetItemOwned fill the
 * shared static ownedItems list, which IsItemOwned and PurchasedAnything read. The name, price and
 * description getters read the stored listings, so they need a successful Load before any call.
 * The remaining methods return fixed product id lists and medal amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31.WinPhoneStore;

public class D39StoreAssets {
    /// <summary>
    /// Becomes true only once the listing callback receives non-null listings; Load clears it
    /// first, so a reload still in progress reads as not loaded.
    /// </summary>
    public static bool itemsLoaded = false;
	public static string itemLoadingMsg = null;

    public const string ISOTONIC_ID = "isotonic";
    public const string TEAMS_UNLOCK_ID = "teams_unlock";
    public const string SUPER_PACK_ID = "superpack1";
    public const string BALLS_PACK_ID = "ballspack1";

    public const string MEDAL_CURRENCY_ITEM_ID = "currency_medal";

    public const string MEDAL_PACK_10K_PRODUCT_ID = "medals_10k";
    public const string MEDAL_PACK_25K_PRODUCT_ID = "medals_25k";
    public const string MEDAL_PACK_50K_PRODUCT_ID = "medals_50k";
    public const string MEDAL_PACK_80K_PRODUCT_ID = "medals_80k";
    public const string MEDAL_PACK_125K_PRODUCT_ID = "medals_125k";

    
    public const string MISSIONS_PRODUCT_ID = "missions";
    public const string SURVIVAL_PRODUCT_ID = "survival";
    public const string MISSIONS_SURVIVAL_PRODUCT_ID = "missions_survival";
    public const string MULTIPLIER_3X_PRODUCT_ID = "multiplier_3x";

    /// <summary>
    /// Product ids marked owned, filled by WP8_RestorePurchases and SetItemOwned; the Contains
    /// guard when adding means each id appears at most once.
    /// </summary>
    public static List<String> ownedItems = new List<String>();
    public static Prime31.WinPhoneStore.ListingInformation wp8StoreData = null;
    /// <summary>
    /// Quietly returns if the store gives no license data. Active licenses are marked owned except
    /// consumables, so an active isotonic license never enters ownedItems.
    /// </summary>
    public static void WP8_RestorePurchases() {
        var data = Store.getLicenseInformation();
        if( data == null || data.productLicenses == null )
            return;

        var productLicences = data.productLicenses;
        foreach( var license in productLicences ) {
            if( license.Value.isActive && !IsItemConsumable( license.Value.productId ) )
                SetItemOwned( license.Value.productId );
        }
    }
    /// <summary>
    /// The listing request is asynchronous; its result arrives in _loadListingSuccessful, not on
    /// return from this call.
    /// </summary>
    public static void Load () {
	itemsLoaded = false;
        Debug.Log("laduje...");
        Store.loadListingInformation( _loadListingSuccessful );
    }

    /// <summary>
    /// The listing is stored even when null, so later getters see the failed result. Restoring
    /// purchases runs only after listings exist; the missions_survival lookup is only logged.
    /// </summary>
    static void _loadListingSuccessful( ListingInformation listingInfo ) {
        wp8StoreData = listingInfo;

        if( wp8StoreData == null || wp8StoreData.productListings == null ) {
            itemsLoaded = false;
            Debug.Log("nie udalo sie zaladowac");
            return;
        }
        else {
            itemsLoaded = true;
            Debug.Log(wp8StoreData);
            Debug.Log(wp8StoreData.productListings);
            ProductListing missionsSurvival;
            wp8StoreData.productListings.TryGetValue(MISSIONS_SURVIVAL_PRODUCT_ID, out missionsSurvival);
            Debug.Log(missionsSurvival);
            Debug.Log("zaladowane!!!!");
            WP8_RestorePurchases();
        }

    }
    public int GetVersion () {
        return 1;
    }

    /// <summary>
    /// Ordered from the largest pack id to the smallest.
    /// </summary>
    public static string [] GetCurrencyPacks () {
        return new string [] { MEDAL_PACK_125K_PRODUCT_ID, MEDAL_PACK_80K_PRODUCT_ID, MEDAL_PACK_50K_PRODUCT_ID, MEDAL_PACK_25K_PRODUCT_ID, MEDAL_PACK_10K_PRODUCT_ID };
    }

    public static string[] GetNonConsumableItems() {
        return new string[] { 
            MISSIONS_PRODUCT_ID, 
            SURVIVAL_PRODUCT_ID,
            MISSIONS_SURVIVAL_PRODUCT_ID,
            MULTIPLIER_3X_PRODUCT_ID                      
        };
    }

    public static string [] GetAllItems () {
        return new string [] {
            SUPER_PACK_ID,
            ISOTONIC_ID,
            TEAMS_UNLOCK_ID,
            BALLS_PACK_ID
        };
    }

    public static string [] GetConsumableItems () {
        return new string [] { ISOTONIC_ID };
    }

    /// <summary>
    /// Linear search of the consumable list; only "isotonic" matches, so "missions" or an unknown
    /// id returns false.
    /// </summary>
    public static bool IsItemConsumable ( string item ) {
        var consumables = GetConsumableItems();
        int idx = Array.IndexOf( consumables, item );
        if( idx > -1 )
            return true;

        return false;
    }
    public static double GetPrice ( string item_id ) {
        return -1;
    }
    /// <summary>
    /// Needs a loaded listing. A null id or a listing with no formatted price both give "-".
    /// </summary>
    public static string GetPriceString ( string item_id ) {
        if (item_id == null)
            return "-";
        ProductListing productListing = wp8StoreData.productListings[item_id];
        if (productListing.formattedPrice == null)
            return "-";

        return productListing.formattedPrice;
    }

    /// <summary>
    /// Maps a pack id to a fixed medal count, such as medals_10k to 5000 or medals_125k to 35000;
    /// any other id, including null, gives 0.
    /// </summary>
    public static int GetItemAmount ( string item_id ) {
        switch( item_id ) {
            case MEDAL_PACK_10K_PRODUCT_ID:
                return 5000;
            case MEDAL_PACK_25K_PRODUCT_ID:
                return 8000;
            case MEDAL_PACK_50K_PRODUCT_ID:
                return 15000;
            case MEDAL_PACK_80K_PRODUCT_ID:
                return 25000;
            case MEDAL_PACK_125K_PRODUCT_ID:
                return 35000;
        }

        return 0;
    }

    public static bool ItemExists ( string item_id ) {
        return false;
    }

    /// <summary>
    /// Returns the same formattedPrice text as GetPriceString, with the same "-" fallbacks.
    /// </summary>
    public static string GetCurrency ( string item_id ) {
        if (item_id == null)
            return "-";
        ProductListing productListing = wp8StoreData.productListings[item_id];
        if (productListing.formattedPrice == null)
            return "-";

        return productListing.formattedPrice;
    }

    /// <summary>
    /// Upper-cases the store name, so "Missions" shows as "MISSIONS"; a null id or null name gives
    /// "-".
    /// </summary>
    public static string GetName ( string item_id ) {
        Debug.Log(item_id);
        if (item_id == null)
            return "-";
        ProductListing productListing = wp8StoreData.productListings[item_id];
        if (productListing.name == null)
            return "-";

        return productListing.name.ToUpper();
    }

    /// <summary>
    /// Same lookup and "-" fallbacks as GetName, upper-casing the description.
    /// </summary>
    public static string GetDescription ( string item_id ) {
        if (item_id == null)
            return "-";
        ProductListing productListing = wp8StoreData.productListings[item_id];
        if (productListing.description == null)
            return "-";

        return productListing.description.ToUpper();
    }

    /// <summary>
    /// Passing owned as false removes the id. Since adding never duplicates, one Remove call clears
    /// it fully.
    /// </summary>
    public static void SetItemOwned ( string item, bool owned = true ) {
        if( !owned ) {
            ownedItems.Remove( item );
        } else {
            if( !ownedItems.Contains( item ) )
                ownedItems.Add( item );
        }
    }
    public static bool IsItemOwned(string item) {
        return ownedItems.Contains(item);
    }

    /// <summary>
    /// Counts any owned product, consumable or not, as a purchase.
    /// </summary>
    public static bool PurchasedAnything () {
        if( ownedItems == null )
            return false;

        return ownedItems.Count > 0;
    }
}
