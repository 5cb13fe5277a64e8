/// <summary>
/// Player state: on a planet, rolling after a platform landing, or one of the flying states
/// (jumping off a planet, falling to one, lost in space).
/// </summary>
public enum PStatus
{
    PLANET,
    ROLL,
    JUMPING,
    FALLING,
    SPACE
}

public static class PStatusExtensions
{
    public static bool IsFlying(this PStatus status)
    {
        return status == PStatus.JUMPING || status == PStatus.FALLING || status == PStatus.SPACE;
    }
}
