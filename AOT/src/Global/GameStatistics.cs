/// <summary>
/// A difficulty's multipliers: on the coins and experience of each kill, and on the enemies'
/// defence and attack power.
/// </summary>
[System.Serializable]
public class GameStatistics
{
    public float coinsMultiplier = 1f;
    public float expMultiplier = 1f;
    public float enemyDefenseMultiplier = 1f;
    public float enemyPowerAtkMultiplier = 1f;
}
