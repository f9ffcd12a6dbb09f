/*
 * Maps WEAPON_ANI_TYPE values to hit sound paths. Only three types are registered, and
 * WAT_EMPTY_HAND and WAT_STICK share one path.
 */
using System.Collections;
using ION.Rule;

public class DamageSound_Weapon
{
	private static Hashtable m_Data;
	
	public DamageSound_Weapon(){}
	static DamageSound_Weapon()
	{
		m_Data = new Hashtable();
	 	RegistAllData();
	}

	private static void REGIST_DATA(WEAPON_ANI_TYPE key, string data)
	{
		m_Data.Add(key,data);
	}
	
	public static string FindData(WEAPON_ANI_TYPE key )
	{
		if (m_Data.ContainsKey(key))
			return m_Data[key] as string;
		// Unregistered types return string.Empty rather than null, so callers test for an empty
		// string.
		return string.Empty;
	}
	
	private static void RegistAllData()
	{
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, "Sound/FX/Weapon/StaffHit_Leather");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_TWO_HAND_SWORD, "Sound/FX/Weapon/SwordHit_Leather");
        REGIST_DATA(WEAPON_ANI_TYPE.WAT_STICK, "Sound/FX/Weapon/StaffHit_Leather");
	}
}
