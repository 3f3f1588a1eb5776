/// <summary>
/// Two firing modes, with Single as the zero default value.
/// </summary>
public enum FireTypeEnum
{
    Single,
    Sustained
}
