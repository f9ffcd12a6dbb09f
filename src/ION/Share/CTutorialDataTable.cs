/*
 * Reads the tutorial XML into two maps. One maps a tutorial index to its CTutorialData, with the
 * steps in file order. The other maps a start key, built as type/kind/value text, to the tutorial
 * that start opens. Load fills both in one pass, and the lookups only read them, so every lookup
 * finds nothing until Load has run. An event is matched by rebuilding the same key string that
 * ReadStart stored, so values compare as text and not as numbers. Nothing clears the maps, so a
 * second Load on the same instance meets its own indexes as duplicates and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// Maps tutorial index to CTutorialData, filled from TUTORIAL nodes under TUTORIAL_DATA_TREE.
	/// Each TUTORIAL names the events that start it (START nodes: TYPE, KIND, VALUE) and its steps
	/// in order (STEP nodes: TYPE and the attributes the step type needs).
	/// </summary>
	public class CTutorialDataTable : ITable
	{
		public CTutorialDataTable() { }

		/// <summary>
		/// The values come from a Hashtable, so tutorials come out in no set order, not in file
		/// order.
		/// </summary>
		public ICollection Values
		{
			get { return m_mapData.Values; }
		}

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;

			// A file without TUTORIAL_DATA_TREE gives null here, and foreach over null throws;
			// Load does not return false in that case.
			foreach (object rObj in rRoot["TUTORIAL_DATA_TREE"] as XMLNodeList)
			{
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["TUTORIAL"] as XMLNodeList)
				{
					XMLNode rTutorialNode = rObject as XMLNode;
					CDebugRule.Assert(rTutorialNode != null);

					CTutorialData rTutorialData = new CTutorialData();
					// The indexer yields an object, and Convert.ToUInt32 turns a missing INDEX
					// into 0; INDEX="12" gives tutorial 12.
					rTutorialData.idxTutorial = Convert.ToUInt32(rTutorialNode["@INDEX"]);

					// This check runs before any START is read, so a duplicate tutorial never
					// registers its start keys.
					if (m_mapData.ContainsKey(rTutorialData.idxTutorial))
						return CDebugRule.ErrorReturn(false);

					// START is optional: such a tutorial is still reachable by index through
					// LookupData, but no event starts it.
					XMLNodeList rStartList = rTutorialNode["START"] as XMLNodeList;
					if (rStartList != null)
					{
						foreach (object rStart in rStartList)
						{
							// Start keys go into m_mapStart before the tutorial itself is added,
							// so a START that fails later leaves the earlier keys of this tutorial
							// in place.
							if (!ReadStart(rStart as XMLNode, rTutorialData.idxTutorial))
								return CDebugRule.ErrorReturn(false);
						}
					}

					XMLNodeList rStepList = rTutorialNode["STEP"] as XMLNodeList;
					if (rStepList != null)
					{
						foreach (object rStep in rStepList)
						{
							// Each STEP gets a fresh object, and the step list keeps the XML
							// order.
							CTutorialStep rTutorialStep = new CTutorialStep();
							if (!ReadStep(rStep as XMLNode, rTutorialStep))
								return CDebugRule.ErrorReturn(false);

							rTutorialData.stepList.Add(rTutorialStep);
						}
					}

					m_mapData.Add(rTutorialData.idxTutorial, rTutorialData);
				}
			}

			return true;
		}

		/// <summary>
		/// Writing is not supported: every call goes to CDebugRule.ErrorReturn with the file name.
		/// </summary>
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(uint idxTutorial, ref CTutorialData rTutorialData)
		{
			// On a miss, the caller's rTutorialData is left as it was.
			if (!m_mapData.ContainsKey(idxTutorial))
				return false;

			rTutorialData = m_mapData[idxTutorial] as CTutorialData;
			return true;
		}

		/// <summary>
		/// The tutorial that the event starts: the event type and its value (an item index, a rank,
		/// a box type, a mob kind ..., matched by name or number as the table writes it).
		/// </summary>
		public bool Lookup(TUTORIAL_START_TYPE eStartType, object rValue, out uint idxTutorial)
		{
			idxTutorial = 0;
			// This uses kind 0, which is what ReadStart stores when KIND is missing; starts
			// written with another KIND are only reachable through the kind-taking lookups.
			return LookupStart(eStartType, 0, rValue, ref idxTutorial);
		}

		public bool LookupMissionCompleteToTutorial(uint idxKind, uint idxMission, ref uint idxTutorial)
		{
			return LookupStart(TUTORIAL_START_TYPE.MISSION_COMPLETE, idxKind, idxMission, ref idxTutorial);
		}

		public bool LookupMissionBeginToTutorial(uint idxKind, uint idxMission, ref uint idxTutorial)
		{
			return LookupStart(TUTORIAL_START_TYPE.MISSION_BEGIN, idxKind, idxMission, ref idxTutorial);
		}

		public bool Lookup_EnterArea(uint idxKind, uint idxArea, ref uint idxTutorial)
		{
			return LookupStart(TUTORIAL_START_TYPE.ENTER_AREA, idxKind, idxArea, ref idxTutorial);
		}

		public bool Lookup_OpenUI(UI_UNIT_ID idUI, ref uint idxTutorial)
		{
			// The enum prints by name, so the table's VALUE must spell the UI_UNIT_ID member name,
			// not its number.
			return LookupStart(TUTORIAL_START_TYPE.UI_OPEN, 0, idUI, ref idxTutorial);
		}

		#region Read Function

		protected bool LookupStart(TUTORIAL_START_TYPE eStartType, uint idxKind, object rValue, ref uint idxTutorial)
		{
			// The value is compared as its ToString text: the uint 7 becomes "7", so a table VALUE
			// of "07" never matches. A null rValue throws here.
			string strKey = StartKey(eStartType, idxKind, rValue.ToString());
			if (!m_mapStart.ContainsKey(strKey))
				return false;

			idxTutorial = m_mapStart[strKey];
			return true;
		}

		protected static string StartKey(TUTORIAL_START_TYPE eStartType, uint idxKind, string strValue)
		{
			// Enums format by name: MISSION_COMPLETE with kind 2 and mission 15 gives
			// "MISSION_COMPLETE/2/15".
			return string.Format("{0}/{1}/{2}", eStartType, idxKind, strValue);
		}

		protected bool ReadStart(XMLNode rNode, uint idxTutorial)
		{
			CDebugRule.Assert(rNode != null);

			// Enum.Parse is case-sensitive, and it throws on an unknown or missing TYPE instead of
			// returning false.
			TUTORIAL_START_TYPE eStartType = (TUTORIAL_START_TYPE)Enum.Parse(typeof(TUTORIAL_START_TYPE), rNode["@TYPE"] as string);
			// A missing KIND converts from a null string to 0.
			uint idxKind = Convert.ToUInt32(rNode["@KIND"] as string);
			string strValue = rNode["@VALUE"] as string;
			// A missing VALUE is stored as "0", so it matches lookups whose value prints as 0.
			if (strValue == null)
				strValue = "0";

			string strKey = StartKey(eStartType, idxKind, strValue);
			// One event starts at most one tutorial: a second tutorial that claims the same key
			// fails the load.
			if (m_mapStart.ContainsKey(strKey))
				return CDebugRule.ErrorReturn(strKey, false);

			m_mapStart.Add(strKey, idxTutorial);
			return true;
		}

		protected bool ReadStep(XMLNode rNode, CTutorialStep rStep)
		{
			CDebugRule.Assert(rNode != null);

			rStep.stepType = (TUTORIAL_STEP_TYPE)Enum.Parse(typeof(TUTORIAL_STEP_TYPE), rNode["@TYPE"] as string);
			string strValue = rNode["@VALUE"] as string;

			// Step types not listed here leave Data as the new CTutorialStep has it.
			switch (rStep.stepType)
			{
				case TUTORIAL_STEP_TYPE.HELPER:
					// Convert.ToBoolean accepts "true"/"False" in any case and turns a missing
					// VALUE into false; "1" throws a FormatException.
					rStep.Data = Convert.ToBoolean(strValue);
					break;

				case TUTORIAL_STEP_TYPE.NPC:
				{
					NPC_STEP_DATA rNpcStep = new NPC_STEP_DATA();
					// NPC steps read their own attributes and ignore VALUE.
					rNpcStep.idxFigure = Convert.ToUInt32(rNode["@FIGURE"] as string);
					rNpcStep.bLeft = Convert.ToBoolean(rNode["@LEFT"] as string);
					rNpcStep.aniType = (AniType)Enum.Parse(typeof(AniType), rNode["@ANI"] as string);
					rNpcStep.bShow = Convert.ToBoolean(rNode["@SHOW"] as string);
					rNpcStep.idName = Convert.ToUInt32(rNode["@NAME"] as string);
					rStep.Data = rNpcStep;
				}
				break;

				case TUTORIAL_STEP_TYPE.NEXT_MISSION:
				case TUTORIAL_STEP_TYPE.TALK:
				case TUTORIAL_STEP_TYPE.TALK_RIGHT:
				case TUTORIAL_STEP_TYPE.FOCUS_UNIT_ITEM:
				case TUTORIAL_STEP_TYPE.FOCUS_UNIT_ITEM_CLICK:
					// A missing VALUE becomes 0.
					rStep.Data = Convert.ToUInt32(strValue);
					break;

				case TUTORIAL_STEP_TYPE.FOCUS_ROLE_TYPE:
				case TUTORIAL_STEP_TYPE.FOCUS_ROLE_TYPE_CLICK:
					// The role is stored as an int, not as the enum, so readers must cast it back.
					rStep.Data = (int)(UNIT_ROLE_TYPE)Enum.Parse(typeof(UNIT_ROLE_TYPE), strValue);
					break;

				case TUTORIAL_STEP_TYPE.FOCUS_UNIT:
				case TUTORIAL_STEP_TYPE.FOCUS_UNIT_CLICK:
					// The raw text is kept; it is null when VALUE is missing.
					rStep.Data = strValue;
					break;

				case TUTORIAL_STEP_TYPE.OPEN_UI:
				{
					OPEN_UI_CONFIG rConfig = new OPEN_UI_CONFIG();
					// VALUE names the UI by its enum member name; a missing TAB gives tab 0.
					rConfig.unitID = (UI_UNIT_ID)Enum.Parse(typeof(UI_UNIT_ID), strValue);
					rConfig.tabIndex = Convert.ToInt32(rNode["@TAB"] as string);
					rStep.Data = rConfig;
				}
				break;
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Keys are boxed uints; LookupData's uint argument boxes to an equal key, so ContainsKey
		/// finds it.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
		/// <summary>
		/// Keys are the text StartKey builds; values are tutorial indexes into m_mapData.
		/// </summary>
		private Dictionary<string, uint> m_mapStart = new Dictionary<string, uint>();
	}
}
