using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the unit kinds by name, filled by UnitXmlLoader.
/// </summary>
public class UnitFactory : MonoBehaviour
{
	public static Dictionary<UnitNameEnum, UnitType> types = new Dictionary<UnitNameEnum, UnitType>();
	
	/// <summary>
	/// The sprite manager of the bunker's sprites (the scene object "BunkerSM"), or null when the
	/// scene has none.
	/// </summary>
	public static SpriteManager BunkerSM {
		get {
			GameObject go = GameObject.Find("BunkerSM");
			return go != null ? go.GetComponent<SpriteManager>() : null;
		}
	}
	
	protected internal UnitFactory(System.UIntPtr dummy) : base(dummy) {}
}
