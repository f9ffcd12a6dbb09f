/*
 * Builds a static lookup from uint ability or condition keys to the effect and sound shown for
 * them, filled once by the static constructor and read through FindData. Each key maps to one Data
 * entry with two separate slots: a one-shot effect, set by REGIST_DATA_ONESHOT, and a duration
 * effect, set by the REGIST_DATA overloads. Each helper creates the entry the first time it sees a
 * key and otherwise fills only its own slot. A key given both kinds of call therefore ends up with
 * both effects, whatever the call order, and a slot never registered stays null.
 */
using System.Collections.Generic;

public class AbilityEffectScript
{
    /// <summary>
    /// Key to effect table. Only the registration helpers write it, and they run from the static
    /// constructor; FindData reads it.
    /// </summary>
    static Dictionary<uint, Data> m_Data;
    /// <summary>
    /// One entry per key. Either field may be null: keys registered only through REGIST_DATA have
    /// no one-shot effect, and in this table only some potion keys also get one.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Set only by REGIST_DATA_ONESHOT, through the three-string NodeFxUnit constructor, so its
        /// icon and mask indexes stay at 0.
        /// </summary>
        public NodeFxUnit m_OneshotEffect;
        /// <summary>
        /// Set by any REGIST_DATA overload. A later REGIST_DATA on the same key replaces this value
        /// instead of adding a second effect.
        /// </summary>
        public NodeFxUnit m_DurationEffect;
    }

    /// <summary>
    /// The runtime runs this once, before the first access to a static member such as FindData, so
    /// the table is complete before any lookup.
    /// </summary>
    static AbilityEffectScript()
    {
        // Must come before RegistAllData, because every helper reads and writes m_Data.
        m_Data = new Dictionary<uint, Data>();
        RegistAllData();
    }

    /// <summary>
    /// Registers or replaces the one-shot effect for key and keeps any duration effect already
    /// stored. For 390003, the earlier REGIST_DATA call created the entry, so this call only fills
    /// m_OneshotEffect on it.
    /// </summary>
    static void REGIST_DATA_ONESHOT(uint key, string nodeName, string effectName, string SoundName)
    {
        if (m_Data.ContainsKey(key))
        {
            m_Data[key].m_OneshotEffect = new NodeFxUnit(nodeName, effectName, SoundName);
        }
        else
        {
            Data data = new Data();
            data.m_OneshotEffect = new NodeFxUnit(nodeName, effectName, SoundName);
            m_Data.Add(key, data);
        }
    }

    /// <summary>
    /// Five-argument form: stores a duration effect with the given icon index and a mask index
    /// fixed at 0. On an existing key it overwrites only m_DurationEffect and leaves the one-shot
    /// effect in place.
    /// </summary>
    static void REGIST_DATA(uint key, string nodeName, string effectName, string soundName, uint ICON)
    {
        if (m_Data.ContainsKey(key))
        {
            m_Data[key].m_DurationEffect = new NodeFxUnit(nodeName, effectName, soundName, ICON, 0);
        }
        else
        {
            Data data = new Data();
            data.m_DurationEffect = new NodeFxUnit(nodeName, effectName, soundName, ICON, 0);
            m_Data.Add(key, data);
        }
    }

    /// <summary>
    /// Duration effect with a sound but no icon; IconIndex and MaskIndex keep their default of 0.
    /// </summary>
    static void REGIST_DATA(uint key, string nodeName, string effectName, string soundName)
    {
        if (m_Data.ContainsKey(key))
        {
            m_Data[key].m_DurationEffect = new NodeFxUnit(nodeName, effectName, soundName);
        }
        else
        {
            Data data = new Data();
            data.m_DurationEffect = new NodeFxUnit(nodeName, effectName, soundName);
            m_Data.Add(key, data);
        }
    }

    /// <summary>
    /// Duration effect with only node and effect names. The two-string NodeFxUnit constructor sets
    /// SoundName to an empty string, not null.
    /// </summary>
    static void REGIST_DATA(uint key, string nodeName, string effectName)
    {
        if (m_Data.ContainsKey(key))
        {
            m_Data[key].m_DurationEffect = new NodeFxUnit(nodeName, effectName);            
        }
        else
        {
            Data data = new Data();
            data.m_DurationEffect = new NodeFxUnit(nodeName, effectName);            
            m_Data.Add(key, data);
        }
    }

    /// <summary>
    /// Returns the stored entry itself, so a change made through it is seen by every later lookup
    /// of that key. An unregistered key gives null, and even for a found entry each effect slot
    /// still has to be checked for null.
    /// </summary>
    public static Data FindData(uint key)
    {
        if (m_Data.ContainsKey(key))
        {
            return m_Data[key];
        }
        return null;
    }

    /// <summary>
    /// Order matters only within one key: the first call creates the entry, and a second
    /// REGIST_DATA on that key would replace the duration effect registered before it.
    /// </summary>
    static void RegistAllData()
    {
        //각 어빌리티를 원샷(딜, 킬, 회복) 혹은, <주기적으로 소모되며, 특정상관관계로 사라지지출력되는 이펙트>의 로직에 따라 등록되는 함수가 다르다.
        //각 로직에 맞추어 등록한다.

        //Nomal Attack Effect
        uint key = 1000;
        // Normal-attack entry: the damage effect attaches at the named node with an empty sound.
        // Because ICON is passed, this takes the icon-and-mask overload with both indexes at 0.
        string nodeName = "Bip01 Spine1";
        string fileName = "Common/sfx_common_damage1";
        string soundName = string.Empty;
        uint ICON = 0;
        REGIST_DATA(key, nodeName, fileName, soundName, ICON);

        //hp
        REGIST_DATA(390001, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 0);
        // Potion entries pass empty node and effect names, so their duration effect carries only
        // the sound and an icon index. 390001 and 390002 use icon 0 and get no one-shot effect;
        // each key after them pairs a nonzero icon with a one-shot effect.
        REGIST_DATA(390002, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 0);
        REGIST_DATA(390003, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100000);
        REGIST_DATA_ONESHOT(390003, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390004, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100003);
        REGIST_DATA_ONESHOT(390004, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390005, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100001);
        REGIST_DATA_ONESHOT(390005, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390006, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100002);
        REGIST_DATA_ONESHOT(390006, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        //mp
        REGIST_DATA(390009, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100006);
        REGIST_DATA_ONESHOT(390009, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390010, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100007);
        REGIST_DATA_ONESHOT(390010, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390011, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100008);
        REGIST_DATA_ONESHOT(390011, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        // Keys need not be listed in numeric order: 390007 and 390008 come after 390011 here, and
        // lookups do not depend on that order.
        REGIST_DATA(390007, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100004);
        REGIST_DATA_ONESHOT(390007, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390008, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100005);
        REGIST_DATA_ONESHOT(390008, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        //sp
        REGIST_DATA(390012, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100009);
        REGIST_DATA_ONESHOT(390012, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390013, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100010);
        REGIST_DATA_ONESHOT(390013, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

        REGIST_DATA(390014, string.Empty, string.Empty, "Sound/FX/Character Event/Potion", 100011);
        REGIST_DATA_ONESHOT(390014, "Bip01 Root", "Common/sfx_common_mp1", string.Empty);

		// 특별 지정
        REGIST_DATA(40001901, "Bip01 Root", string.Empty, string.Empty, 10019);

		/* 스킬 : 호위무사 : 스승님의 그림자 */
		REGIST_DATA(40002401, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		// Each skill block gives ten consecutive keys, ending in 01 to 10, the same node, effect
		// file and icon index, with an empty sound.
		REGIST_DATA(40002402, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002403, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002404, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002405, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002406, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002407, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002408, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002409, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);
		REGIST_DATA(40002410, "Bip01 Root", "buff/skill_buff02", string.Empty, 10007);

		/* 스킬 : 교각 : 하이킥 */
		REGIST_DATA(40004101, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004102, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004103, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004104, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004105, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004106, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004107, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004108, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004109, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);
		REGIST_DATA(40004110, "Bip01 Root", "buff/skill_buff04", string.Empty, 10015);

		/* 스킬 : 운검 : 근본 연마 */
		REGIST_DATA(40001601, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001602, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001603, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001604, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001605, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001606, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001607, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001608, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001609, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);
		REGIST_DATA(40001610, "Bip01 Root", "buff/skill_buff01", string.Empty, 10003);

		/* 스킬 : 미소녀 : 사과 꿀꺽 */
		REGIST_DATA(40001001, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001002, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001003, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001004, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001005, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001006, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001007, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001008, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001009, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);
		REGIST_DATA(40001010, "Bip01 Root", "buff/skill_buff03", string.Empty, 10011);

        /* ALCDefine.h에 명시 */
        REGIST_DATA((uint)ALC.ALC_INJURED, "Attach_Condition", "Common/UnusualCondition_Injured", string.Empty, 0);
        // Condition keys are ALC enum values cast to uint and share the table with the numeric
        // keys, so an enum value equal to another key would replace that key's duration effect.
        // Every condition attaches to the Attach_Condition node, and among them only stun has a
        // sound.
        REGIST_DATA((uint)ALC.ALC_DARKNESS, "Attach_Condition", "Common/UnusualCondition_Blind", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_WEAKEN, "Attach_Condition", "Common/UnusualCondition_Lethargic", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_UNARMED, "Attach_Condition", "Common/UnusualCondition_Nonresisting", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_STUN, "Attach_Condition", "Common/UnusualCondition_Stun", "Sound/Character/Effect/Stun", 0);
        REGIST_DATA((uint)ALC.ALC_CONFUSION, "Attach_Condition", "Common/UnusualCondition_Confused", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_SILENCE, "Attach_Condition", "Common/UnusualCondition_Silence", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_FROZEN, "Attach_Condition", "Common/UnusualCondition_Frozen", string.Empty, 0);
        REGIST_DATA((uint)ALC.ALC_BOUND, "Attach_Condition", "Common/UnusualCondition_Hold", string.Empty, 0);
        /* ALCDefine.h에 명시 */

        //CONDITION 출혈 관련
        REGIST_DATA((uint)400063, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        // Every bleeding entry uses the same node, effect and sound and differs only in key. Each
        // key is written out literally; nothing here derives 4000632 from 400063.
        REGIST_DATA((uint)4000632, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000633, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)400074, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000742, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000743, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)400075, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000752, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000753, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)400077, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000772, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000773, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);


        // 400094 is registered alone, not as a group of three like its neighbours.
        REGIST_DATA((uint)400094, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);

        REGIST_DATA((uint)400080, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000802, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000803, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)400085, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000852, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000853, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)400086, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000862, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
        REGIST_DATA((uint)4000863, "Attach_Condition", "Common/UnusualCondition_Bleeding", "Sound/Character/Effect/Bleeding", 0);
    }
}
