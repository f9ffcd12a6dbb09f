/*
 * Maps unsigned integer keys to the body node and effect path of a hit effect. The static
 * constructor creates the Hashtable and then runs RegistAllData, which sends each entry through
 * REGIST_DATA; after that the table is only read, through FindData. All 175 registered keys name
 * the same node and effect path, but each key gets its own NodeFxUnit object. Keys outside the
 * registered set give null from FindData, so callers need a null check before using the result.
 */
using System.Collections;

public class DamageEffect_Mob
{
	/// <summary>
	/// Holds boxed uint keys mapped to NodeFxUnit values. It is written only while the type
	/// initializes and is read by FindData afterwards.
	/// </summary>
	private static Hashtable m_Data;
	
	/// <summary>
	/// Instances carry no state. Creating one only triggers the static constructor if it has not
	/// run yet.
	/// </summary>
	public DamageEffect_Mob(){}
	/// <summary>
	/// The runtime runs this once, before the class is first used, so the table is filled before
	/// any FindData call can read it.
	/// </summary>
	static DamageEffect_Mob()
	{
		// This must be assigned before RegistAllData runs, because REGIST_DATA writes straight
		// into m_Data and would throw NullReferenceException on a null field.
		m_Data = new Hashtable();
	 	// An exception thrown here, such as one from a duplicate key, surfaces as
	 	// TypeInitializationException and leaves the whole class unusable for the rest of the
	 	// process.
	 	RegistAllData();
	}

	/// <summary>
	/// Builds a fresh NodeFxUnit for each key from the node name and effect path, so entries never
	/// share an instance even when their arguments match.
	/// </summary>
	private static void REGIST_DATA(uint key, string nodeName, string effectName)
	{
		NodeFxUnit fxUnit = new NodeFxUnit(nodeName, effectName);
		// Hashtable.Add throws ArgumentException when the key is already present, so each key may
		// appear only once in RegistAllData. The key is boxed as uint, and FindData must box the
		// same type, because a boxed int of equal value does not compare equal to it.
		m_Data.Add(key,fxUnit);
	}
	
	/// <summary>
	/// Returns the stored NodeFxUnit reference itself, not a copy, so every caller that asks for
	/// the same key receives the same object. For example, FindData(10000u) yields the unit built
	/// from "Bip01 Spine1" and "Common/dmg_common_1".
	/// </summary>
	public static NodeFxUnit FindData(uint key )
	{
		// ContainsKey guards the indexer. On a Hashtable the indexer alone would already give null
		// for a missing key, and the as cast would turn any non-NodeFxUnit value into null as
		// well.
		if (m_Data.ContainsKey(key))
			return m_Data[key] as NodeFxUnit;
		// Reached for any key that is not registered, for example 9999, 10159 or 0.
		return null;
	}
	
	/// <summary>
	/// Called only from the static constructor, and private, so the set of keys is fixed once
	/// initialization finishes.
	/// </summary>
	private static void RegistAllData()
	{
        // Keys 10000 through 10158 form an unbroken run of 159 entries.
        REGIST_DATA(10000u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10001u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10002u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10003u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10004u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10005u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10006u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10007u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10008u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10009u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10010u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10011u, "Bip01 Spine1", "Common/dmg_common_1");

        // After the first group of twelve keys, the blank lines mark groups of sixteen. They mean
        // nothing to the table, which sees only the individual Add calls.
        REGIST_DATA(10012u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10013u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10014u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10015u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10016u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10017u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10018u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10019u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10020u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10021u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10022u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10023u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10024u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10025u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10026u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10027u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10028u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10029u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10030u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10031u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10032u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10033u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10034u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10035u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10036u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10037u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10038u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10039u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10040u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10041u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10042u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10043u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10044u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10045u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10046u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10047u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10048u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10049u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10050u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10051u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10052u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10053u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10054u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10055u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10056u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10057u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10058u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10059u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10060u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10061u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10062u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10063u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10064u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10065u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10066u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10067u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10068u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10069u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10070u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10071u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10072u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10073u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10074u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10075u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10076u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10077u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10078u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10079u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10080u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10081u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10082u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10083u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10084u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10085u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10086u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10087u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10088u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10089u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10090u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10091u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10092u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10093u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10094u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10095u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10096u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10097u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10098u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10099u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10100u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10101u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10102u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10103u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10104u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10105u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10106u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10107u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10108u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10109u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10110u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10111u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10112u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10113u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10114u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10115u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10116u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10117u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10118u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10119u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10120u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10121u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10122u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10123u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10124u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10125u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10126u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10127u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10128u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10129u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10130u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10131u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10132u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10133u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10134u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10135u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10136u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10137u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10138u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10139u, "Bip01 Spine1", "Common/dmg_common_1");

        REGIST_DATA(10140u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10141u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10142u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10143u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10144u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10145u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10146u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10147u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10148u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10149u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10150u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10151u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10152u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10153u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10154u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10155u, "Bip01 Spine1", "Common/dmg_common_1");

        // From here the keys are no longer consecutive. 10159, 10161, 10167, 10168 and 10171 are
        // skipped, so FindData returns null for those five values while their neighbours resolve.
        REGIST_DATA(10156u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10157u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10158u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10160u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10162u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10163u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10164u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10165u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10166u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10169u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10170u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10172u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10173u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10174u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10175u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10176u, "Bip01 Spine1", "Common/dmg_common_1");

        // 10179 is the highest registered key, so any key above it also returns null.
        REGIST_DATA(10177u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10178u, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(10179u, "Bip01 Spine1", "Common/dmg_common_1");
    }
}
