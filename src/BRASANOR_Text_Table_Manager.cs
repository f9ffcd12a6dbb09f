/// <summary>
/// Texts of game events named in code rather than by index. Each name stands for its row of the
/// message table.
/// </summary>
public static class BRASANOR_Text_Table_Manager
{
    public enum TextName : uint
    {
        PVP_Event_Idle = 417000010,
        PVP_Event_Win  = 417000002,
        PVP_Event_Lose = 417000003,
    }

    public static string GetText(TextName eName)
    {
        return UIHelper.STR((uint)eName);
    }
}
