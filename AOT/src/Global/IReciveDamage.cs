/// <summary>
/// Implemented by anything that takes damage, given as an amount.
/// </summary>
public interface IReciveDamage
{
    void ReciveDamage(float damage);
}
