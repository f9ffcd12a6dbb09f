/*
 * Loads goal display text from an XML table into a map keyed by goal index and serves lookups from
 * it. Load walks each GOAL under every GOAL_TEXT_TREE root and uses ReadString to pull the NAME,
 * DESCRIPTION and shortcut fields. The two shortcut data strings are then converted to a type
 * chosen by the parsed SHORTCUT_TYPE. LookupData only reads what Load stored, so Load must run
 * first.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CGoalTextTable : ITable 
	{
		private Hashtable	m_mapData = new Hashtable();
		
		public CGoalTextTable() { }

		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);

			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);

			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rGoalNode = null;

			foreach (object Root in rRootNode["GOAL_TEXT_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rGoalList in rNode["GOAL"] as XMLNodeList)
				{
					rGoalNode = rGoalList as XMLNode;
					CDebugRule.Assert(rGoalNode != null);
					
					// Convert.ToUInt32 throws on a non-numeric or negative index, which ends Load
					// with an exception rather than a false return.
					uint idxGoal = System.Convert.ToUInt32(rGoalNode["@INDEX"]);

					CGoalText rGoalText = new CGoalText();					
					CDebugRule.Assert(rGoalText != null);

					string strNodeText = string.Empty;

					if( ReadString( rGoalNode["NAME"] as XMLNodeList, ref strNodeText ) )
						rGoalText.Name = strNodeText;

					if( ReadString( rGoalNode["DESCRIPTION"] as XMLNodeList, ref strNodeText ) )
						rGoalText.Description = strNodeText.Replace("\\n", "\n");

					if( ReadString( rGoalNode["SHORTCUT_TYPE"] as XMLNodeList, ref strNodeText ) )
					{
						// Enum.Parse throws on a name that is not in SHORT_CUT_TYPE. Both data
						// fields are read only inside this block, so they are skipped when
						// SHORTCUT_TYPE is absent.
						rGoalText.ShortcutType = (SHORT_CUT_TYPE)System.Enum.Parse( typeof(SHORT_CUT_TYPE), strNodeText);

						if( ReadString( rGoalNode["SHORTCUT_DATA"] as XMLNodeList, ref strNodeText ) )
						{
							// The stored value's type depends on the shortcut: the parsed enum for
							// OPEN_SHOP, CLICK_UNIT_ROLE_TYPE and OPEN_MENU, uint for the
							// click-unit, field, dungeon and training cases, and int for
							// OPEN_INVENTORY.
							switch (rGoalText.ShortcutType)
							{
								case SHORT_CUT_TYPE.OPEN_SHOP:
									{
										rGoalText.ShotcutData = (CATEGORY_TYPE)System.Enum.Parse( typeof (CATEGORY_TYPE), strNodeText );
									}
									break;

								case SHORT_CUT_TYPE.CLICK_UNIT:
								case SHORT_CUT_TYPE.CLICK_UNIT2:
									{
										rGoalText.ShotcutData = System.Convert.ToUInt32( strNodeText );
									}
									break;

								case SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE:
									{
										rGoalText.ShotcutData = (UNIT_ROLE_TYPE)System.Enum.Parse( typeof (UNIT_ROLE_TYPE), strNodeText);
									}
									break;

								case SHORT_CUT_TYPE.OPEN_FIELD:
								case SHORT_CUT_TYPE.OPEN_DUNGEON:
								case SHORT_CUT_TYPE.OPEN_TRAINING:
									{
										rGoalText.ShotcutData = System.Convert.ToUInt32( strNodeText );
									}
									break;

								case SHORT_CUT_TYPE.OPEN_MENU:
									{
										rGoalText.ShotcutData = (UI_UNIT_ID)System.Enum.Parse(typeof(UI_UNIT_ID), strNodeText);
									}
									break;

								case SHORT_CUT_TYPE.OPEN_INVENTORY:
									{
										rGoalText.ShotcutData = System.Convert.ToInt32( strNodeText );
									}
									break;

								// Any other shortcut type assigns nothing and goes to
								// CDebugRule.Error.
								default:
									{
										CDebugRule.Error();
									}
									break;
							}
						}

						if( ReadString( rGoalNode["SHORTCUT_DATA2"] as XMLNodeList, ref strNodeText ) )
						{
							// The second value is typed per shortcut as well: uint for OPEN_SHOP,
							// OPEN_FIELD, OPEN_DUNGEON and OPEN_TRAINING, and int for the click
							// and menu cases; OPEN_INVENTORY has no case here and falls to the
							// error branch.
							switch (rGoalText.ShortcutType)
							{
								case SHORT_CUT_TYPE.OPEN_SHOP:
									{
										rGoalText.ShotcutData2 = (uint)( uint.Parse( strNodeText ) );
									}
									break;

								case SHORT_CUT_TYPE.CLICK_UNIT:
								case SHORT_CUT_TYPE.CLICK_UNIT2:
								case SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE:
								case SHORT_CUT_TYPE.OPEN_MENU:
									{
										rGoalText.ShotcutData2 = System.Convert.ToInt32( strNodeText );
									}
									break;

								case SHORT_CUT_TYPE.OPEN_FIELD:
								case SHORT_CUT_TYPE.OPEN_DUNGEON:
									{
										rGoalText.ShotcutData2 = System.Convert.ToUInt32( strNodeText );
									}
									break;

								case SHORT_CUT_TYPE.OPEN_TRAINING:
									{
										rGoalText.ShotcutData2 = System.Convert.ToUInt32( strNodeText );
									}
									break;

								default:
									{
										CDebugRule.Error();
									}
									break;
							}
						}
					}
					
					// A repeated goal index aborts Load with false, but goals added before it stay
					// in the map.
					if (m_mapData.ContainsKey( idxGoal ))
						return CDebugRule.ErrorReturn( false );
					
					m_mapData.Add( idxGoal, rGoalText );
				}
			}
			return true;		
		}

		/// <summary>
		/// Writing is not supported; Save only hands the file name to CDebugRule.ErrorReturn.
		/// </summary>
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// On a miss it returns false and leaves rGoalText as the caller passed it.
		/// </summary>
		public bool LookupData( uint idxGoal, ref CGoalText rGoalText )
		{
			if( !m_mapData.ContainsKey( idxGoal) )
				return false;

			rGoalText = m_mapData[ idxGoal ]	as CGoalText;

			return true;
		}

		/// <summary>
		/// Returns false only when the list itself is null. Otherwise it returns true: with several
		/// nodes the last node's _text wins, and with none retString is left unchanged.
		/// </summary>
		protected bool ReadString( XMLNodeList rNodeList, ref string retString )
		{
			if( rNodeList == null )
				return false;

			foreach( object rNode in rNodeList )
			{
				XMLNode rSubNode = rNode as XMLNode;
				
				CDebugRule.Assert( rSubNode != null);

				retString = rSubNode["_text"] as string;
			}

			return true;
		}
	} // CGoalTextTable
} // ION.Share
