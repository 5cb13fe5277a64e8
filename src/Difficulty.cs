/// <summary>
/// Game difficulty; LevelConfig keeps the chosen one.
/// </summary>
public enum Difficulty
{
    NORMAL,
    EASY
}
