/*
 * Reads enchant prices per level from an XML file and looks them up by level. Load takes each
 * LEVEL under ENCHANT_WORK_TREE and lets ReadData build its price from the PROPERTY children. It
 * stores the result in a hashtable keyed by the boxed int level, which LookupData's int parameter
 * matches.
 */
using System;
using System.Collections;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{

public class CEnchantWork
{
    private CMoneyBundle m_rEnchantPrice;

	public CEnchantWork() {}

	public CMoneyBundle EnchantPrice  { set { m_rEnchantPrice = value; } get { return m_rEnchantPrice; } }
}

public class CEnchantWorkTable : ITable
{
	private Hashtable m_mapData = new Hashtable();
	
	public CEnchantWorkTable() {}

	public bool Load( String strFileName )
	{
		String strText = CPathRule.ReadText(strFileName);

		XMLParser parser = new XMLParser();
		CDebugRule.Assert( parser != null );
		XMLNode rNode = parser.Parse(strText);
        XMLNode rItem = null;


        foreach (XMLNode eachItem in rNode["ENCHANT_WORK_TREE"] as XMLNodeList)
        {
            rItem = eachItem as XMLNode;
            CDebugRule.Assert(rItem != null);


            foreach (XMLNode eachPair in rItem["LEVEL"] as XMLNodeList)
            {
                rItem = eachPair as XMLNode;
                CDebugRule.Assert(rItem != null);

                // Convert.ToInt32 turns a missing INDEX into level 0.
                int nLevel = Convert.ToInt32(rItem["@INDEX"]);
                CEnchantWork rEnchantWork = new CEnchantWork();
                CDebugRule.Assert(rEnchantWork != null);
                if (!ReadData(rItem["PROPERTY"] as XMLNodeList, rEnchantWork))
                    return CDebugRule.ErrorReturn(false);

                // 等级需要判断，不允许重复
                if (m_mapData.ContainsKey(nLevel))
                    return CDebugRule.ErrorReturn(false);
                m_mapData.Add(nLevel, rEnchantWork);
            }
        }

        return true;
	}
	public bool Save( String strFileName )
	{
        return CDebugRule.ErrorReturn(strFileName, false);
	}

	/// <summary>
	/// On a miss, rEnchantWork is left as passed in and false is returned.
	/// </summary>
	public bool LookupData( int uLevel, ref CEnchantWork rEnchantWork )
	{
		if( !m_mapData.ContainsKey( uLevel ) )
			return false;
		else rEnchantWork = m_mapData[uLevel] as CEnchantWork;
		return true;
	}
	
	/// <summary>
	/// Only PROP_PRICE_ENCHANT is accepted. A missing GOLD or GEM attribute converts to 0, and a
	/// second price property replaces the first. An empty list leaves EnchantPrice null and still
	/// returns true.
	/// </summary>
	protected bool ReadData(XMLNodeList rNodeList, CEnchantWork rEnchantWork)
	{
        XMLNode rItem = null;
	    String rValueText = String.Empty;

        PROPERTY_TYPE eType	= PROPERTY_TYPE.PROP_UNKNOWN;
        foreach(XMLNode eachItem in rNodeList)
        {
            rItem = eachItem as XMLNode;
            CDebugRule.Assert( rItem != null );
            rValueText = rItem["@NAME"] as String;

            eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

            switch( eType )
            {
                case PROPERTY_TYPE.PROP_PRICE_ENCHANT:
                    {
                        int nGold = Convert.ToInt32(rItem["@GOLD"] as String);
                        int nGem = Convert.ToInt32(rItem["@GEM"] as String);
                        // The constructor takes the gem amount first and gold second, the reverse
                        // of the order in which the attributes are read above.
                        rEnchantWork.EnchantPrice = new CMoneyBundle(nGem, nGold);
                    }
                    break;
                default:
                    return CDebugRule.ErrorReturn(rValueText, false);
            } // switch
        }
	    return true;
	}
} 

}
