/// <summary>
/// Turns game events into achievement IDs and reports each matching achievement as fully complete.
/// The events are an avatar kind reaching a level, a land level, an avatar kind upgrade, an
/// equipped wing item and a gacha type. Each Perform_ method finds its ID either in the static
/// table or through a switch. When the input matches nothing, the ID stays empty. Every method then
/// calls CompleteAchievement, which checks the controller and the ID before it reports. No state
/// changes after static initialization, so the methods can be called in any order, and repeated
/// calls report the same ID again.
/// </summary>
public class UIGameCenterHelper
{
    /// <summary>
    /// Holds one row of the avatar growth table, and a lookup matches a row only when both the kind
    /// and the level match.
    /// </summary>
    private class CAvatarGrowAchievement
    {
        public uint idxKind;
        public int uLevel;
        public string ID;
        /// <summary>
        /// Copies the arguments straight into the fields: k into idxKind, l into uLevel and i into
        /// ID.
        /// </summary>
        public CAvatarGrowAchievement(uint k, int l, string i)
        {
            idxKind = k;
            uLevel = l;
            ID = i;
        }
    }
    /// <summary>
    /// Perform_AvatarGrow searches this table. Kinds come in groups of ten, and within a group the
    /// kind goes up by one at levels 30, 40 and 60. For example, kind 10 covers levels 10 and 20,
    /// 11 covers 30, 12 covers 40 and 50, and 13 covers 60. A pair such as (11, 40) therefore finds
    /// no row. Each (kind, level) pair appears only once, so it doesn't matter that Array.Find
    /// returns the first match.
    /// </summary>
    private static CAvatarGrowAchievement[] AvatarGrowAchievement =
        {
            new CAvatarGrowAchievement(10, 10, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice01"),
			new CAvatarGrowAchievement(10, 20, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice02"),
			new CAvatarGrowAchievement(11, 30, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior01"),
			new CAvatarGrowAchievement(12, 40, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior01"),
			new CAvatarGrowAchievement(12, 50, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior02"),
			new CAvatarGrowAchievement(13, 60, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.knight"),

			new CAvatarGrowAchievement(20, 10, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice03"),
			new CAvatarGrowAchievement(20, 20, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice04"),
			new CAvatarGrowAchievement(21, 30, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior02"),
			new CAvatarGrowAchievement(22, 40, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior03"),
			new CAvatarGrowAchievement(22, 50, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior04"),
			new CAvatarGrowAchievement(23, 60, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.mage"),
			
			new CAvatarGrowAchievement(30, 10, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice05"),
			new CAvatarGrowAchievement(30, 20, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice06"),
			new CAvatarGrowAchievement(31, 30, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior03"),
			new CAvatarGrowAchievement(32, 40, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior05"),
			new CAvatarGrowAchievement(32, 50, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior06"),
			new CAvatarGrowAchievement(33, 60, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.archer"),
			
			new CAvatarGrowAchievement(40, 10, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice07"),
			new CAvatarGrowAchievement(40, 20, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.novice08"),
			new CAvatarGrowAchievement(41, 30, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior04"),
			new CAvatarGrowAchievement(42, 40, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior07"),
			new CAvatarGrowAchievement(42, 50, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior08"),
			new CAvatarGrowAchievement(43, 60, "com.example.littlelegends.normal.freefull.apple.global.ios.universal.thief"),
        };

    /// <summary>
    /// Reports a progress of 100, meaning complete, for the given ID. It does nothing when the ID
    /// is null or empty, and every Perform_ method relies on this to end quietly when there is no
    /// match.
    /// </summary>
    public static void CompleteAchievement(string strAchievementID)
    {
        // The null check on GameCenterControl.This skips reporting when no controller instance
        // exists, so callers don't need to check for it.
        if (GameCenterControl.This != null && !string.IsNullOrEmpty(strAchievementID))
            GameCenterControl.This.ReportProgress(strAchievementID, 100);
    }

    // 아바타 성장 업적
    public static void Perform_AvatarGrow(uint idxKind, int lv)
    {
		string strID = string.Empty;
		// Array.Find returns null when no row matches. For example, (20, 20) finds the level-20
		// row of the second group, while (20, 30) finds nothing because level 30 belongs to kind
		// 21.
		CAvatarGrowAchievement achievement = System.Array.Find(AvatarGrowAchievement, item => ((item.idxKind == idxKind) && (item.uLevel == lv)));
		if (achievement != null)
        {
			strID = achievement.ID;
        }

        // This call runs even when nothing matched, because an empty strID makes
        // CompleteAchievement return without reporting.
        CompleteAchievement(strID);
    }

    // 영지 성장 업적
    public static void Perform_LandGrow(int lv)
    {
        string strID = string.Empty;

        // Only the exact levels 10, 20 and 30 have cases, so a level such as 15 or 40 leaves strID
        // empty and reports nothing.
        switch (lv)
        {
            case 10: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.land01"; break;
            case 20: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.land02"; break;
            case 30: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.land03"; break;
        }

        CompleteAchievement(strID);
    }
    
	// 아바타 승급 업적
    public static void Perform_AvatarUpgrade(uint idxKind)
    {
        string strID = string.Empty;

        // The ID depends only on the kind. Cases exist just for kinds 11–13, 21–23, 31–33 and
        // 41–43, so the base kinds 10, 20, 30 and 40 report nothing.
        switch (idxKind)
        {
			case 11: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior05"; break;
			case 12: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior09"; break;
			case 13: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.upgradeknight"; break;
			
			case 21: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior06"; break;
			case 22: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior10"; break;
			case 23: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.upgrademage"; break;
			
			case 31: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior07"; break;
			case 32: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior11"; break;
			case 33: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.upgradearcher"; break;
			
			case 41: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.junior08"; break;
			case 42: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.senior12"; break;
			case 43: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.upgradethief"; break;
        }

        CompleteAchievement(strID);
    }

    // 날개 장착 업적
    public static void Perform_Wing(uint idxItem)
    {
        string strID = string.Empty;

        // Only these eight item indices report an achievement, and any other item index leaves
        // strID empty.
        switch (idxItem)
        {
			case 17021: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing01"; break;
			case 17044: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing02"; break;
			case 17042: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing03"; break;
			case 17043: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing04"; break;
			case 17149: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing05"; break;
			case 17150: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing06"; break;
			case 17151: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing07"; break;
			case 17152: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.wing08"; break;
        }

        CompleteAchievement(strID);
    }

    // 뽑기 업적
    public static void Perform_Gacha(ION.Rule.GACHA_TYPE eGachaType)
    {
        string strID = string.Empty;

        // Only the gold, silver and jewel gacha types have cases, so any other enum value leaves
        // strID empty and reports nothing.
        switch (eGachaType)
        {
            case ION.Rule.GACHA_TYPE.GACHA_GOLD: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.goldbox"; break;
            case ION.Rule.GACHA_TYPE.GACHA_SILVER: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.silverbox"; break;
            case ION.Rule.GACHA_TYPE.GACHA_JEWEL: strID = "com.example.littlelegends.normal.freefull.apple.global.ios.universal.warbox"; break;
        }

        CompleteAchievement(strID);
    }
}
