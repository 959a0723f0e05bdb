/*
 * Stats that skill functions can multiply: defense and attack power.
 */
namespace Stats
{
    public enum Stat
    {
        defense,
        attackPower
    }
}
