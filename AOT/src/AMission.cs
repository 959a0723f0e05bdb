/*
 * Base for in-game missions: a subclass counts progress through AddStep and calls MissionComplete
 * once the counter reaches the target, which pays the prize into the player's stock, saves, and
 * broadcasts "miCo" so a listener can discard the mission. Starting and cancelling only broadcast
 * their events with the mission as argument.
 */
using UnityEngine;
using Multilanguage;

public class AMission : MonoBehaviour
{
    [SerializeField] private int m_missionId;
    [SerializeField] private string m_missionName;
    [SerializeField] private string m_missionDescription;
    [SerializeField] private float m_stepCounter;
    [SerializeField] private float m_stepNumber;
    [SerializeField] private Sprite m_icon;
    [SerializeField] private Prize m_prize;

    public string missionName { get { return LanguageManager.GetText(m_missionName); } }
    /// <summary>
    /// The localized text gets m_stepNumber in its {0} slot, so a target of 10 shows as 10.
    /// </summary>
    public string missionDescription { get { return string.Format(LanguageManager.GetText(m_missionDescription), m_stepNumber); } }
    public float stepCounter { get { return m_stepCounter; } }
    public float stepNumber { get { return m_stepNumber; } }
    public Sprite icon { get { return m_icon; } }
    public string prizeDescription { get { return string.Format(LanguageManager.GetText(m_prize.prizeDescription), m_prize.quantity); } }

    /// <summary>
    /// Compared with &gt;=: with m_stepNumber 3 the mission is complete after the third AddStep.
    /// </summary>
    public bool isMissionComplete { get { return m_stepCounter >= m_stepNumber; } }

    public virtual void StartMission()
    {
        Messenger.Broadcast("stMi", this);
    }

    public virtual void CancelMission()
    {
        Messenger.Broadcast("caMi", this);
    }

    protected virtual void MissionComplete()
    {
        GivePrizes();
        Messenger.Broadcast("miCo", this);
    }

    protected virtual void AddStep()
    {
        m_stepCounter++;
        Messenger.Broadcast("obSt", this);
    }

    public virtual void GivePrizes()
    {
        // Adds the prize quantity to the stock of prizeId, then saves at once.
        Singleton<PlayerDataManager>.Instance.itemsData.AddStock(m_prize.prizeId, m_prize.quantity);
        Singleton<PlayerDataManager>.Instance.Save();
    }

    public virtual bool CheckConditionAvailable()
    {
        // The base mission is never available; a subclass must override this to be picked.
        return false;
    }

    [System.Serializable]
    private class Prize
    {
        public int prizeId;
        public string prizeDescription;
        public int quantity;
    }
}
