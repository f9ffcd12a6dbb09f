/*
 * Groups UI text into small static classes of string and char constants by use: NGUI colour-tagged
 * name formats, chat-command markers, composite format strings with numbered {n} placeholders,
 * grade letters, object names, resource paths, local-storage key templates and a sprite name. No
 * method here formats anything; callers supply the arguments. When one of these strings goes
 * through string.Format, a placeholder index without a matching argument throws FormatException.
 */
using System;
using UnityEngine;

namespace UIString
{
    /// <summary>
    ///     채팅에 쓰이는 UI 스트링스
    /// </summary>
    public static class Chat
    {
        /// <summary>
        /// Each format wraps {0} in parentheses inside an NGUI colour tag that [-] closes, and only
        /// the hex colour differs. For example, string.Format(Name_Me, "Hero") gives
        /// "[66FFFF](Hero)[-]". Name_Normal uses the same colour as Common.ChatText.
        /// </summary>
        public const string Name_Me = "[66FFFF]({0})[-]";
        public const string Name_Friend = "[CE66FF]({0})[-]";
        public const string Name_Normal = "[F0F040]({0})[-]";
    }

    /// <summary>
    ///     채팅 명령어류에 쓰이는 UI 스트링스
    /// </summary>
    public static class ChatCommand
    {
        /// <summary>
        /// IsCommnad is '[', the first character of Emotion. EmotionMake joins two values with a
        /// single space, so string.Format(EmotionMake, Emotion, 3) gives "[EMOTION] 3".
        /// </summary>
        public const Char IsCommnad = '[';
        public const String Emotion = "[EMOTION]";
        public const String EmotionMake = "{0} {1}";
    }

    /// <summary>
    ///     자잘한 UI 문구들의 UI 스트링스
    /// </summary>
    public static class Common
    {
        public const String NullString = "";
        /// <summary>
        /// Empty holds the five-letter word "Empty", so comparing text against it does not test for
        /// a zero-length string.
        /// </summary>
        public const String Empty = "Empty";
        public const String Zero = "0";
        public const String One = "1";
        public const String On = "On";
        public const String Off = "Off";
        /// <summary>
        /// NewLine is two characters, a backslash and n, not a line break. NewLineChar below is the
        /// real '\n', so swapping one for the other turns the written-out form into actual breaks.
        /// </summary>
        public const String NewLine = "\\n";
        public const Char NewLineChar = '\n';
        public const String Sign_LessThan = "<";
        public const String Sign_GreaterThan = ">";
        public const String Slash = " / ";
        public const String RateText = "{0}/{1}";
        public const String Percent = "{0}%";
        public const String HpPercent = "HP : {0}%";
        public const String XpPercent = "EXP : {0}%";
        public const String LevelFull = "Level. {0}";
        public const String LP = "LP : {0}";
        public const String LevelShort = "Lv. {0}";
        public const String LevelType3 = "(Lv.{0})";
        public const String LevelType4 = "Lv.{0}";
        public const String LevelType5 = "Lv.{0}";
        public const String NameLevel = "{0}(Lv.{1})";
        public const String LandLevel = "+ {0}";
        public const String NameLevel_White = "{0} [CECAC4](Lv.{1})[-]";
        public const String DungeonName = "{0} - {1}";
        public const String Number = "({0})";
        public const String PotionNumber = "x {0}";
        /// <summary>
        /// D2 pads an integer to two digits, so Format(Time, 5, 7) gives "5:07". The D specifier
        /// accepts only integer types, and a float argument throws FormatException.
        /// </summary>
        public const String Time = "{0}:{1:D2}";
        public const String Second = "{0}.{1}";
        /// <summary>
        /// D4 pads to four digits: Format(FriendCardName, 42) gives "0042", and
        /// Format(FriendCardObjectName, 42, "A") gives "0042_A".
        /// </summary>
        public const String FriendCardName = "{0:D4}";
        public const String FriendCardObjectName = "{0:D4}_{1}";
        public const String Number2Type = "{0:D2}";
        public const String MaterialName = " Material";
        public const String AddNumber = "+ {0}";
        /// <summary>
        /// N0 inserts group separators with no decimals, so 1234567 becomes "1,234,567" under an
        /// English culture. The separator follows the current culture.
        /// </summary>
        public const String Gold = "{0:N0}";
        public const String Plus = "+{0}";
        public const String SpaceFormat = "{0} {1}";
        public const String JP_Name = "{0}{1}";
        public const Char SpaceChar = ' ';
        public const String SpaceString = " ";
        public const String SpaceString2 = "  ";
        public const String SpaceString3 = "   ";
        public const String ChangeBadword = " * ";
        public const String MONEY_DOLLAR = "$";
        /// <summary>
        /// "\\" is an escape, so MONEY_WON is a single backslash character.
        /// </summary>
        public const String MONEY_WON = "\\";
        public const String CN_DOLLAR = "Y";
        public const String NoteFrom = "From. {0}";
        public const String NameOver = "~";
        public const String StringOver = "...";
        /// <summary>
        /// The placeholders appear out of order, so four arguments are required:
        /// Format(VersionFormat, 1, 2, 3, Global_Version) gives "Global : V.1.2(BDV.3)".
        /// </summary>
        public const String VersionFormat = "{3} : V.{0}.{1}(BDV.{2})";
        public const String CN_Version = "CN";
        public const String Global_Version = "Global";
        public const String ChatText = "[F0F040]({0})[-] {1}";
        public const String AreaName = "{0}[F0F040](ch{1})[-]";
        public const String AddBracket = "{0}({1})";
        public const String GuestMark = "@";
        public const String CP = " CP";
    }

    /// <summary>
    ///     등급 스트링스
    /// </summary>
    public static class Grade
    {
        public const String GRADE_N = "N";
        public const String GRADE_D = "D";
        public const String GRADE_C = "C";
        public const String GRADE_B = "B";
        public const String GRADE_A = "A";
        public const String GRADE_S = "S";
    }

    /// <summary>
    ///     아이템 UI 스트링스
    /// </summary>
    public static class Item
    {
        /// <summary>
        /// Format(ItemName_FullType, 3, "Sword") gives "+3 Sword", with the number first and the
        /// name second.
        /// </summary>
        public const String ItemName_FullType = "+{0} {1}";
        public const String ItemName_Count = "({0})";
        public const String MaterialCountLess = "[ff8080]{0}[-]";
        public const String MaterialCountEnought = "[8080ff]{0}[-]";
        public const String AbilityDescription = "{0} : {1}";
        public const String AbilityDescription_Tab = "     {0} : {1}";
        public const String AbilityDescription_NewLine = "\\n{0} : {1}";
        /// <summary>
        /// Only the first number is coloured, so Format(InventoryCount_Error, 31, 30) gives
        /// "[E56565]31[-]/30". The HouseInventoryCount_ pair adds surrounding parentheses.
        /// </summary>
        public const String InventoryCount_Error = "[E56565]{0}[-]/{1}";
        public const String InventoryCount_Normal = "{0}/{1}";
        public const String HouseInventoryCount_Error = "([E56565]{0}[-]/{1})";
        public const String HouseInventoryCount_Normal = "({0}/{1})";
    }

    /// <summary>
    ///     미션 UI 스트링스
    /// </summary>
    public static class Mission
    {
        /// <summary>
        /// Each mission format ends with two written-out "\n" pairs, not real breaks.
        /// Format(GoalDescription2, "Goal", 3, 10) gives "- Goal(3/10)" followed by those four
        /// characters twice.
        /// </summary>
        public const String GoalDescription = "- {0}\\n\\n";
        public const String GoalDescription2 = "- {0}({1}/{2})\\n\\n";
        public const String RewardXP = "{0} XP\\n\\n";
        public const String RewardGold = "{0} Gold\\n\\n";
        public const String RewardGem = "{0} Gem\\n\\n";
        public const String RewardItem = "({0})\\n\\n";
        public const String GoalText = "{0} ({1})";
        public const String Episode = "EP{0}";
    }

    /// <summary>
    ///     NGUI 계층 구조
    /// </summary>
    public static class Node
    {
        public const String NameCard = "Attach_NameCard";
        public const String Condition = "Attach_Condition";
    }

    /// <summary>
    ///     각종 경로
    /// </summary>
    public static class Path
    {
        /// <summary>
        ///     공용 아이콘 경로
        /// </summary>
        public const String IconAtlasPath = "UIIcons/";

        /// <summary>
        ///     고정 아이콘 경로
        /// </summary>
        public const String IconAtlasStaticPath = "_NGUI/Raw_Data/UIIconsStatic/";
    }

    /// <summary>
    ///     프리펩 경로
    /// </summary>
    public static class Prefab
    {
        /// <summary>
        ///     NPC 텍스처 아틀라스 경로
        /// </summary>
        public const String NpcAtlasPath = @"_NGUI/Atlas/VenoaAtlas";
        /// <summary>
        /// Several of these resource names contain spaces ("EmptyAtlas Normal", "Camera - Popup"),
        /// and the spaces must stay part of the path.
        /// </summary>
        public const String EmptyAtlasPath = @"_NGUI/Atlas/EmptyAtlas";
        public const String EmptyAtlasMaterialPath = @"_NGUI/Atlas/EmptyMaterial";
        public const String EmptyNormalAtlasPath = @"_NGUI/Atlas/EmptyAtlas Normal";
        public const String EmptyNormalAtlasMaterialPath = @"_NGUI/Atlas/EmptyMaterial Normal";
        public const String PrefabCameraPopup = "_NGUI/AddOn/Camera - Popup";
        public const String EmptyHero = "Characters/Hero/char_shadow";
        public const String ItemIconStepBGPath = @"_NGUI/Prefab/Icon/ItemIconStepBG";
        public const String GalrarexImagePath = @"_NGUI/Atlas/GalrarexLogo";
    }

    /// <summary>
    ///     로컬 저장소 관련 스트링
    /// </summary>
    public static class Save
    {
        /// <summary>
        /// The values here are storage keys. TutorialIndex and EnergyGiveTime build one key per
        /// argument, for example Format(TutorialIndex, 3) gives "Tutorial_3". Changing a value
        /// means data saved under the old key is no longer reached through these constants.
        /// </summary>
        public const String TutorialIndex = "Tutorial_{0}";
        public const String KakaoMessageCount = "KakaoMessageCount";
        public const String KakaoInivteMessageCount = "KakaoInviteMessageCount";
        public const String KakaoMessageTime = "KakaoMessageTime";
        public const String KakaoInviteMessageTime = "KakaoInviteMessageTime";
        public const String EnergyGiveTime = "EnergyGiveTime_{0}";
    }


    /// <summary>
    ///     스프라이트 이름 스트링
    /// </summary>
    public static class Sprite
    {
        /// <summary>
        /// Inside namespace UIString, the name Sprite binds to this class ahead of
        /// UnityEngine.Sprite, because types in the enclosing namespace are looked up before
        /// using-directive imports. Files that import both namespaces must qualify the name.
        /// </summary>
        public const String FriendFace = "Default";
    }
}
