/// <summary>
/// Names ten slots: two artillery, three machine gun, three special weapon, BUNKER_MOD and INAPPS.
/// </summary>
public enum SlotEnum
{
    ARTILLERY_L,
    ARTILLERY_R,
    MACHINE_GUN_L,
    MACHINE_GUN_C,
    MACHINE_GUN_R,
    SPECIAL_WEAPON_L,
    SPECIAL_WEAPON_C,
    SPECIAL_WEAPON_R,
    BUNKER_MOD,
    INAPPS
}
