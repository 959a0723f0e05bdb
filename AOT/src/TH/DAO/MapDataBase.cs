/*
 * Lists the maps, saves the chosen one by scene name in PlayerPrefs and steps through them in a
 * ring; GetMapSelected and the stepping methods need a non-empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    public class MapDataBase : ScriptableObjectSingleton<MapDataBase>
    {
        [SerializeField] private List<MapData> m_data = new List<MapData>();

        /// <summary>
        /// The saved map (by scene name), or the first one.
        /// </summary>
        public MapData GetMapSelected()
        {
            string sceneName = PlayerPrefs.GetString("map_selected", m_data[0].sceneName);
            // A saved scene that is no longer in the list falls back to the first map.
            return m_data.Find(x => x.sceneName == sceneName) ?? m_data[0];
        }

        public void SetMapSelected(MapData map)
        {
            PlayerPrefs.SetString("map_selected", map.sceneName);
            PlayerPrefs.Save();
        }

        public MapData GetNextMapData(MapData current)
        {
            return m_data[(m_data.IndexOf(current) + 1) % m_data.Count];
        }

        public MapData GetLastMapData(MapData current)
        {
            // Adding Count keeps the index non-negative; example with two maps: from index 0 the
            // last is (0 - 1 + 2) % 2 = 1.
            return m_data[(m_data.IndexOf(current) - 1 + m_data.Count) % m_data.Count];
        }
    }
}
