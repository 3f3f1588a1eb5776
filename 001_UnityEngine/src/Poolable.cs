/// <summary>
/// Marks an object kept in a pool. Only the script binding names it, and it creates none.
/// </summary>
public interface Poolable
{
}
