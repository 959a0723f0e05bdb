/*
 * Weapon kinds; the enemies' claws and knife are Melee.
 */
namespace TH.Inventory.Weapon
{
    public enum WeaponType
    {
        Handgun,
        Rifle,
        Shotgun,
        SubMachineGun,
        MachineGun,
        Melee
    }
}
