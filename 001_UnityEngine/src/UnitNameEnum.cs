/// <summary>
/// Lists unit names, grouped by comments into infantry, tanks, trucks and bunker entries, and
/// ending with NONE. Values follow declaration order, so inserting an entry shifts every later
/// value.
/// </summary>
public enum UnitNameEnum
{
    //Infantry
    SOLDIER_1,
    SOLDIER_2,
    SOLDIER_3,
    SOLDIER_4,
    SOLDIER_5,
    GRENADIER,
    BAZOOKA,
    MORTAR,
    KAMIKAZE,

    //Tanks
    TANK_1,
    TANK_2,
    TANK_3,
    TANK_4,
    TANK_5,
    TANK_6,
    ARMOURED_1,
    ARMOURED_2,
    JEEP_1,
    JEEP_2,

    //Trucks
    TRUCK_1,
    TRUCK_2,
    KAMIKAZE_TRUCK_1,

    //Bunker
    MOUNTED_1,
    MOUNTED_2,
    UNIT_GROUP,
    
    NONE
}
