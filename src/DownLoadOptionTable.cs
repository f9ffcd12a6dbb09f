/*
 * Holds download options parsed from an XML string: whether PvP is open, whether its icon shows,
 * and a map from event dungeon index to description text. One static instance is shared by all
 * callers. DownLoadOption clears it and then calls Load, and other code reads the results through
 * the properties and the two dungeon lookups.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;

public class DownLoadOptionTable
{
	public static DownLoadOptionTable This = new DownLoadOptionTable();

	// 요새던전 전장 오픈
	bool m_bPvPActive = false;
	bool m_bPvPIconActive = false;
	public bool IsPvPActive { get { return m_bPvPActive; } }
	public bool IsPvPIconActive { get { return m_bPvPIconActive; } }
	
	Hashtable m_EventDungeons = new Hashtable();
	/// <summary>
	/// Keys are boxed uint dungeon indices and values are description strings, so lookups must pass
	/// a uint for ContainsKey to match.
	/// </summary>
	public Hashtable EventDungeons { get { return m_EventDungeons; } }
	
	#region Methods
	/// <summary>
	/// Walks the DOWNLOAD_OPTION nodes, and each one resets the PvP flag and the dungeon map before
	/// it is read, so when several are present only the last one's values remain. Returns true
	/// whenever parsing runs to the end.
	/// </summary>
	public bool Load( string streemXml )
	{
		// Server Message
		XMLParser parser = new XMLParser();
		CDebugRule.Assert(string.Empty, parser != null);
		
		XMLNode cXMLNode = parser.Parse( streemXml );

		if( cXMLNode != null )
		{
			XMLNodeList cXMLNodeList = cXMLNode["DOWNLOAD_OPTION"] as XMLNodeList;

			if( cXMLNodeList != null )
			{
				foreach( var element in cXMLNodeList )
				{
					XMLNode cXMLNodeRoot = element as XMLNode;
					CDebugRule.Assert(string.Empty, cXMLNodeRoot != null);

					// 전장 오픈여부.
					m_bPvPActive = false;

					XMLNodeList cXMLNodeList_PvP = cXMLNodeRoot["PVP"] as XMLNodeList;

					if( cXMLNodeList_PvP != null )
					{
						foreach( var element2 in cXMLNodeList_PvP )
						{
							XMLNode cXMLNode_PvP = element2 as XMLNode;

							int nTemp = System.Convert.ToInt32( cXMLNode_PvP["@OPEN"] );
							m_bPvPActive = nTemp == 0 ? false : true;

							
							// 전장 버튼 활성화 여부.
							int nTempIcon = System.Convert.ToInt32( cXMLNode_PvP["@ICON"] );
							m_bPvPIconActive = nTempIcon == 0 ? false : true;

							// Only the first PVP node is read, and any non-zero OPEN or ICON value
							// counts as true, e.g. OPEN=2 opens PvP.
							break ;
						}
					}

					// 이벤트 던전.
					m_EventDungeons.Clear();

					cXMLNodeList_PvP = cXMLNodeRoot["DUNGEON_LIST"] as XMLNodeList;

					if( cXMLNodeList_PvP != null )
					{
						foreach( var element2 in cXMLNodeList_PvP )
						{
							XMLNode cXMLNode_Dungeon = element2 as XMLNode;
							CDebugRule.Assert(string.Empty, cXMLNode_Dungeon != null);
							
							XMLNodeList cXMLNodeList_Dungeon = cXMLNode_Dungeon["DUNGEON"] as XMLNodeList;

							if( cXMLNodeList_Dungeon != null )
							{
								foreach( var element3 in cXMLNodeList_Dungeon )
								{
									XMLNode cXMLNode_Dungeon_Element = element3 as XMLNode;
									CDebugRule.Assert( string.Empty, cXMLNode_Dungeon_Element != null );

									// uint.Parse throws on a missing or non-numeric INDEX, and
									// Hashtable.Add throws if the same INDEX appears twice.
									uint uiTag = uint.Parse( cXMLNode_Dungeon_Element["@INDEX"] as string );
									string strText = cXMLNode_Dungeon_Element["@DESCRITION"] as string;
									
									m_EventDungeons.Add( uiTag, strText );
								}
							}
						}
					}
				}
			}
		}

		return true;
	}
	
	public void Clear()
	{
		m_bPvPActive = false;
		m_EventDungeons.Clear();
	}

	public bool IsOpenEventDungeon( uint idxDungeon )
	{
		return m_EventDungeons.ContainsKey( idxDungeon );
	}

	/// <summary>
	/// On a miss, rText is left untouched and false is returned.
	/// </summary>
	public bool LookupEventDungeonText( uint idxDungeon, ref string rText )
	{
		if( IsOpenEventDungeon( idxDungeon ) )
		{
			rText = m_EventDungeons[idxDungeon] as string;

			return true;
		}

		return false;
	}
	#endregion
}
