/// <summary>
/// Tags the scripts look objects up by.
/// </summary>
public static class Tag
{
    public const string PLANET = "Planet";
    public const string PLAYER = "Player";
    public const string PLAYER_HEAD = "PlayerHead";
    public const string GROUND = "Ground";
    public const string END_MENU = "EndMenu";
    public const string PAUSE_BUTTON = "PauseButton";
    public const string SOUND = "Sound";
}
