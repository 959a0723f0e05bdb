using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    public class MapDataBase : ScriptableObjectSingleton<MapDataBase>
    {
        [SerializeField] private List<MapData> m_maps = new List<MapData>();

        /// <summary>
        /// The saved map (by scene name), or the first one.
        /// </summary>
        public MapData GetMapSelected()
        {
            string sceneName = PlayerPrefs.GetString("map_selected", m_maps[0].sceneName);
            return m_maps.Find(x => x.sceneName == sceneName) ?? m_maps[0];
        }

        public void SetMapSelected(MapData map)
        {
            PlayerPrefs.SetString("map_selected", map.sceneName);
            PlayerPrefs.Save();
        }

        public MapData GetNextMapData(MapData current)
        {
            return m_maps[(m_maps.IndexOf(current) + 1) % m_maps.Count];
        }

        public MapData GetLastMapData(MapData current)
        {
            return m_maps[(m_maps.IndexOf(current) - 1 + m_maps.Count) % m_maps.Count];
        }
    }
}
