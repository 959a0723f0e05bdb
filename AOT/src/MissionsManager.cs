/*
 * Runs one random mission at a time during a game. A second after start it keeps the missions
 * whose CheckConditionAvailable is true and starts a loop that instantiates one of them, waits
 * until it is cleared, pauses five seconds and repeats. A completed mission is destroyed on its
 * "miCo" event; a cancelled or lost game stops the loop and cancels and destroys the current
 * mission.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionsManager : Singleton<MissionsManager>
{
    [SerializeField] private AMission[] m_missions;

    private AMission m_currentMission;
    private List<AMission> m_MissionsAvailable = new List<AMission>();
    private Coroutine m_checkMissionCoroutine;
    private bool m_isInGame;

    public AMission currentMission { get { return m_currentMission; } }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        Messenger.AddListener("canGa", CancelGameEvent);
        Messenger.AddListener("lo", LoseGameEvent);
        Messenger.AddListener<AMission>("miCo", MissionCompleteEvent);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        // Availability is read once here, so later changes in conditions do not alter the pool.
        m_MissionsAvailable = m_missions.Where(x => x.CheckConditionAvailable()).ToList();
        StartGameEvent();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messenger.RemoveListener("canGa", CancelGameEvent);
        Messenger.RemoveListener("lo", LoseGameEvent);
        Messenger.RemoveListener<AMission>("miCo", MissionCompleteEvent);
    }

    //Events
    private void MissionCompleteEvent(AMission mission)
    {
        DestroyMission();
    }

    private void StartGameEvent()
    {
        m_isInGame = true;
        // The null check prevents a second loop while one runs; the loop resets the field when it
        // ends.
        if (m_checkMissionCoroutine == null)
            m_checkMissionCoroutine = StartCoroutine(CheckMissions());
    }

    private void CancelGameEvent()
    {
        m_isInGame = false;
        CancelMission();
    }

    private void LoseGameEvent()
    {
        m_isInGame = false;
        CancelMission();
    }

    private IEnumerator CheckMissions()
    {
        while (m_isInGame)
        {
            // With no mission available, none starts.
            if (m_currentMission == null && m_MissionsAvailable.Count > 0)
            {
                m_currentMission = GetMissionRandom();
                m_currentMission.StartMission();
            }
            // Waits frame by frame until completion or cancel clears the mission.
            while (m_currentMission != null)
                yield return null;
            // After a game ends the loop still finishes this wait before m_isInGame is read again.
            yield return new WaitForSeconds(5);
        }
        m_checkMissionCoroutine = null;
    }

    private void CancelMission()
    {
        if (m_currentMission != null)
        {
            m_currentMission.CancelMission();
            DestroyMission();
        }
    }

    private void DestroyMission()
    {
        if (m_currentMission != null)
        {
            Destroy(m_currentMission.gameObject);
            m_currentMission = null;
        }
    }

    private AMission GetMissionRandom()
    {
        // Random.Range with ints excludes the max: with 3 missions the index is 0 to 2.
        return Instantiate(m_MissionsAvailable[Random.Range(0, m_MissionsAvailable.Count)]);
    }
}
