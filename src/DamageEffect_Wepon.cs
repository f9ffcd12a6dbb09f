/*
 * Keys hit effects by WEAPON_ANI_TYPE instead of by number, using the same build-once Hashtable
 * pattern. All six registered weapon types resolve to the same node and effect path.
 */
using System.Collections;
using ION.Rule;

public class DamageEffect_Wepon
{
	private static Hashtable m_Data;
	
	public DamageEffect_Wepon(){}
	static DamageEffect_Wepon()
	{
		m_Data = new Hashtable();
	 	RegistAllData();
	}

	private static void REGIST_DATA(WEAPON_ANI_TYPE key, string nodeName, string effectName)
	{
		NodeFxUnit fxUnit = new NodeFxUnit(nodeName, effectName);
		m_Data.Add(key,fxUnit);
	}
	
	/// <summary>
	/// The enum key is boxed on both insert and lookup, so matching works by enum value. A type not
	/// registered in RegistAllData returns null.
	/// </summary>
	public static NodeFxUnit FindData(WEAPON_ANI_TYPE key )
	{
		if (m_Data.ContainsKey(key))
			return m_Data[key] as NodeFxUnit;
		return null;
	}
	
	private static void RegistAllData()
	{
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_ONE_HAND_SWORD, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_TWO_HAND_SWORD, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_DAGGER, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_STICK, "Bip01 Spine1", "Common/dmg_common_1");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_BOW, "Bip01 Spine1", "Common/dmg_common_1");
	}
}
