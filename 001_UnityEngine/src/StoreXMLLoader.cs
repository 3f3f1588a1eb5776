/*
 * Load parses the Items document from XmlNetLoader into a dictionary keyed by each item's id
 * attribute. Each level element appends one entry to every per-level list, so index i of each list
 * is level i in document order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Reads the shop items from the Items file: one item element per ShopItem, one level element per
/// upgrade level.
/// </summary>
public class StoreXMLLoader
{
	public StoreXMLLoader()
	{
	}
	
	
	public Dictionary<string, ShopItem> Load()
	{
		XmlDocument doc = XmlNetLoader.GetXml("Items");
		
		Dictionary<string, ShopItem> items = new Dictionary<string, ShopItem>();
		foreach(XmlElement node in doc.GetElementsByTagName("item"))
		{
			ShopItem item = new ShopItem();
			item.id = node.GetAttribute("id");
			item.slot = (SlotTypeEnum)Enum.Parse(typeof(SlotTypeEnum), node.GetAttribute("slot"));
			foreach(XmlElement level in node.GetElementsByTagName("level"))
			{
				item.prices.Add(int.Parse(level.GetAttribute("price")));
				item.damageInf.Add(int.Parse(level.GetAttribute("damage_inf")));
				item.damageVeh.Add(int.Parse(level.GetAttribute("damage_veh")));
				// The floats parse with the invariant culture, so 0.5 reads the same under any
				// device locale.
				item.fireRates.Add(float.Parse(level.GetAttribute("fire_rate"), CultureInfo.InvariantCulture));
				item.damageAreas.Add(float.Parse(level.GetAttribute("damage_area"), CultureInfo.InvariantCulture));
				item.values.Add(float.Parse(level.GetAttribute("value"), CultureInfo.InvariantCulture));
			}
			// A later item with the same id replaces the earlier one.
			items[item.id] = item;
		}
		
		return items;
	}
	
	protected internal StoreXMLLoader(System.UIntPtr dummy) {}
}
