/*
 * Registers keys 1 through 10 with one shared effect path and an empty node name, each key getting
 * its own NodeFxUnit. FindData returns null for 0 or for anything above 10.
 */
using System.Collections;

public class DropItemGetEffect
{
	private static Hashtable m_Data;
	
	public DropItemGetEffect(){}
	static DropItemGetEffect()
	{
		m_Data = new Hashtable();
	 	RegistAllData();
	}

	private static void REGIST_DATA(uint key, string nodeName, string effectName)
	{
		NodeFxUnit fxUnit = new NodeFxUnit(nodeName, effectName);
		m_Data.Add(key, fxUnit);
	}
	
	public static NodeFxUnit FindData(uint key )
	{
		if (m_Data.ContainsKey(key))
			return m_Data[key] as NodeFxUnit;
		return null;
	}
	
	private static void RegistAllData()
	{
		// Only the key is reassigned between calls, so changing nodeName or effectName here
		// changes all ten entries at once.
		uint key; string nodeName; string effectName;
		nodeName = string.Empty; effectName = "Common/get_item";

		key = 1; REGIST_DATA(key, nodeName, effectName);
		key = 2; REGIST_DATA(key, nodeName, effectName);
		key = 3; REGIST_DATA(key, nodeName, effectName);
		key = 4; REGIST_DATA(key, nodeName, effectName);
		key = 5; REGIST_DATA(key, nodeName, effectName);
		key = 6; REGIST_DATA(key, nodeName, effectName);
		key = 7; REGIST_DATA(key, nodeName, effectName);
		key = 8; REGIST_DATA(key, nodeName, effectName);
		key = 9; REGIST_DATA(key, nodeName, effectName);
		key = 10; REGIST_DATA(key, nodeName, effectName);
	}
}
