/// <summary>
/// Five unit activities, numbered from zero in declaration order, starting at Moving.
/// </summary>
public enum UnitActivityEnum
{
    Moving,
    Shooting,
    MovingAndShooting,
    Kamikaze,
    Truck
}
