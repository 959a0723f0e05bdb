using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One difficulty's game: its hordes in order, the enemies they bring and its multipliers.
/// </summary>
public class GameSetting : ScriptableObject
{
    public GameDifficultyType difficulty;
    public GameStatistics gameStatistics = new GameStatistics();
    public List<int> enemiesGame = new List<int>();

    [SerializeField]
    private List<HordeSetting> m_Hordes = new List<HordeSetting>();

    public int numberHorde { get { return m_Hordes.Count; } }

    public HordeSetting GetHorde(int index)
    {
        return m_Hordes[index];
    }
}
