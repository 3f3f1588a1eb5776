// Stand-in for the Prime31 WinPhoneStore plugin: a billing service that sells only the products the host registered.
// The host registers its catalogue with Store.RegisterProduct(productId, name, description, formattedPrice, productType) and may make
// listing loads fail with Store.SetListingFails(true). A purchase answers unpaid (no receipt, an error, no licence) and every licence is
// inactive, unless a test's own call sets Store.SetPurchaseAnswer(true) or Store.SetLicenseActive(productId, true). Store.Reset() empties it.
using System;
using System.Collections.Generic;

namespace Prime31.WinPhoneStore
{
	public enum ProductType { Durable, Consumable }


	public class ProductListing
	{
		public string productId;
		public string name;
		public string description;
		public string formattedPrice;
		public ProductType productType;
	}


	public class ListingInformation
	{
		public Dictionary<string, ProductListing> productListings;
	}


	public class ProductLicense
	{
		public string productId;
		public bool isActive;
	}


	public class LicenseInformation
	{
		public Dictionary<string, ProductLicense> productLicenses;
	}


	public static class Store
	{
		static readonly Dictionary<string, ProductListing> _catalogue = new Dictionary<string, ProductListing>();
		static readonly HashSet<string> _activeLicenses = new HashSet<string>();
		static bool _listingFails;
		static bool _purchasesPaid;

		public static void RegisterProduct( string productId, string name, string description, string formattedPrice, ProductType productType )
		{
			_catalogue[productId] = new ProductListing { productId = productId, name = name, description = description, formattedPrice = formattedPrice, productType = productType };
		}

		public static void SetListingFails( bool fails )
		{
			_listingFails = fails;
		}

		/// <summary>
		/// For tests only: whether the next purchases are answered as paid.
		/// </summary>
		public static void SetPurchaseAnswer( bool paid )
		{
			_purchasesPaid = paid;
		}

		/// <summary>
		/// For tests only: sets a registered product's licence active or inactive.
		/// </summary>
		public static void SetLicenseActive( string productId, bool active )
		{
			if( !active )
				_activeLicenses.Remove( productId );
			else if( _catalogue.ContainsKey( productId ) )
				_activeLicenses.Add( productId );
		}

		public static void Reset()
		{
			_catalogue.Clear();
			_activeLicenses.Clear();
			_listingFails = false;
			_purchasesPaid = false;
		}

		/// <summary>
		/// Answers with the registered products, or with null when loads are set to fail.
		/// </summary>
		public static void loadListingInformation( Action<ListingInformation> completionHandler )
		{
			if( _listingFails )
			{
				completionHandler( null );
				return;
			}
			completionHandler( new ListingInformation { productListings = new Dictionary<string, ProductListing>( _catalogue ) } );
		}

		/// <summary>
		/// One licence per registered product, active only where a paid purchase or a test made it so.
		/// </summary>
		public static LicenseInformation getLicenseInformation()
		{
			var licenses = new Dictionary<string, ProductLicense>();
			foreach( var product in _catalogue.Values )
				licenses[product.productId] = new ProductLicense { productId = product.productId, isActive = _activeLicenses.Contains( product.productId ) };
			return new LicenseInformation { productLicenses = licenses };
		}

		/// <summary>
		/// Answers (receipt, null) for a paid purchase of a registered product and makes its licence active;
		/// otherwise (null, error) and no licence changes.
		/// </summary>
		public static void requestProductPurchase( string productId, Action<string, Exception> completionHandler )
		{
			if( !_catalogue.ContainsKey( productId ) )
			{
				completionHandler( null, new ArgumentException( "Unknown product: " + productId ) );
				return;
			}
			if( !_purchasesPaid )
			{
				completionHandler( null, new InvalidOperationException( "The purchase of " + productId + " was not paid." ) );
				return;
			}
			_activeLicenses.Add( productId );
			completionHandler( "<Receipt><ProductReceipt ProductId=\"" + productId + "\" /></Receipt>", null );
		}

		/// <summary>
		/// A fulfilled consumable's licence ends, so it can be bought again.
		/// </summary>
		public static void reportProductFulfillment( string productId )
		{
			ProductListing product;
			if( _catalogue.TryGetValue( productId, out product ) && product.productType == ProductType.Consumable )
				_activeLicenses.Remove( productId );
		}
	}
}
