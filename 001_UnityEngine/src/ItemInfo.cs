using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The shop items, read on first use from the Items file through StoreXMLLoader.
/// </summary>
public class ItemInfo : MonoBehaviour
{
	protected static Dictionary<string, ShopItem> items;
	
	
	// Null for an unknown id.
	public static ShopItem GetById(string id)
	{
		if(items == null)
		{
			items = new StoreXMLLoader().Load();
		}
		
		ShopItem item;
		items.TryGetValue(id, out item);
		return item;
	}
	
	protected internal ItemInfo(System.UIntPtr dummy) : base(dummy) {}
}
