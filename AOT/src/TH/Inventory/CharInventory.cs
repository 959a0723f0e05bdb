using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Character;
using TH.Inventory.Weapon;

namespace TH.Inventory
{
    /// <summary>
    /// The items a character carries: one weapon in the hands and one grenade item (any item that
    /// is not a weapon) ready to throw.
    /// </summary>
    public class CharInventory : MonoBehaviour
    {
        /// <summary>
        /// -1 means no limit.
        /// </summary>
        [SerializeField]
        private float m_weightMax = -1f;

        private CharControl m_charControl;
        private List<Item> m_items = new List<Item>();
        private AWeapon m_weaponEquipped;
        private Item m_granadeEquipped;

        #region Property
        public CharControl charControl { get { return m_charControl; } }
        public AWeapon weaponEquipped { get { return m_weaponEquipped; } }
        public Item granadeEquipped { get { return m_granadeEquipped; } }
        public float weightMax { get { return m_weightMax; } }
        public float currentWeight { get { return m_items.Sum(x => x.weight); } }
        #endregion

        private void Awake()
        {
            m_charControl = GetComponent<CharControl>();
        }

        #region Items
        /// <summary>
        /// The item is equipped when its place (hands or grenade) is free, else kept hidden.
        /// </summary>
        public void AddItem(Item item)
        {
            m_items.Add(item);
            item.Init(m_charControl);
            if ((item is AWeapon ? m_weaponEquipped : m_granadeEquipped) == null)
            {
                EquipItem(item);
            }
            else
            {
                item.Unequip();
            }
        }

        public Item RemoveItem(int itemId)
        {
            Item item = GetItem(itemId);
            if (item != null)
            {
                UnequipItem(item, true);
                m_items.Remove(item);
            }
            return item;
        }

        public Item GetItem(int itemId)
        {
            return m_items.Find(x => x.id == itemId);
        }

        public T GetItem<T>(int itemId) where T : Item
        {
            return GetItem(itemId) as T;
        }

        public List<AWeapon> GetWeapons()
        {
            return m_items.OfType<AWeapon>().ToList();
        }

        public Dictionary<WeaponType, List<AWeapon>> GetWeaponByType()
        {
            return GetWeapons().GroupBy(x => x.weaponType).ToDictionary(x => x.Key, x => x.ToList());
        }
        #endregion

        #region Equipment
        /// <summary>
        /// A weapon replaces the one in the hands; any other item becomes the grenade ready to throw.
        /// </summary>
        public void EquipItem(Item item)
        {
            AWeapon weapon = item as AWeapon;
            Item current = weapon != null ? m_weaponEquipped : m_granadeEquipped;
            if (current != null && current != item)
            {
                current.Unequip();
            }
            item.Equip();
            if (weapon != null)
            {
                m_weaponEquipped = weapon;
            }
            else
            {
                m_granadeEquipped = item;
                Messenger.Broadcast<float>(EventID.WeaponEvent.granadeAvailable, item.stock);
            }
        }

        public void EquipItem(int itemId)
        {
            EquipItem(GetItem(itemId));
        }

        /// <summary>
        /// The hands get back the default weapon.
        /// </summary>
        public void EquipItemDefault(CharSlotType slots)
        {
            if ((slots & (CharSlotType.leftHand | CharSlotType.rightHand)) == 0)
            {
                return;
            }
            AWeapon weapon = GetWeapons().Find(x => x.isDefault);
            if (weapon != null)
            {
                EquipItem(weapon);
            }
        }

        /// <summary>
        /// Frees the item's place; hide also hides the item.
        /// </summary>
        public void UnequipItem(Item item, bool hide)
        {
            if (item == m_weaponEquipped)
            {
                m_weaponEquipped = null;
            }
            if (item == m_granadeEquipped)
            {
                m_granadeEquipped = null;
            }
            if (hide)
            {
                item.Unequip();
            }
        }
        #endregion
    }
}
