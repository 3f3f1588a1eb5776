/// <summary>
/// Six slot categories, with LOCKED and NONE after the four equipment kinds.
/// </summary>
public enum SlotTypeEnum
{
    MACHINE_GUN,
    SPECIAL_WEAPON,
    ARTILLERY,
    BUNKER_MOD,
    LOCKED,
    NONE
}
