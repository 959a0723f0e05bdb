using System;
using TH.Character.Enemy;

namespace TH.DAO
{
    [Serializable]
    public class EnemyData
    {
        public int id;
        public float coins;
        public float experience;
        public EnemyControl enemy;
    }
}
