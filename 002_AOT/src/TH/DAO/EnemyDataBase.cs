using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    public class EnemyDataBase : ScriptableObjectSingleton<EnemyDataBase>
    {
        [SerializeField] private List<EnemyData> m_enemies = new List<EnemyData>();

        public EnemyData GetDataById(int id)
        {
            return m_enemies.Find(x => x.id == id);
        }
    }
}
