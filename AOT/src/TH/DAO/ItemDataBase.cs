using System.Collections.Generic;
using TH.Inventory;

namespace TH.DAO
{
    public class ItemDataBase : ADataBase<ItemDataBase, ItemData>
    {
        public List<ItemData> GetItemsData()
        {
            return m_data;
        }

        public Item GetItemById(int id)
        {
            return GetDataById(id).item;
        }

        /// <summary>
        /// The weapons a player may own, defaults included; enemy weapons have their own type.
        /// </summary>
        public List<ItemData> GetWeaponDataToPlayer()
        {
            return m_data.FindAll(x => x.itemType == ItemType.weapon);
        }
    }
}
