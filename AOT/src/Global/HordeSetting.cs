using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One horde: how many of each enemy. Spawning spends the quantities and removes the entries that
/// reach 0, so it runs on a copy of the game setting.
/// </summary>
[System.Serializable]
public class HordeSetting
{
    public int enemyMaxAtOnce;
    public float timeIntervalSpawn;
    public List<EnemyInHorde> enemiesInHordes = new List<EnemyInHorde>();

    private bool m_IsCounted;
    private int m_NumberEnemies;

    /// <summary>
    /// The horde's size: the sum of the quantities, taken at the first read, before any is spent.
    /// </summary>
    public int numberEnemies
    {
        get
        {
            if (!m_IsCounted)
            {
                m_NumberEnemies = enemiesInHordes.Sum(x => x.quantity);
                m_IsCounted = true;
            }
            return m_NumberEnemies;
        }
    }

    public int numberEnemyTypes { get { return enemiesInHordes.Count; } }

    [System.Serializable]
    public class EnemyInHorde
    {
        public int id;
        public int quantity;
    }
}
