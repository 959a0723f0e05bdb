using System.Collections.Generic;
using UnityEngine;
using TH.Inventory;

namespace TH.DAO
{
    public class ItemDataBase : ScriptableObjectSingleton<ItemDataBase>
    {
        [SerializeField] private List<ItemData> m_items = new List<ItemData>();

        public List<ItemData> GetItemsData()
        {
            return m_items;
        }

        public ItemData GetDataById(int id)
        {
            return m_items.Find(x => x.id == id);
        }

        public Item GetItemById(int id)
        {
            ItemData data = GetDataById(id);
            return data != null ? data.item : null;
        }

        /// <summary>
        /// The weapons a player may own, defaults included; enemy weapons have their own type.
        /// </summary>
        public List<ItemData> GetWeaponDataToPlayer()
        {
            return m_items.FindAll(x => x.itemType == ItemType.weapon);
        }
    }
}
