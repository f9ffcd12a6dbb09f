/// <summary>
/// Clip numbers within one animation type of the animation list table. Numbers are 1-based
/// positions (AniList.FindClipInfo), so ANI_NUMBER1 is the type's default clip.
/// </summary>
public static class ANI
{
    public const int ANI_NUMBER1 = 1;
}
