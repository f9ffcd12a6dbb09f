/*
 * Collects sound clip paths as string constants in one static class, so callers name a clip by
 * constant instead of spelling out its path. Every non-empty value is a forward-slash relative
 * path that starts with "Sound/" and has no file extension. The values are grouped by name prefix:
 * ambience and music, weapon, unit, UI, work and training effects, town and character events,
 * skills, character effects, voices, monsters and item touch sounds. Nothing here loads or plays
 * audio, and the constants only carry text to the code that does.
 */
namespace Strings
{
    /// <summary>
    /// The numbered suffixes (_001, _002, ...) only give a position within a group, so the path
    /// string is the only clue to which clip a constant names; read the value before reusing a
    /// constant. These are const fields, so their text is compiled into the code that reads them,
    /// and another assembly keeps an old value until it is rebuilt.
    /// </summary>
    public static class SoundPath
    {
        /// <summary>
        /// The ambience loops live in Sound/Ambience and the BGM_ entries below live in Sound/BGM,
        /// so the second path segment shows which group a value came from.
        /// </summary>
        public const string Ambience_01 = @"Sound/Ambience/AMB_HuntingArea";
        public const string Ambience_02 = @"Sound/Ambience/AMB_Town";
        public const string Ambience_03 = @"Sound/Ambience/AMB_Night";
        /// <summary>
        /// BGM_ numbers do not follow the file names. For example, BGM_04 points at ION_Title_Loops
        /// and BGM_07 at Master_ION_Night, so map a number to a track by its value and not by its
        /// index.
        /// </summary>
        public const string BGM_01 = @"Sound/BGM/Field";
        public const string BGM_02 = @"Sound/BGM/Town";
        public const string BGM_03 = @"Sound/BGM/Dungeon";
        public const string BGM_04 = @"Sound/BGM/ION_Title_Loops";
        /// <summary>
        /// BGM_05 (Boss_Main) and BGM_06 (Boss_Intro02) are two separate files, and nothing here
        /// links them, so any intro-then-main order has to be arranged by the caller.
        /// </summary>
        public const string BGM_05 = @"Sound/BGM/Boss_Main";
        public const string BGM_06 = @"Sound/BGM/Boss_Intro02";
        public const string BGM_07 = @"Sound/BGM/Master_ION_Night";
        public const string BGM_08 = @"Sound/BGM/PvP_BGM";
        public const string BGM_09 = @"Sound/BGM/Dungeon_Story";
        public const string BGM_10 = @"Sound/BGM/Prologue_BGM";

        /// <summary>
        /// Weapon_001 to Weapon_004 are miss sounds, one per weapon kind, in the order two-hand
        /// sword, claw, one-hand sword, arrow. The same four kinds come back in the same order in
        /// the Training_ group and as touch sounds further down.
        /// </summary>
        public const string Weapon_001 = @"Sound/FX/Weapon/TwohandSword_Miss";
        public const string Weapon_002 = @"Sound/FX/Weapon/Claw_Miss";
        public const string Weapon_003 = @"Sound/FX/Weapon/OnehandSword_Miss";
        public const string Weapon_004 = @"Sound/FX/Weapon/Arrow_Miss";
        public const string Weapon_005 = @"Sound/FX/Weapon/Shield_Attack";
        /// <summary>
        /// Weapon_006 and Weapon_007 split ordinary hits from critical hits, and Weapon_011 and
        /// Weapon_012 repeat that split with a _Fire suffix on the same file names.
        /// </summary>
        public const string Weapon_006 = @"Sound/FX/Weapon/Hit_Normal";
        public const string Weapon_007 = @"Sound/FX/Weapon/Hit_Critical";
        public const string Weapon_008 = @"Sound/FX/Weapon/Fireball";
        public const string Weapon_009 = @"Sound/FX/Weapon/Damage";
        public const string Weapon_010 = @"Sound/FX/Weapon/Dagger_Attack";
        public const string Weapon_011 = @"Sound/FX/Weapon/Hit_Normal_Fire";
        public const string Weapon_012 = @"Sound/FX/Weapon/Hit_Critical_Fire";

        /// <summary>
        /// Unit_001 and Unit_002 form a start and finish pair (Build_Structure,
        /// Structure_Complete). Unit_006 holds Upgrade_Begin, which is a different file from
        /// Unit_003's Upgrade_Field.
        /// </summary>
        public const string Unit_001 = @"Sound/FX/Unit/Build_Structure";
        public const string Unit_002 = @"Sound/FX/Unit/Structure_Complete";
        public const string Unit_003 = @"Sound/FX/Unit/Upgrade_Field";
        public const string Unit_004 = @"Sound/FX/Unit/Build_Farm";
        public const string Unit_005 = @"Sound/FX/Unit/Symbol_Start";
        public const string Unit_006 = @"Sound/FX/Unit/Upgrade_Begin";

        /// <summary>
        /// The UI_ clips share the Sound/FX/UI folder with the Touch_ group at the end of the
        /// class, so that folder holds more files than this group lists.
        /// </summary>
        public const string UI_001 = @"Sound/FX/UI/Click";
        public const string UI_002 = @"Sound/FX/UI/Mission_Tab";
        public const string UI_003 = @"Sound/FX/UI/Alerts";
        public const string UI_004 = @"Sound/FX/UI/Mission_Complete";
        public const string UI_005 = @"Sound/FX/UI/Beep";
        public const string UI_006 = @"Sound/FX/UI/Inventory";
        public const string UI_007 = @"Sound/FX/UI/Join_Field";
        public const string UI_008 = @"Sound/FX/UI/Normal_PopUp";
        /// <summary>
        /// UI_009 to UI_011 are three separate enchant clips (Whole, Begin, Complete), and UI_016
        /// is a shorter Enchant_Short. Nothing here ties them into a sequence, so playing begin and
        /// then complete is up to the caller.
        /// </summary>
        public const string UI_009 = @"Sound/FX/UI/New_Enchant_Whole";
        public const string UI_010 = @"Sound/FX/UI/New_Enchant_Begin";
        public const string UI_011 = @"Sound/FX/UI/New_Enchant_Complete";
        /// <summary>
        /// UI_012 and UI_013 pair a box-get clip with a box-open clip, and UI_022 and UI_023
        /// further down give a full and a short version of another box opening.
        /// </summary>
        public const string UI_012 = @"Sound/FX/UI/Golden_Box_Get";
        public const string UI_013 = @"Sound/FX/UI/Golden_Box_Open";
        public const string UI_014 = @"Sound/FX/UI/StageClear";
        public const string UI_015 = @"Sound/FX/UI/On_Promotion";
        public const string UI_016 = @"Sound/FX/UI/Enchant_Short";
        public const string UI_017 = @"Sound/FX/UI/Invited";
        public const string UI_018 = @"Sound/FX/UI/Buff";
        public const string UI_019 = @"Sound/FX/UI/Debuff";
        public const string UI_020 = @"Sound/FX/UI/New_Dungeon_Unlocked";
        public const string UI_021 = @"Sound/FX/UI/New_Area_Unlocked";
        public const string UI_022 = @"Sound/FX/UI/Gatchabox_Open";
        public const string UI_023 = @"Sound/FX/UI/Gatchabox_Short";

        /// <summary>
        /// Work_ paths live in Sound/FX/Work, the same folder that the Training_ group below uses.
        /// </summary>
        public const string Work_001 = @"Sound/FX/Work/Plant_Start";
        public const string Work_002 = @"";
        public const string Work_003 = @"";
        public const string Work_004 = @"";
        public const string Work_005 = @"Sound/FX/Work/Training_Start";
        /// <summary>
        /// The Producing_ files are spread across Work_006 (Skill), Work_011 (plain), Work_013
        /// (Potion) and Work_014 (Hotel), and the Harvest_ files across Work_007, Work_010 and
        /// Work_012, so a kind of work is not found by consecutive numbers.
        /// </summary>
        public const string Work_006 = @"Sound/FX/Work/Producing_Skill";
        public const string Work_007 = @"Sound/FX/Work/Harvest_Jewel";
        public const string Work_008 = @"";
        public const string Work_009 = @"";
        public const string Work_010 = @"Sound/FX/Work/Harvest_Training";
        public const string Work_011 = @"Sound/FX/Work/Producing";
        public const string Work_012 = @"Sound/FX/Work/Harvest_Fruit";
        public const string Work_013 = @"Sound/FX/Work/Producing_Potion";
        public const string Work_014 = @"Sound/FX/Work/Producing_Hotel";
        public const string Work_015 = @"Sound/FX/Work/In_Exchange";
        public const string Work_016 = @"";
        public const string Work_017 = @"Sound/FX/Work/Skill_Complete";
        public const string Work_018 = @"Sound/FX/Work/Start_Weapon";
        public const string Work_019 = @"Sound/FX/Work/Inn_Recovery_begin";
        /// <summary>
        /// Work_020 points at Training_Start_SJ, which is a different file from Work_005's
        /// Training_Start. The suffix is kept exactly as written.
        /// </summary>
        public const string Work_020 = @"Sound/FX/Work/Training_Start_SJ";

        /// <summary>
        /// Training_ clips are stored under Sound/FX/Work, not in a folder of their own.
        /// Training_001 to Training_004 follow the weapon order of Weapon_001 to Weapon_004, and
        /// Training_005 and Training_006 mirror Weapon_006 (Hit_Normal) and Weapon_008 (Fireball)
        /// with a Training_ prefix.
        /// </summary>
        public const string Training_001 = @"Sound/FX/Work/Training_TwohandSword";
        public const string Training_002 = @"Sound/FX/Work/Training_Claw";
        public const string Training_003 = @"Sound/FX/Work/Training_OnehandSword";
        public const string Training_004 = @"Sound/FX/Work/Training_Arrow";
        public const string Training_005 = @"Sound/FX/Work/Training_Hit_Normal";
        public const string Training_006 = @"Sound/FX/Work/Training_Fireball";
        /// <summary>
        /// Training_007 and Training_008 split the training voice into a female and a male file,
        /// the same split that the Female_ and Male_ groups use.
        /// </summary>
        public const string Training_007 = @"Sound/FX/Work/Training_Voice_Female1";
        public const string Training_008 = @"Sound/FX/Work/Training_Voice_Male1";

        /// <summary>
        /// The folder name "Town Event" contains a space, and that space is part of the path, so
        /// any code that splits, trims or rebuilds these strings must keep it.
        /// </summary>
        public const string TownEvent_001 = @"Sound/FX/Town Event/Levelup_Town";
        public const string TownEvent_002 = @"Sound/FX/Town Event/Exp";
        public const string TownEvent_003 = @"Sound/FX/Town Event/GetGold";
        /// <summary>
        /// TownEvent_004 is the zoom-out clip and TownEvent_005 the zoom-in clip, in that order.
        /// </summary>
        public const string TownEvent_004 = @"Sound/FX/Town Event/ZoomOut";
        public const string TownEvent_005 = @"Sound/FX/Town Event/ZoomIn";
        public const string TownEvent_006 = @"Sound/FX/Town Event/Buy";
        public const string TownEvent_007 = @"Sound/FX/Town Event/Celebration";

        /// <summary>
        /// These paths use the folder "Character Event" (also with a space), while the constants
        /// use the prefix AvatarEvent_, so constant names and folder names do not match word for
        /// word.
        /// </summary>
        public const string AvatarEvent_001 = @"Sound/FX/Character Event/LevelUp_Hero";
        public const string AvatarEvent_002 = @"Sound/FX/Character Event/Potion";
        public const string AvatarEvent_003 = @"Sound/FX/Character Event/GetItem";
        public const string AvatarEvent_004 = @"Sound/FX/Character Event/Rebirth";
        public const string AvatarEvent_005 = @"Sound/FX/Character Event/RandomChoice";
        /// <summary>
        /// AvatarEvent_006 (Hire_Levelup) and AvatarEvent_007 (Levelup_At_Field) are files separate
        /// from AvatarEvent_001 (LevelUp_Hero) and from TownEvent_001, so there are four distinct
        /// level-up clips across the groups.
        /// </summary>
        public const string AvatarEvent_006 = @"Sound/FX/Character Event/Hire_Levelup";
        public const string AvatarEvent_007 = @"Sound/FX/Character Event/Levelup_At_Field";
        public const string AvatarEvent_008 = @"Sound/FX/Character Event/Change_Cloth";

        /// <summary>
        /// The AvatarSKill_ paths sit in Sound/Character/Skill, one file per skill, each named
        /// after its skill.
        /// </summary>
        public const string AvatarSKill_001 = @"Sound/Character/Skill/Penetration";
        public const string AvatarSKill_002 = @"Sound/Character/Skill/CurseofBlood";
        public const string AvatarSKill_003 = @"Sound/Character/Skill/ThrustDeeply";
        public const string AvatarSKill_004 = @"Sound/Character/Skill/PoisonTeeth";
        public const string AvatarSKill_005 = @"Sound/Character/Skill/Frozen";
        /// <summary>
        /// AvatarSKill_006, AvatarSKill_019 and AvatarSKill_020 name three distinct files:
        /// ShieldSwing, ShieldSwing1 and ShieldSwing2. The bare name is not an alias of either
        /// numbered one.
        /// </summary>
        public const string AvatarSKill_006 = @"Sound/Character/Skill/ShieldSwing";
        public const string AvatarSKill_007 = @"Sound/Character/Skill/NailofBear";
        public const string AvatarSKill_008 = @"Sound/Character/Skill/Wound";
        public const string AvatarSKill_009 = @"Sound/Character/Skill/HealSelf";
        public const string AvatarSKill_010 = @"Sound/Character/Skill/Shotforall";
        public const string AvatarSKill_011 = @"Sound/Character/Skill/FireEx";
        public const string AvatarSKill_012 = @"Sound/Character/Skill/TrickShot";
        public const string AvatarSKill_013 = @"Sound/Character/Skill/whirlwind";
        public const string AvatarSKill_014 = @"Sound/Character/Skill/Teleport";
        public const string AvatarSKill_015 = @"Sound/Character/Skill/BindArrow";
        public const string AvatarSKill_016 = @"Sound/Character/Skill/DarkChip";
        public const string AvatarSKill_017 = @"Sound/Character/Skill/FrozenArrow";
        public const string AvatarSKill_018 = @"Sound/Character/Skill/Lightening";
        public const string AvatarSKill_019 = @"Sound/Character/Skill/ShieldSwing1";
        public const string AvatarSKill_020 = @"Sound/Character/Skill/ShieldSwing2";
        public const string AvatarSKill_021 = @"Sound/Character/Skill/SwordSpirit";

        public const string AvatarEffect_001 = @"";
        public const string AvatarEffect_002 = @"Sound/Character/Effect/Bleeding";
        /// <summary>
        /// There are five footstep clips: the bare Footstep at AvatarEffect_003, then Footstep_1 to
        /// Footstep_4 at AvatarEffect_004 to AvatarEffect_007. In that run the file number is the
        /// constant number minus 3, so AvatarEffect_006 gives Footstep_3.
        /// </summary>
        public const string AvatarEffect_003 = @"Sound/Character/Effect/Footstep";
        public const string AvatarEffect_004 = @"Sound/Character/Effect/Footstep_1";
        public const string AvatarEffect_005 = @"Sound/Character/Effect/Footstep_2";
        public const string AvatarEffect_006 = @"Sound/Character/Effect/Footstep_3";
        public const string AvatarEffect_007 = @"Sound/Character/Effect/Footstep_4";
        public const string AvatarEffect_008 = @"Sound/Character/Effect/Body_fall";
        public const string AvatarEffect_009 = @"Sound/Character/Effect/Knee";

        /// <summary>
        /// These 22 constants hold only 8 distinct paths. Female1 appears at 001, 006, 010, 013,
        /// 016 and 019; Female2 at 002, 007, 011, 014 and 017; Female0 at 004, 008 and 020; and the
        /// bare name at 005, 009, 012 and 022. Equal const strings are the same value to any
        /// comparison or dictionary key. A switch with two case labels whose constants are equal
        /// will not compile.
        /// </summary>
        public const string Female_001 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_002 = @"Sound/Character/Female/Voice_Attack_Female2";
        public const string Female_003 = @"Sound/Character/Female/Voice_Attack_Female3";
        public const string Female_004 = @"Sound/Character/Female/Voice_Attack_Female0";
        public const string Female_005 = @"Sound/Character/Female/Voice_Attack_Female";
        public const string Female_006 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_007 = @"Sound/Character/Female/Voice_Attack_Female2";
        public const string Female_008 = @"Sound/Character/Female/Voice_Attack_Female0";
        public const string Female_009 = @"Sound/Character/Female/Voice_Attack_Female";
        public const string Female_010 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_011 = @"Sound/Character/Female/Voice_Attack_Female2";
        public const string Female_012 = @"Sound/Character/Female/Voice_Attack_Female";
        public const string Female_013 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_014 = @"Sound/Character/Female/Voice_Attack_Female2";
        /// <summary>
        /// Female_015 (Voice_Event) and Female_018 (Voice_Levelup) are the only non-attack entries
        /// in the group.
        /// </summary>
        public const string Female_015 = @"Sound/Character/Female/Voice_Event_Female";
        public const string Female_016 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_017 = @"Sound/Character/Female/Voice_Attack_Female2";
        public const string Female_018 = @"Sound/Character/Female/Voice_Levelup_Female";
        public const string Female_019 = @"Sound/Character/Female/Voice_Attack_Female1";
        public const string Female_020 = @"Sound/Character/Female/Voice_Attack_Female0";
        /// <summary>
        /// Female_021 is the only entry that points at Voice_Attack_Female9, just as Female_003 is
        /// the only one that points at Female3.
        /// </summary>
        public const string Female_021 = @"Sound/Character/Female/Voice_Attack_Female9";
        public const string Female_022 = @"Sound/Character/Female/Voice_Attack_Female";

        /// <summary>
        /// Male_ mirrors Female_ entry for entry: Male_n names the same file as Female_n with
        /// "Female" replaced by "Male", so Female_021 gives ...Female9 and Male_021 gives ...Male9.
        /// A voice can therefore be switched by prefix while keeping the same number, and the same
        /// duplicates hold here.
        /// </summary>
        public const string Male_001 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_002 = @"Sound/Character/Male/Voice_Attack_Male2";
        public const string Male_003 = @"Sound/Character/Male/Voice_Attack_Male3";
        public const string Male_004 = @"Sound/Character/Male/Voice_Attack_Male0";
        public const string Male_005 = @"Sound/Character/Male/Voice_Attack_Male";
        public const string Male_006 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_007 = @"Sound/Character/Male/Voice_Attack_Male2";
        public const string Male_008 = @"Sound/Character/Male/Voice_Attack_Male0";
        public const string Male_009 = @"Sound/Character/Male/Voice_Attack_Male";
        public const string Male_010 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_011 = @"Sound/Character/Male/Voice_Attack_Male2";
        public const string Male_012 = @"Sound/Character/Male/Voice_Attack_Male";
        public const string Male_013 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_014 = @"Sound/Character/Male/Voice_Attack_Male2";
        /// <summary>
        /// As in the Female_ group, Male_015 and Male_018 are the only event and level-up voices,
        /// and every other Male_ entry is an attack voice.
        /// </summary>
        public const string Male_015 = @"Sound/Character/Male/Voice_Event_Male";
        public const string Male_016 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_017 = @"Sound/Character/Male/Voice_Attack_Male2";
        public const string Male_018 = @"Sound/Character/Male/Voice_Levelup_Male";
        public const string Male_019 = @"Sound/Character/Male/Voice_Attack_Male1";
        public const string Male_020 = @"Sound/Character/Male/Voice_Attack_Male0";
        public const string Male_021 = @"Sound/Character/Male/Voice_Attack_Male9";
        public const string Male_022 = @"Sound/Character/Male/Voice_Attack_Male";

        /// <summary>
        /// Monster clips share one flat folder, Sound/Monster, with no subfolder per creature, so
        /// each file name carries the creature first and then the action. Cat uses plain digits for
        /// its variants: Cat_Attack1 to Cat_Attack3 at Mon_001 to Mon_003, and Cat_Die1 to Cat_Die3
        /// at Mon_004 to Mon_006.
        /// </summary>
        public const string Mon_001 = @"Sound/Monster/Cat_Attack1";
        public const string Mon_002 = @"Sound/Monster/Cat_Attack2";
        public const string Mon_003 = @"Sound/Monster/Cat_Attack3";
        public const string Mon_004 = @"Sound/Monster/Cat_Die1";
        public const string Mon_005 = @"Sound/Monster/Cat_Die2";
        public const string Mon_006 = @"Sound/Monster/Cat_Die3";
        public const string Mon_007 = @"Sound/Monster/Cat_Scratch";
        public const string Mon_008 = @"Sound/Monster/Eyeball_Light";
        public const string Mon_009 = @"Sound/Monster/Fly_Cap";
        public const string Mon_010 = @"Sound/Monster/Head_Attack";
        /// <summary>
        /// JellyB numbers its variants as bare, 01, 02 (attacks at Mon_011 to Mon_013, deaths at
        /// Mon_014 to Mon_016), unlike Cat's 1 to 3. The leading zero is part of the file name.
        /// </summary>
        public const string Mon_011 = @"Sound/Monster/JellyB_Attack";
        public const string Mon_012 = @"Sound/Monster/JellyB_Attack01";
        public const string Mon_013 = @"Sound/Monster/JellyB_Attack02";
        public const string Mon_014 = @"Sound/Monster/JellyB_Die";
        public const string Mon_015 = @"Sound/Monster/JellyB_Die01";
        public const string Mon_016 = @"Sound/Monster/JellyB_Die02";
        /// <summary>
        /// The Snake_ names put a hyphen between creature and action (Snake_Green-Attack), where
        /// most other names use underscores. The hyphen is part of the file name.
        /// </summary>
        public const string Mon_017 = @"Sound/Monster/Snake_Green-Attack";
        public const string Mon_018 = @"Sound/Monster/Snake_Green-Attack_Skill";
        public const string Mon_019 = @"Sound/Monster/Snake_White-Attack";
        public const string Mon_020 = @"Sound/Monster/Snake_White-Attack_Skill_Cold";
        public const string Mon_021 = @"Sound/Monster/Snake_White-Attack_Skill_BigSnow";
        public const string Mon_022 = @"Sound/Monster/Snake_Boss-Attack";
        public const string Mon_023 = @"Sound/Monster/Snake_Boss-Attack_SKill_Tail";
        public const string Mon_024 = @"Sound/Monster/Snake_Boss-Attack_SKill_Stone";
        public const string Mon_025 = @"Sound/Monster/Snake_Boss-Attack_SKill_Light";
        /// <summary>
        /// Snake deaths follow the JellyB numbering: Snake_Death, Snake_Death01 and Snake_Death02
        /// at Mon_026 to Mon_028.
        /// </summary>
        public const string Mon_026 = @"Sound/Monster/Snake_Death";
        public const string Mon_027 = @"Sound/Monster/Snake_Death01";
        public const string Mon_028 = @"Sound/Monster/Snake_Death02";
        /// <summary>
        /// Mon_029 belongs with the JellyB_ clips at Mon_011 to Mon_016 even though it is numbered
        /// after the snake entries, so Mon_ numbers are not grouped by creature.
        /// </summary>
        public const string Mon_029 = @"Sound/Monster/JellyB_Jump";
        public const string Mon_030 = @"Sound/Monster/Mouse_Attack";
        public const string Mon_031 = @"Sound/Monster/Mouse_Dead";
        public const string Mon_032 = @"Sound/Monster/Rabbit_Footstep";
        public const string Mon_033 = @"Sound/Monster/Rabbit_Attack";
        public const string Mon_034 = @"Sound/Monster/Fox_Catqueen_Attack";
        public const string Mon_035 = @"Sound/Monster/Fox_Spell";
        public const string Mon_036 = @"Sound/Monster/Wolf_Attack";
        public const string Mon_037 = @"Sound/Monster/Wolf_Dead";
        public const string Mon_038 = @"Sound/Monster/Wolf_Howling";
        public const string Mon_039 = @"Sound/Monster/Bear_Attack";
        public const string Mon_040 = @"Sound/Monster/Bear_Dead";
        public const string Mon_041 = @"Sound/Monster/Bear_Skill";
        public const string Mon_042 = @"Sound/Monster/Spider_Attack";
        public const string Mon_043 = @"Sound/Monster/Spider_Stone_Attack";
        public const string Mon_044 = @"Sound/Monster/Spider_Poison";
        public const string Mon_045 = @"Sound/Monster/SpiderWeb";
        public const string Mon_046 = @"Sound/Monster/Eyeball_Blind";
        /// <summary>
        /// HornMushroom has three clips at Mon_047 to Mon_049 (Spin, Attack, Poison), and each is
        /// its own file rather than a numbered variant.
        /// </summary>
        public const string Mon_047 = @"Sound/Monster/HornMushroom_Spin";
        public const string Mon_048 = @"Sound/Monster/HornMushroom_Attack";
        public const string Mon_049 = @"Sound/Monster/HornMushroom_Poison";
        public const string Mon_050 = @"Sound/Monster/NineTailFox_Spell";
        public const string Mon_051 = @"Sound/Monster/Boss_Skill_Set1";
        public const string Mon_052 = @"Sound/Monster/Boss_Skill_Set2";
        public const string Mon_053 = @"Sound/Monster/PussyQueen_Claw";
        public const string Mon_054 = @"Sound/Monster/JellyKing_Attack";
        public const string Mon_055 = @"Sound/Monster/JellyKing_Skill";
        public const string Mon_056 = @"Sound/Monster/Pig_Attack";
        public const string Mon_057 = @"Sound/Monster/Lizard_King_Attack";
        public const string Mon_058 = @"Sound/Monster/Wood_Mob_Attack";
        public const string Mon_059 = @"Sound/Monster/Wood_Mob_Death";
        public const string Mon_060 = @"Sound/Monster/Wolfman_Attack";
        public const string Mon_061 = @"Sound/Monster/Lizard_Attack";
        public const string Mon_062 = @"Sound/Monster/BigMonster_Footstep";
        public const string Mon_063 = @"Sound/Monster/Lizard_King_Skill";
        public const string Mon_064 = @"Sound/Monster/Little_Lizard_Skill";
        public const string Mon_065 = @"Sound/Monster/Wolfman_Howling";
        public const string Mon_066 = @"Sound/Monster/Pig_Boss_Attack";
        /// <summary>
        /// Mon_067 to Mon_069 name a three-step set (Destroy_First, Destroy_Second, Destroy_End) by
        /// file name only, and nothing here orders them.
        /// </summary>
        public const string Mon_067 = @"Sound/Monster/Destroy_First";
        public const string Mon_068 = @"Sound/Monster/Destroy_Second";
        public const string Mon_069 = @"Sound/Monster/Destroy_End";

        /// <summary>
        /// Touch_ clips live in Sound/FX/UI next to the UI_ group. Eleven materials come as three
        /// numbered takes (for example Shield_Iron1 to Shield_Iron3). Seven have a single clip:
        /// Ring, Accessories, Bead, Cube, Spell_jam, Pumkin and Stone. That accounts for the 40
        /// entries.
        /// </summary>
        public const string Touch_001 = @"Sound/FX/UI/Touch_Shield_Iron1";
        public const string Touch_002 = @"Sound/FX/UI/Touch_Shield_Iron2";
        public const string Touch_003 = @"Sound/FX/UI/Touch_Shield_Iron3";
        public const string Touch_004 = @"Sound/FX/UI/Touch_Shield_Wood1";
        public const string Touch_005 = @"Sound/FX/UI/Touch_Shield_Wood2";
        public const string Touch_006 = @"Sound/FX/UI/Touch_Shield_Wood3";
        public const string Touch_007 = @"Sound/FX/UI/Touch_Ring";
        public const string Touch_008 = @"Sound/FX/UI/Touch_Accessories";
        /// <summary>
        /// The sword files put an underscore before the digit (Touch_Sword_1), unlike Touch_Claw1
        /// below. The value is the file name as stored.
        /// </summary>
        public const string Touch_009 = @"Sound/FX/UI/Touch_Sword_1";
        public const string Touch_010 = @"Sound/FX/UI/Touch_Sword_2";
        public const string Touch_011 = @"Sound/FX/UI/Touch_Sword_3";
        public const string Touch_012 = @"Sound/FX/UI/Touch_Claw1";
        public const string Touch_013 = @"Sound/FX/UI/Touch_Claw2";
        public const string Touch_014 = @"Sound/FX/UI/Touch_Claw3";
        public const string Touch_015 = @"Sound/FX/UI/Touch_Bow_Wood1";
        public const string Touch_016 = @"Sound/FX/UI/Touch_Bow_Wood2";
        public const string Touch_017 = @"Sound/FX/UI/Touch_Bow_Wood3";
        public const string Touch_018 = @"Sound/FX/UI/Touch_Bow_Iron1";
        public const string Touch_019 = @"Sound/FX/UI/Touch_Bow_Iron2";
        public const string Touch_020 = @"Sound/FX/UI/Touch_Bow_Iron3";
        public const string Touch_021 = @"Sound/FX/UI/Touch_Bead";
        public const string Touch_022 = @"Sound/FX/UI/Touch_Skull1";
        public const string Touch_023 = @"Sound/FX/UI/Touch_Skull2";
        public const string Touch_024 = @"Sound/FX/UI/Touch_Skull3";
        public const string Touch_025 = @"Sound/FX/UI/Touch_Cube";
        public const string Touch_026 = @"Sound/FX/UI/Touch_Spell_jam";
        public const string Touch_027 = @"Sound/FX/UI/Touch_Pumkin";
        public const string Touch_028 = @"Sound/FX/UI/Touch_Cloth1";
        public const string Touch_029 = @"Sound/FX/UI/Touch_Cloth2";
        public const string Touch_030 = @"Sound/FX/UI/Touch_Cloth3";
        public const string Touch_031 = @"Sound/FX/UI/Touch_Leather1";
        public const string Touch_032 = @"Sound/FX/UI/Touch_Leather2";
        public const string Touch_033 = @"Sound/FX/UI/Touch_Leather3";
        /// <summary>
        /// Touch_Iron1 to Touch_Iron3 are a set separate from Touch_Shield_Iron1 to
        /// Touch_Shield_Iron3 at Touch_001 to Touch_003.
        /// </summary>
        public const string Touch_034 = @"Sound/FX/UI/Touch_Iron1";
        public const string Touch_035 = @"Sound/FX/UI/Touch_Iron2";
        public const string Touch_036 = @"Sound/FX/UI/Touch_Iron3";
        public const string Touch_037 = @"Sound/FX/UI/Touch_Bottle1";
        public const string Touch_038 = @"Sound/FX/UI/Touch_Bottle2";
        public const string Touch_039 = @"Sound/FX/UI/Touch_Bottle3";
        public const string Touch_040 = @"Sound/FX/UI/Touch_Stone";
    }
}
