/// <summary>
/// Two unit categories, with Infantry as the zero default value.
/// </summary>
public enum UnitTypeEnum
{
    Infantry,
    Vehicle
}
