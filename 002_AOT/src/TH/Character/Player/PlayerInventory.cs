using TH.Inventory;
using TH.Inventory.Weapon;

namespace TH.Character.Player
{
    public class PlayerInventory : CharInventory
    {
        /// <summary>
        /// Each gun gets one cartridge more of ammunition, up to its maximum.
        /// </summary>
        public void AddCartridgeAllWeapom()
        {
            foreach (AWeapon weapon in GetWeapons())
            {
                GunWeapon gun = weapon as GunWeapon;
                if (gun != null)
                {
                    gun.AddFullAmmo(gun.ammoCartridgeMax);
                }
            }
        }
    }
}
