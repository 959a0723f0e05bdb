/*
 * Mission that adds a step on each enemy death whose enemy id is in a configured list, or on any
 * death when the list starts with -1. It listens to the "enDe" enemy-death event from Start until
 * it is destroyed.
 */
using UnityEngine;
using TH.Character.Enemy;
using TH.Inventory.Weapon;
using System.Linq;

public class DeathEnemyMission : AMission
{
    /// <summary>
    /// A -1 in the first slot means any enemy; only the first slot is tested for it.
    /// </summary>
    [SerializeField] private int[] m_enemiesIds = new int[1] { -1 };


    private void Start()
    {
        AddListener();
    }

    private void OnDestroy()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        Messenger.AddListener<EnemyControl>("enDe", DeadEnemyEvent);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener<EnemyControl>("enDe", DeadEnemyEvent);
    }

    protected virtual void DeadEnemyEvent(EnemyControl enemy)
    {
        bool isEnemyTypeKilled = false;
        if (m_enemiesIds[0] == -1)
        {
            isEnemyTypeKilled = true;
        }
        else
        {
            // Example: with ids {3, 7}, a dead enemy with id 7 matches and counts one step.
            for (int i = m_enemiesIds.Length - 1; i >= 0; i--)
            {
                if (m_enemiesIds[i] == enemy.id)
                {
                    isEnemyTypeKilled = true;
                    break;
                }
            }
        }
        if (isEnemyTypeKilled)
        {
            AddStep();
            // Completion is checked right after each step, so the prize is given on the step that
            // reaches the target.
            if (isMissionComplete)
            {
                MissionComplete();
            }
        }
    }

    public override bool CheckConditionAvailable()
    {
        GameSetting gameSetting = AGameRules.Instance.gameSetting;
        // Available when any listed id is among the game setting's enemies, or always for the -1
        // wildcard.
        if (m_enemiesIds[0] != -1)
        {
            for (int i = 0; i < m_enemiesIds.Length; i++)
            {
                if (gameSetting.enemiesGame.Contains(m_enemiesIds[i]))
                    return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }
}
