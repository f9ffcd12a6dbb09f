/// <summary>
/// Shared constant: the animation fade time, just under 0.3.
/// </summary>
public static class Config
{
    public const float ANI_FADE_TIME = 0.29999f;
}
