/*
 * Item record: display name, icon, price, its Item prefab and its category.
 */
using System;
using UnityEngine;
using TH.Inventory;

namespace TH.DAO
{
    [Serializable]
    public class ItemData : AData
    {
        public string name;
        public Sprite icon;
        public float price;
        public Item item;
        public ItemType itemType;
    }
}
