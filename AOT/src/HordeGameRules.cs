/*
 * Runs horde mode. Start creates the player and immediately starts a game using the setting for
 * the saved difficulty. Each horde starts a spawning coroutine, and every enemy death is checked
 * against the horde's enemy total. When a horde is cleared, the last horde broadcasts a win;
 * otherwise the shop opens while a countdown runs to the next horde. Coins earned are granted when
 * each horde ends and on a loss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TH.Character.Enemy;

public class HordeGameRules : AGameRules
{ 
	/// <summary>
	/// Searched by difficulty in GetGameSetting; the first match is copied with Instantiate, so
	/// changes made during play affect the copy rather than this serialized asset, and no match
	/// yields null.
	/// </summary>
	[SerializeField]
	private List <GameSetting> m_ListGameSetting;

    public new static HordeGameRules Instance
    {
        get
        {
            return (HordeGameRules)_Instance;
        }
    }

    // The horde game starts with its scene, once the player exists.
    protected override void Start()
    {
        base.Start();
        StartGame();
    }
	#region Custom Methods

	/// <summary>
	/// gameSetting is set before base.StartGame because the base reads its gameStatistics. It also
	/// adds one to the saved count of horde games played.
	/// </summary>
	public override void StartGame ()
	{
        gameSetting = GetGameSetting(PlayerDataManager.Instance.gameDifficulty);

		base.StartGame ();
        StartNextHorde();

        PlayerDataManager.Instance.gameHordeAmount += 1;
    }

    protected override void OnLoseEvent()
    {
        base.OnLoseEvent();

        GivePrizes();
    }

    protected override void OnWinEvent()
    {
        base.OnWinEvent();

        GivePrizes();
    }

    protected override void OnCancelEvent()
    {
        base.OnCancelEvent();

        PlayerDataManager.Instance.Save();
    }

    protected override void OnDeadEnemyEvent(EnemyControl enemy)
    {
        base.OnDeadEnemyEvent(enemy);

        // With 3 hordes, clearing horde 2 gives currentHorde 2 < 3, so the countdown starts;
        // clearing horde 3 broadcasts the win. The win is broadcast directly rather than through
        // OnWinEvent, so prizes come only from HordeFinished.
        if (hordeData.enemiesKilled >= hordeEnemiesNumber)
        {
            if (currentHorde >= hordesNumber)
            {
                Messenger.Broadcast(EventID.InGameEvent.hordefinished);
                Messenger.Broadcast( EventID.GameEvent.win );
            }
            else
            {
                // The panels show before the countdown's first tick, so its timer hears it.
                Messenger.Broadcast(EventID.InGameEvent.hordefinished);
                StartCoroutine(WaitNextHorde());
                OpenShop();
            }

            HordeFinished();
        }
    }

    public void HordeFinished()
    {
        GivePrizes();
    }

    private GameSetting GetGameSetting(GameDifficultyType difficulty)
    {
        for (int i = 0; i < m_ListGameSetting.Count; i++)
        {
            if (m_ListGameSetting[i].difficulty == difficulty)
            {
                return Instantiate(m_ListGameSetting[i]);
            }
        }

        return null;
    }
    protected IEnumerator WaitNextHorde()
    {
        // With 60 seconds, the first frame drops the timer below 60 and sends 60. Each later frame
        // sends at most one lower number as the timer passes it, down to 0. The loop then ends
        // when lastSendTime becomes -1.
        float timer = _TimeBetweenHorde;
        int lastSendTime = (int)_TimeBetweenHorde;
        while (lastSendTime >= 0)
        {
            timer -= Time.deltaTime;
            if (timer < lastSendTime)
            {
                Messenger.Broadcast(EventID.InGameEvent.timeForNextHorde, lastSendTime);
                SoundManager.Instance.PlayNumber(lastSendTime);
                --lastSendTime;
            }

            yield return new WaitForEndOfFrame();

        }

        // The shop closes before the next horde picks a new shop.
        CloseShop();
        StartNextHorde();

        Messenger.Broadcast(EventID.InGameEvent.startNextHorde);
    }

    protected override void StartNextHorde()
	{
		base.StartNextHorde ();
		StartCoroutine(SpawnHordeRutime(hordeSetting));
    }

    /// <summary>
    /// Spawns a random remaining enemy type whenever kills are below the total and fewer than
    /// enemyMaxAtOnce enemies are alive, so at most enemyMaxAtOnce are alive at once, and stops
    /// once every type's quantity is used up.
    /// </summary>
    protected IEnumerator SpawnHordeRutime( HordeSetting horde )
    {
        while (true)
        {
            if (hordeData.enemiesKilled != horde.numberEnemies && enemiesInGame < horde.enemyMaxAtOnce)
            {
                int randomChoice = UnityEngine.Random.Range(0, horde.numberEnemyTypes);
                horde.enemiesInHordes[randomChoice].quantity--;

                // Each new enemy is pointed at the player's transform.
                CreateEnemy(horde.enemiesInHordes[randomChoice].id).SetTarget(player.transform);

                if (horde.enemiesInHordes[randomChoice].quantity == 0)
                {
                    horde.enemiesInHordes.RemoveAt(randomChoice);
                }
            }

            if (horde.enemiesInHordes.Count == 0)
            {
                break;
            }

            // The interval wait also applies on passes that spawn nothing because the alive cap or
            // kill total was reached.
            yield return new WaitForSeconds(horde.timeIntervalSpawn);
        }
    }
    #endregion
}
