/*
 * Game rules for the tutorial, driven by currentTutorialStep: setting it runs that step's setup
 * and broadcasts the new step. Move steps light a marker and wait for the player to reach it, the
 * spawn step starts a horde whose spawner holds back while the first enemy lives, and enemy
 * deaths, the end of a horde and the between-horde countdown move the tutorial UI on. The move
 * markers are the first children of the "Respawn"-tagged objects, ordered by sibling index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TH.Character.Enemy;
using TH.Inventory;

public class TutorialGameRules : AGameRules
{
    //SerializeFields

    [SerializeField]
    private GameSetting m_GameSetting;

    //Private

    private TutorialStep m_CurrentTutorialStep;
    /// <summary>
    /// The first enemy spawned during EnemySpawn; any enemy death while it is set clears it and
    /// advances the tutorial.
    /// </summary>
    private Transform m_FirstEnemy;

    //List
    private List<GameObject> m_MovePosition = new List<GameObject>();

    //Properties
    public static new TutorialGameRules Instance { get { return (TutorialGameRules)Singleton<AGameRules>._Instance; } }

    public TutorialStep currentTutorialStep
    {
        get { return m_CurrentTutorialStep; }
        set
        {
            m_CurrentTutorialStep = value;
            // Setup runs before the broadcast, so listeners see the step already applied.
            OnTutorialStepChanged(value);
            Messenger.Broadcast("tuStChTu", value);
        }
    }

    //Methods

    //Monobehavior methods

    protected override void Awake()
    {
        base.Awake();
        // Sibling order fixes which marker is index 0 and which is 1 for the two move steps.
        m_MovePosition = GameObject.FindGameObjectsWithTag("Respawn").OrderBy(x => { return x.transform.GetSiblingIndex(); })
                                                        .Select(x => x.transform.GetChild(0))
                                                        .Select(x => x.gameObject)
                                                        .ToList();
    }

    //Own methods

    public override void StartGame()
    {
        // The game runs on a clone of the configured setting, so changes during play stay off the
        // asset.
        gameSetting = Instantiate(m_GameSetting);
        base.StartGame();
    }

    protected override void StartNextHorde()
    {
        base.StartNextHorde();
        // Each horde gets its own spawn coroutine on top of the base horde start.
        StartCoroutine(SpawnHordeRutime(hordeSetting));
    }

    protected IEnumerator WaitNextHorde()
    {
        float timer = _TimeBetweenHorde;
        // Example: a 5-second wait announces 5 on the first frame, then 4, 3, 2, 1 and 0 as the
        // timer drops below each, and ends once 0 has been announced.
        int lastSendTime = (int)_TimeBetweenHorde;

        while (lastSendTime >= 0)
        {
            timer -= Time.deltaTime;
            if (timer < lastSendTime)
            {
                Messenger.Broadcast("tifoneho", lastSendTime);
                Singleton<SoundManager>.Instance.PlayNumber(lastSendTime);
                lastSendTime--;
            }
            yield return new WaitForEndOfFrame();
        }

        //Cerrar shop
        CloseShop();

        //Empezar siguiente horda
        StartNextHorde();
        Messenger.Broadcast("neHo");

        //Pasar paso 

        if (currentTutorialStep == TutorialStep.GoToStore)
            UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();

    }

    protected IEnumerator SpawnHordeRutime(HordeSetting horde)
    {
        //Wait until player has spawned
        while (player == null)
            yield return null;

        while (true)
        {
            // Spawning waits while the first enemy lives and while the player meets or fights it.
            if (m_FirstEnemy != null || currentTutorialStep == TutorialStep.EnemyNearPlayer || currentTutorialStep == TutorialStep.KillFirstEnemy)
                yield return null;
            else
            {
                // Spawns only if the horde is not fully killed and fewer than enemyMaxAtOnce
                // enemies are alive.
                if (hordeData.enemiesKilled != horde.numberEnemies && enemiesInGame < horde.enemyMaxAtOnce)
                {
                    //create random enemy
                    int index = UnityEngine.Random.Range(0, horde.numberEnemyTypes);
                    // Quantities are used up in place; a type whose count reaches 0 is removed
                    // from the list.
                    horde.enemiesInHordes[index].quantity--;
                    var newEnemy = CreateEnemy(horde.enemiesInHordes[index].id);
                    newEnemy.SetTarget(player.transform);

                    if (horde.enemiesInHordes[index].quantity == 0)
                        horde.enemiesInHordes.RemoveAt(index);

                    if (currentTutorialStep == TutorialStep.EnemySpawn)
                        if (m_FirstEnemy == null && newEnemy != null)
                            m_FirstEnemy = newEnemy.transform;

                }

                // The coroutine ends once every enemy type has been used up.
                if (horde.enemiesInHordes.Count == 0)
                    break;
                yield return new WaitForSeconds(horde.timeIntervalSpawn);
            }
        }
    }

    protected override void OnDeadEnemyEvent(EnemyControl enemyControl)
    {
        base.OnDeadEnemyEvent(enemyControl);
        // The first death clears the tracked enemy whichever enemy died.
        if (m_FirstEnemy != null)
        {
            m_FirstEnemy = null;
            UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
        }
        else
        {
            // A finished horde broadcasts "hoFi", which the achievement listener counts, and opens
            // the shop.
            if (hordeData.enemiesKilled >= hordeEnemiesNumber)
            {
                Messenger.Broadcast("hoFi");
                OpenShop();
            }
            if (currentTutorialStep == TutorialStep.KillEnemyRest)
            {
                if (hordeData.enemiesKilled >= hordeEnemiesNumber)
                {
                    // After the rest of the horde dies, the countdown to the next horde starts and
                    // the UI moves on.
                    StartCoroutine(WaitNextHorde());
                    UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
                    GivePrizes();
                }
            }
            else if (currentTutorialStep == TutorialStep.KillBoss)
            {
                if (hordeData.enemiesKilled >= hordeEnemiesNumber)
                    UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
                // During KillBoss prizes are given on every kill, while the UI moves on only once
                // the horde is done.
                GivePrizes();
            }
        }
    }

    protected void OnTutorialStepChanged(TutorialStep tutotialStep)
    {
        switch (tutotialStep)
        {
            case TutorialStep.MoveToFirstPoint:
                m_MovePosition[0].SetActive(true);
                // Waits until the player is within 1.5 units, then hides the marker and advances.
                StartCoroutine(CheckPlayerNearPosition(m_MovePosition[0].transform, 1.5f, () =>
                {
                    m_MovePosition[0].SetActive(false);
                    UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
                }));
                break;

            case TutorialStep.MoveToSecondPoint:
                m_MovePosition[1].SetActive(true);
                StartCoroutine(CheckPlayerNearPosition(m_MovePosition[1].transform, 1.5f, () =>
                {
                    m_MovePosition[1].SetActive(false);
                    UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
                }));
                break;
            case TutorialStep.EnemySpawn:
                m_MovePosition[1].SetActive(false);
                // StartNextHorde starts the spawn coroutine, which records the first enemy of this
                // step.
                StartNextHorde();
                StartCoroutine(CheckPlayerNearPosition(m_FirstEnemy, 6f, () =>
                {
                    // Setting the step reruns the setup, which has no case for EnemyNearPlayer,
                    // and holds spawning back.
                    currentTutorialStep = TutorialStep.EnemyNearPlayer;
                    UIManager.Instance.GetUiBase(UIType.Ingame).GetComponentInChildren<UITutorialEasy>().NextButtonOnClick();
                }));
                break;
        }
    }

    private IEnumerator CheckPlayerNearPosition(Transform positionCheck, float distance, Action callback)
    {
        // Polls once per frame and needs the player to exist; at exactly the given distance the
        // callback runs.
        while (Vector3.Distance(positionCheck.position, player.transform.position) > distance)
            yield return null;
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Steps in tutorial order; only the move and spawn steps have setup here, the rest act through
    /// enemy deaths and the countdown.
    /// </summary>
    public enum TutorialStep
    {
        Introduction,
        MoveToFirstPoint,
        MoveToSecondPoint,
        EnemySpawn,
        EnemyNearPlayer,
        KillFirstEnemy,
        KillEnemyRest,
        GoToStore,
        KillBoss,
        TutorialFinished
    }
}
