/*
 * Stores a two-level table: an outer Hashtable keyed by uint holds inner Hashtables keyed by
 * ushort site index, whose values are node names. FindData walks both levels and returns
 * string.Empty if either level lacks the key.
 */
using System.Collections;

public class ElpisSiteNodeScript
{
	private static Hashtable m_Data;
	
	public ElpisSiteNodeScript(){}
	static ElpisSiteNodeScript()
	{
		m_Data = new Hashtable();
	 	RegistAllData();
	}

	private static void REGIST_DATA(uint key, ushort site_index, string nodeName)
	{
		if(m_Data.ContainsKey(key) == false)
			m_Data.Add(key, new Hashtable());

		var obj = m_Data[key] as Hashtable;
		// A duplicate key and site pair is ignored rather than thrown, so the first registration
		// wins.
		if(obj.ContainsKey(site_index) == false)
			obj.Add(site_index, nodeName);
	}
	
	public static string FindData(uint elpis_id, ushort site_id )
	{
		if (m_Data.ContainsKey(elpis_id) && (m_Data[elpis_id] as Hashtable).ContainsKey(site_id))
			return (m_Data[elpis_id] as Hashtable)[site_id] as string;
		return string.Empty;
	}
	
	private static void RegistAllData()
	{
        uint key = 1;
        ushort site_index = 1;
        string nodeName = "SITE_01";
        REGIST_DATA(key, site_index, nodeName);

        key = 1;
        site_index = 2;
        nodeName = "SITE_02";
        REGIST_DATA(key, site_index, nodeName);

        // Site index 4 carries the name SITE_03, so FindData(1, 4) returns it while FindData(1, 3)
        // returns string.Empty.
        key = 1;
        site_index = 4;
        nodeName = "SITE_03";
        REGIST_DATA(key, site_index, nodeName);
	}
}
