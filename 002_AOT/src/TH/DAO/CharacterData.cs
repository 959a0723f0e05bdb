using System;
using UnityEngine;
using Character;

namespace TH.DAO
{
    [Serializable]
    public class CharacterData
    {
        public int id;
        public Sprite icon;
        public float price;
        public bool playable;
        public CharControl character;
    }
}
