using System.Linq;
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
            foreach (GunWeapon gun in GetWeapons().OfType<GunWeapon>())
            {
                gun.AddFullAmmo(gun.ammoCartridgeMax);
            }
        }
    }
}
