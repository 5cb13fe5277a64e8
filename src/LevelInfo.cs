/// <summary>
/// Read-only description of a level after construction: name, world, star and time values, and an
/// optional easy-version name that the four-argument constructor leaves null. GetTime returns the
/// stored time plus 10 whenever LevelConfig's difficulty is EASY, so its value follows the current
/// difficulty.
/// </summary>
public class LevelInfo
{
    string name;
    int time;
    int stars;
    int world;
    string easyVersion;

    public LevelInfo(string name, int world, int stars, int time)
    {
        this.name = name;
        this.stars = stars;
        this.time = time;
        this.world = world;
        easyVersion = null;
    }

    public LevelInfo(string name, int world, int stars, int time, string easyVersion)
    {
        this.name = name;
        this.stars = stars;
        this.time = time;
        this.world = world;
        this.easyVersion = easyVersion;
    }

    public string GetName()
    {
        return name;
    }

    public int GetTime()
    {
        if (LevelConfig.GetDifficulty().Equals(Difficulty.EASY))
        {
            return time + 10;
        }
        return time;
    }

    public int GetStars()
    {
        return stars;
    }

    public int GetWorld()
    {
        return world;
    }

    public string GetEasyVersion()
    {
        return easyVersion;
    }

}
