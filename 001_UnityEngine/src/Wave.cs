using System.Collections.Generic;

/// <summary>
/// One wave of a day: the units it sends and the day time it starts at. A wave with no units ends
/// the day.
/// </summary>
public class Wave
{
	public float startTime;
	
	public Dictionary<UnitNameEnum, int> units = new Dictionary<UnitNameEnum, int>();
	
	
	public Wave()
	{
	}
	
	
	public bool IsEndWave{ get{ return units.Count == 0; } }
	
	protected internal Wave(System.UIntPtr dummy) {}
}
