using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sizes shared by scene elements: the sprite size of each unit kind, which BaseUnit.FixSize
/// restores.
/// </summary>
public static class ElementStorage
{
	public static Dictionary<UnitNameEnum, Vector2> sizeLookup = new Dictionary<UnitNameEnum, Vector2>();
}
