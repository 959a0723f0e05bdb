/// <summary>
/// In the order of UIReady's difficulty buttons (the button index is cast to it).
/// </summary>
public enum GameDifficultyType
{
    Easy,
    Normal,
    Hard
}
