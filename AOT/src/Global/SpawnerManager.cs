using System.Collections.Generic;
using UnityEngine;
using Character;
using TH.Character.Enemy;

/// <summary>
/// Places the game's actors in its scene: the player on the spawn pivot, enemies around a position
/// and the pickups on their points.
/// </summary>
public class SpawnerManager : MonoBehaviour
{
    [SerializeField]
    private List<PickupPoint> m_PickupPoints = new List<PickupPoint>();

    private Transform m_PointSpawnPlayer;
    private EnveriomentShop[] m_EnveriomentShops;
    private PickupBase[] m_Pickups;

    public void Init()
    {
        m_PointSpawnPlayer = GameObject.FindWithTag("PointSpawnPlayer").transform;
        m_EnveriomentShops = FindObjectsOfType<EnveriomentShop>();
        m_Pickups = new PickupBase[m_PickupPoints.Count];
    }

    public CharControl InstantiatePlayer()
    {
        CharControl player = PlayerFactory.CreatePlayerControlSelected();
        player.transform.position = m_PointSpawnPlayer.position;
        player.transform.rotation = m_PointSpawnPlayer.rotation;
        return player;
    }

    /// <summary>
    /// The enemy stands in a random direction on the ground plane, between minDistance and
    /// maxDistance from the position.
    /// </summary>
    public EnemyControl InstantiateEnemyNearPosition(int enemyId, Vector3 position, float minDistance, float maxDistance)
    {
        EnemyControl enemy = EnemyCreator.CreateEnemy(enemyId);
        float angle = Random.Range(0f, 2f * Mathf.PI);
        float distance = Random.Range(minDistance, maxDistance);
        enemy.transform.position = position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * distance;
        return enemy;
    }

    public EnveriomentShop GetRandomEnveriomentShopOnMap()
    {
        return m_EnveriomentShops[Random.Range(0, m_EnveriomentShops.Length)];
    }

    /// <summary>
    /// A point keeps a pickup not yet taken; an empty point gets a new one.
    /// </summary>
    public void CreatePickups()
    {
        for (int i = 0; i < m_PickupPoints.Count; i++)
        {
            if (m_Pickups[i] == null)
            {
                m_Pickups[i] = Instantiate(m_PickupPoints[i].prefab, m_PickupPoints[i].point.position, m_PickupPoints[i].point.rotation);
            }
        }
    }

    [System.Serializable]
    public class PickupPoint
    {
        public Transform point;
        public PickupBase prefab;
    }
}
