/*
 * Initializes and activates Google Play Games as the social platform on Awake, then turns game
 * events into achievement progress. Enemy deaths, finished hordes and item-data updates arrive
 * through Messenger listeners added in Start and removed in OnDestroy. The UI methods sign in
 * first when needed and call themselves again only after a successful sign-in; the leaderboard
 * ones report the stored enemy kill count before opening.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using TH.Inventory;
using System;
using TH.Character.Enemy;
using TH.DAO;

public class GPGSManager : Singleton<GPGSManager>
{

    [SerializeField] private bool m_Debug;

    private bool m_initialized;

    public bool initialized { get { return m_initialized; } }
    /// <summary>
    /// Reads the local user of the active social platform, which Activate has made Play Games.
    /// </summary>
    public bool authenticated { get { return UnityEngine.Social.localUser.authenticated; } }
    // Use this for initialization

    protected override void Awake()
    {
        base.Awake();
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.DebugLogEnabled = m_Debug;
        PlayGamesPlatform.Activate();
        // Set after Activate, so true means the platform is ready.
        m_initialized = true;
    }

    void Start()
    {
        AddListeners();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListeners();
    }

    public void FirstAuthenticate(Action<bool> callback = null)
    {
        Authenticate(callback);
    }

    public void Authenticate(Action<bool> callback = null)
    {
        // The callback is optional and gets the sign-in result; on failure nothing else happens.
        UnityEngine.Social.localUser.Authenticate(success =>
        {
            if (callback != null)
                callback(success);
        });
    }

    public void ShowLeaderboardUI()
    {
        if (!authenticated)
        {
            // A failed sign-in drops the request, so it is not retried.
            Authenticate((bool success) =>
            {
                if (success)
                    ShowLeaderboardUI();
            });
            return;
        }

        // The score is the "number_enemies_killed" preference, 0 when missing, and the report
        // result is ignored.
        UnityEngine.Social.ReportScore(PlayerPrefs.GetInt("number_enemies_killed", 0), "YOUR_LEADERBOARD_ID", success => { });

        UnityEngine.Social.ShowLeaderboardUI();
    }

    public void ShowLeaderboardUI(string leaderboardId)
    {
        if (!authenticated)
        {
            Authenticate((bool success) =>
            {
                if (success)
                    ShowLeaderboardUI(leaderboardId);
            });
            return;
        }

        UnityEngine.Social.ReportScore(PlayerPrefs.GetInt("number_enemies_killed", 0), "YOUR_LEADERBOARD_ID", success => { });

        // Opens the board passed in, while the score still goes to the fixed id.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
    }

    public void ShowAchievementsUI()
    {
        if (!authenticated)
        {
            Authenticate((bool success) =>
            {
                if (success)
                    ShowAchievementsUI();
            });
            return;
        }

        UnityEngine.Social.ShowAchievementsUI();
    }

    //Events
    private void AddListeners()
    {
        Messenger.AddListener<EnemyControl>("enDe", DeadEnemyEvent);
        Messenger.AddListener("hoFi", HordeFinishedEvent);
        Messenger.AddListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);

    }

    private void RemoveListeners()
    {
        Messenger.RemoveListener<EnemyControl>("enDe", DeadEnemyEvent);
        Messenger.RemoveListener("hoFi", HordeFinishedEvent);
        Messenger.RemoveListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);
    }

    private void DeadEnemyEvent(EnemyControl enemy)
    {
        // The stored count plus one is only read here; this method does not write it back.
        int enemiesKilled = PlayerPrefs.GetInt("number_enemies_killed", 0) + 1;
        // Example: a stored count of 30 gives 31, so only the B achievement is incremented.
        if (enemiesKilled <= 25)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_A", 1, success => { });
        }
        if (enemiesKilled <= 150)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_B", 1, success => { });
        }
    }

    private void WinEvent()
    {

    }

    private void LoseEvent()
    {
    }

    private void HordeFinishedEvent()
    {
        // The count of survived hordes lives in PlayerPrefs and is written after the achievements.
        int horde = PlayerPrefs.GetInt("number_hordes_survive", 0) + 1;

        // The first horde unlocks achievement A at full progress; each of the first ten increments
        // C.
        if (horde == 1)
        {
            UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_A", 100.0f, success => { });
        }
        if (horde <= 10)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_C", 1, success => { });
        }
        PlayerPrefs.SetInt("number_hordes_survive", horde);
    }

    private void ItemDataUpdateEvent(PlayerDataManager.ItemData itemData)
    {
        // The item id is resolved through the item database; any weapon update unlocks D.
        ItemType itemType = ScriptableObjectSingleton<ItemDataBase>.Instance.GetDataById(itemData.id).itemType;
        if (itemType == ItemType.weapon)
        {
            UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_D", 100.0f, success => { });
        }
    }
}
