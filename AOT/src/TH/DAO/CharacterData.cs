/*
 * Character record: shop icon and price, whether it is playable, and its prefab.
 */
using System;
using UnityEngine;
using Character;

namespace TH.DAO
{
    [Serializable]
    public class CharacterData : AData
    {
        public Sprite icon;
        public float price;
        public bool playable;
        public CharControl character;
    }
}
