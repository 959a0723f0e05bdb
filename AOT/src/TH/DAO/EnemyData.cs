/*
 * Enemy record: its coin and experience values and its prefab.
 */
using System;
using TH.Character.Enemy;

namespace TH.DAO
{
    [Serializable]
    public class EnemyData : AData
    {
        public float coins;
        public float experience;
        public EnemyControl enemy;
    }
}
