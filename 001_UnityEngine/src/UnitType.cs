/// <summary>
/// One unit kind as UnitXmlLoader reads it from UnitTypes.xml; UnitFactory.types holds one per
/// UnitNameEnum. Medal chances are percentages.
/// </summary>
public class UnitType
{
	public UnitNameEnum name = UnitNameEnum.NONE;
	public UnitTypeEnum type;
	public UnitActivityEnum activity;
	public FireTypeEnum fireType;
	
	public int baseLife;
	public int baseDamage;
	public float baseSpeed;
	
	// Seconds between shots (or moves); both XML names set it.
	public float moveTime;
	public float shootingDuration;
	public float damageFrequency;
	public float prepareShootTime;
	public float reloadTime;
	public int shotCount;
	
	public int specialDamage;
	public int explDmgInfantry;
	public int explDmgVehicle;
	public float explRadius;
	
	public int bronzeMedalChance;
	public int silverMedalChance;
	public int goldMedalChance;
	
	public UnitType() {}
	
	protected internal UnitType(System.UIntPtr dummy) {}
}
