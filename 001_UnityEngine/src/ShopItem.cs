using System.Collections.Generic;

/// <summary>
/// A shop item as StoreXMLLoader reads it: the kind of slot it fits and its figures for each
/// upgrade level, level 0 first.
/// </summary>
public class ShopItem
{
	public string id;
	public SlotTypeEnum slot;
	
	public List<int> prices = new List<int>();
	public List<int> damageInf = new List<int>();
	public List<int> damageVeh = new List<int>();
	public List<float> fireRates = new List<float>();
	public List<float> damageAreas = new List<float>();
	public List<float> values = new List<float>();
	
	
	public int PriceAtLevel(int level){ return prices[level]; }
	public int DamageInfAtLevel(int level){ return damageInf[level]; }
	public int DamageVehAtLevel(int level){ return damageVeh[level]; }
	public float FireRateAtLevel(int level){ return fireRates[level]; }
	public float DamageAreaAtLevel(int level){ return damageAreas[level]; }
	public float ValueAtLevel(int level){ return values[level]; }
}
