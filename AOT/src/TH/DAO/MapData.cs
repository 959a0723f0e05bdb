/*
 * A selectable map: display name, scene to load and icon.
 */
using System;
using UnityEngine;

namespace TH.DAO
{
    [Serializable]
    public class MapData
    {
        public string name;
        public string sceneName;
        public Sprite mapIcon;
    }
}
