/*
 * Abstract singleton base for game modes. It spawns the player through the SpawnerManager and runs
 * a game timer while unpaused. It keeps per-game and per-horde tallies of coins, experience and
 * kills, plus the list and count of live enemies, updating them from dead-enemy messages. Awake
 * registers the listener and initialises the spawner, then Start creates the player. A subclass
 * must set gameSetting before StartGame, which then resets state so that StartNextHorde can
 * advance horde by horde and broadcast each change through Messenger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Skills;
using TH.Character.Enemy;

public abstract class AGameRules : Singleton<AGameRules> 
{
	/// <summary>
	/// Countdown length in seconds between hordes; HordeGameRules.WaitNextHorde counts down from
	/// it.
	/// </summary>
	[SerializeField] protected float _TimeBetweenHorde = 60f;

    /// <summary>
    /// Minimum and maximum radius around the player's current position that CreateEnemy passes to
    /// the spawner.
    /// </summary>
    [SerializeField]
    private float m_EnemySpawnDistanceMin;
    public float enemySpawnDistanceMin { get { return m_EnemySpawnDistanceMin; } }

    [SerializeField]
	private float m_EnemySpawnDistanceMax = 10f;
	public float enemySpawnDistanceMax { get { return m_EnemySpawnDistanceMax; } }

	/// <summary>
	/// Added to in CreateEnemy and removed from on the dead-enemy event.
	/// </summary>
	private List<EnemyControl> m_EnemiesInstances = new List<EnemyControl> ();
    public List<EnemyControl> enemiesInstances { get { return m_EnemiesInstances; } }

    /// <summary>
    /// Chosen afresh in each StartNextHorde; OpenShop and CloseShop act on it, so they need a horde
    /// to have started first.
    /// </summary>
    private EnveriomentShop m_NextEnveriomentShop;
    public EnveriomentShop nextEnveriomentShop
    {
        get
        {
            return m_NextEnveriomentShop;
        }

        protected set
        {
            m_NextEnveriomentShop = value;
        }
    }

    /// <summary>
    /// Incremented per CreateEnemy and decremented on every non-null death event, even for an enemy
    /// that was not in the list.
    /// </summary>
    private int m_EnemiesInGame;
    public int enemiesInGame
    {
        get
        {
            return m_EnemiesInGame;
        }

        protected set
        {
            m_EnemiesInGame = value;
        }
    }

    protected SpawnerManager _SpanwerManager;
	private Character.CharControl m_Player;
    public Character.CharControl player
    {
        get
        {
            return m_Player;
        }

        protected set
        {
            m_Player = value;
        }
    }

	/// <summary>
	/// gameData accumulates over the whole game, while hordeData is replaced at each horde start
	/// and after GivePrizes.
	/// </summary>
	public GameData gameData = new GameData();
	public GameData hordeData = new GameData();

	private float m_GameTimer;
    public float gameTime { get { return m_GameTimer; } }
    /// <summary>
    /// Starts paused so the timer does not run before StartGame.
    /// </summary>
    private bool m_GamePaused = true;
    public bool gamePaused { get { return m_GamePaused; } }

    public GameSetting gameSetting { get; protected set; }
	public HordeSetting hordeSetting { get; protected set; }

	public int hordesNumber
	{
		get
		{
            return gameSetting.numberHorde;
		}
	}

    /// <summary>
    /// _HordeNumber is zero-based and StartGame sets it to -1, so after the first StartNextHorde it
    /// is 0 and this reads 1.
    /// </summary>
    public int currentHorde
    {
        get
        {
            return _HordeNumber + 1;
        }
    }

	public int hordeEnemiesNumber
	{
		get
		{
            // Returns 0 before the first horde has loaded a setting.
            if (hordeSetting == null)
            {
                return 0;
            }

			return hordeSetting.numberEnemies;
		}
	}

    public GameStatistics gameStatistics { get; protected set; }
    protected int _HordeNumber;

	#region Unity Methods

	/// <summary>
	/// The listener and spawner manager are set up here so that Start can already call
	/// InstantiatePlayer.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();
		
		AddListeners ();
		
		_SpanwerManager = FindObjectOfType<SpawnerManager> ();
		_SpanwerManager.Init ();
    }

    // Use this for initialization
    protected virtual void Start()
    {
        player = _SpanwerManager.InstantiatePlayer();
    }

    protected override void OnDestroy()
	{
		base.OnDestroy ();

		RemoveListeners ();
    }

	// Update is called once per frame
    protected virtual void Update()
    {
        // StopGame and PauseGame both stop the timer, but only PauseGame broadcasts an event.
        if (!m_GamePaused)
        {
            m_GameTimer += Time.deltaTime;
        }
    }

	#endregion

	#region Custom Methods

	protected virtual void AddListeners()
	{
		Messenger.AddListener<EnemyControl> ( EventID.EnemyEvent.deadEnemy, OnDeadEnemyEvent );
	}

	protected virtual void RemoveListeners()
	{
		Messenger.RemoveListener<EnemyControl> ( EventID.EnemyEvent.deadEnemy, OnDeadEnemyEvent );
	}

	/// <summary>
	/// Reads gameSetting.gameStatistics, so gameSetting must already be assigned. Sets _HordeNumber
	/// to -1 so the next StartNextHorde begins at horde index 0.
	/// </summary>
	public virtual void StartGame()
	{
		m_GameTimer = 0;
        m_GamePaused = false;
        gameData = new GameData();
        hordeData = new GameData();
		_HordeNumber = -1;
        gameStatistics = gameSetting.gameStatistics;

        OnStartEvent();
    }

    public virtual void StopGame()
    {
        m_GamePaused = true;
    }

    public virtual void CancelGame()
    {
        OnCancelEvent();
    }

    public virtual void LoseGame()
    {
        OnLoseEvent();
    }

    public virtual void PauseGame()
    {
        m_GamePaused = true;

        OnPauseGameEvent();
    }

    public virtual void ContinueGame()
    {
        m_GamePaused = false;

        OnContinueGameEvent();
    }

	/// <summary>
	/// The per-horde tally is replaced before the horde index advances, and the horde counts are
	/// broadcast before pickups are created.
	/// </summary>
	protected virtual void StartNextHorde()
	{
        nextEnveriomentShop = _SpanwerManager.GetRandomEnveriomentShopOnMap();

        hordeData = new GameData();
        _HordeNumber++;
        hordeSetting = gameSetting.GetHorde(_HordeNumber);

        Messenger.Broadcast ( EventID.InGameEvent.numberEnemiesHorde, hordeSetting.numberEnemies );
		Messenger.Broadcast ( EventID.InGameEvent.numberCurrentHordes, currentHorde );
        Messenger.Broadcast(EventID.InGameEvent.numberHordes, gameSetting.numberHorde);
        _SpanwerManager.CreatePickups();
	}

    protected virtual void OnPauseGameEvent()
    {
        Messenger.Broadcast(EventID.GameEvent.pauseGame);
    }

    protected virtual void OnContinueGameEvent()
    {
        Messenger.Broadcast(EventID.GameEvent.continueGame);
    }

    protected virtual void OnStartEvent()
	{
		Messenger.Broadcast ( EventID.GameEvent.start );
    }

    protected virtual void OnWinEvent()
    {
        Messenger.Broadcast(EventID.GameEvent.win);
    }

    protected virtual void OnLoseEvent()
    {
		Messenger.Broadcast ( EventID.GameEvent.lose );
	}

    protected virtual void OnCancelEvent()
    {
        Messenger.Broadcast(EventID.GameEvent.cancel);
    }

	/// <summary>
	/// Needs the player created in Start, because enemies spawn between the min and max distance
	/// from the player's position.
	/// </summary>
	protected virtual EnemyControl CreateEnemy(int enemyId)
	{
		EnemyControl newEnemy = _SpanwerManager.InstantiateEnemyNearPosition (enemyId, player.transform.position, enemySpawnDistanceMin, enemySpawnDistanceMax);

		m_EnemiesInstances.Add( newEnemy );

		Messenger.Broadcast( EventID.EnemyEvent.createdEnemy, newEnemy );
		m_EnemiesInGame++;

		return newEnemy;
	}

	/// <summary>
	/// A null enemy is ignored. Otherwise the kill is counted in the horde, game and saved player
	/// data, and the coin and experience rewards are looked up by the enemy's id.
	/// </summary>
	protected virtual void OnDeadEnemyEvent( EnemyControl enemy )
	{
		if (enemy == null)
		{
			return;
		}

		if ( m_EnemiesInstances.Contains( enemy ) )
		{
			m_EnemiesInstances.Remove( enemy );
		}

		hordeData.enemiesKilled += 1;
		gameData.enemiesKilled += 1;
		m_EnemiesInGame--;
		PlayerDataManager.Instance.enemiesKilled += 1;

		TH.DAO.EnemyData enemyData = ScriptableObjectSingleton<TH.DAO.EnemyDataBase>.Instance.GetDataById(enemy.id);
		AddCoins( (int)enemyData.coins );
		AddExperience( enemyData.experience );
	}

	protected void AddCoins(int numberCoins)
	{	
		// The product is truncated toward zero. For example, 7 coins at a 1.5 multiplier gives
		// 10.5, so 10 is credited to both tallies and broadcast.
		int numberCoinsMultiplied = (int)( numberCoins * gameStatistics.coinsMultiplier);
		hordeData.coins += numberCoinsMultiplied;
		gameData.coins += numberCoinsMultiplied;
		Messenger.Broadcast ( EventID.InGameEvent.addCoins, numberCoinsMultiplied );
	}

	protected void AddExperience( float experience )
	{
		// Experience is not truncated. The multiplied gain goes to the player's status and both
		// tallies.
		float experienceMultiplied = experience * gameStatistics.expMultiplier;
		player.charStatus.SetCurrentExp( experienceMultiplied );
		hordeData.experience += experienceMultiplied;
		gameData.experience += experienceMultiplied;
		Messenger.Broadcast ( EventID.InGameEvent.addExperience, experienceMultiplied );
	}

	/// <summary>
	/// Credits the horde's coins to the saved player data and saves. It then resets hordeData so
	/// that a later call does not credit the same coins twice.
	/// </summary>
	protected virtual void GivePrizes()
	{
        // Coins
        PlayerDataManager.Instance.itemsData.AddStock(15000, hordeData.coins);

        PlayerDataManager.Instance.Save();

        hordeData = new GameData();
    }

    protected void OpenShop()
    {
        nextEnveriomentShop.Open();
    }

    protected void CloseShop()
    {
        nextEnveriomentShop.Close();
    }
	#endregion

	/// <summary>
	/// Data del Juego
	/// </summary>
	public  class GameData
	{
		public int coins;
		public float experience;
		public int enemiesKilled;
    }
}
