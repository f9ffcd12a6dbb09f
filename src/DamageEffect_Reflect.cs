/*
 * Holds nine hard-coded entries, each pairing a uint key with the "Bip01 Root" node, an effect
 * path and a sound path. The static constructor fills them once, and FindData reads them,
 * returning null for unknown keys.
 */
using System.Collections.Generic;

public class DamageEffect_Reflect
{
	private static Dictionary<uint, NodeFxUnit> m_Data;
	
	public DamageEffect_Reflect(){}
	static DamageEffect_Reflect()
	{
		m_Data = new Dictionary<uint,NodeFxUnit>();
	 	RegistAllData();
	}

	private static void REGIST_DATA(uint key, string nodeName, string effectName, string soundName)
	{
		NodeFxUnit fxUnit = new NodeFxUnit(nodeName, effectName, soundName);
		// Dictionary.Add throws ArgumentException on a repeated key, so each literal in
		// RegistAllData must be distinct. The int literals there convert implicitly to uint.
		m_Data.Add(key,fxUnit);
	}
	
	public static NodeFxUnit FindData(uint key )
	{
		if (m_Data.ContainsKey(key))
			return m_Data[key];
		return null;
	}
	
	private static void RegistAllData()
	{
        REGIST_DATA(500103, "Bip01 Root", "Common/dmg_common_1", "Sound/FX/UI/Buff");
        REGIST_DATA(500104, "Bip01 Root", "buff/PotionBuff02", "Sound/FX/UI/Buff");
        REGIST_DATA(500203, "Bip01 Root", "Common/dmg_common_1", "Sound/FX/UI/Buff");
        REGIST_DATA(500204, "Bip01 Root", "buff/PotionBuff02", "Sound/FX/UI/Buff");
        REGIST_DATA(500303, "Bip01 Root", "Common/dmg_common_1", "Sound/FX/UI/Buff");
        REGIST_DATA(500304, "Bip01 Root", "buff/PotionBuff02", "Sound/FX/UI/Buff");



        REGIST_DATA(500117, "Bip01 Root", "ItemAttribute/Item_Bonus_Att", "Sound/FX/UI/Buff");
        REGIST_DATA(500217, "Bip01 Root", "ItemAttribute/Item_Bonus_Att", "Sound/FX/UI/Buff");
        REGIST_DATA(500319, "Bip01 Root", "ItemAttribute/Item_Bonus_Att", "Sound/FX/UI/Buff");
        	
	}
}
