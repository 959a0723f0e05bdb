/*
 * Item categories; FirstItems never makes an enemyWeapon a default.
 */
namespace TH.DAO
{
    public enum ItemType
    {
        weapon,
        enemyWeapon,
        granade,
        ammo,
        currency
    }
}
