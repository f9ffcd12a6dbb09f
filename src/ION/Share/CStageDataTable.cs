/*
 * Loads stage settings from XML into a typed dictionary keyed by stage index: scene name,
 * background music path and camera setting. Each STAGE node becomes a new CStageData, and a
 * repeated index ends the load with a message naming that index.
 */
using System.Collections.Generic;
using System;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{	
	public class CStageDataTable : ITable {

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);
			XMLParser rParser = new XMLParser();			
			CDebugRule.Assert(rParser != null);
			XMLNode	  rRoot = rParser.Parse(strXml);
			XMLNode   rNode = null;

			foreach (object rObj in rRoot["STAGE_DATA_TREE"] as XMLNodeList) {

				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["STAGE"] as XMLNodeList)
				{
					XMLNode rSceneNode = rObject as XMLNode;
					string strIndex = rSceneNode["@INDEX"] as string;

					uint idxStage = 0;
					// uint.Parse throws when INDEX is missing or not an unsigned number, so such a
					// stage aborts Load by exception.
					idxStage = uint.Parse(strIndex);

					CStageData rCStageData = new CStageData();
					rCStageData.m_strSceneName = rSceneNode["@SCENE"] as string;
					rCStageData.m_strBgmPath   = rSceneNode["@BGM_PATH"] as string;

					string strCameraSetting = rSceneNode["@CAMERA_SETTING"] as string;
					// A missing or empty CAMERA_SETTING falls back to CAM_SET_TOWN; any other text
					// must name a CAMERA_SETTING member or Enum.Parse throws.
					if(string.IsNullOrEmpty(strCameraSetting)) {
						rCStageData.m_eCameraSetting = CAMERA_SETTING.CAM_SET_TOWN;
					}else{
						rCStageData.m_eCameraSetting = (CAMERA_SETTING) Enum.Parse(typeof(CAMERA_SETTING), strCameraSetting);
					}

					if(m_mapData.ContainsKey(idxStage))	
						return CDebugRule.ErrorReturn("STAGE INDEX " + idxStage + " is Allready Exist!!", false);

					m_mapData.Add(idxStage, rCStageData);
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(uint idxStage, ref CStageData rStageData)
		{
			if(!m_mapData.ContainsKey(idxStage))
				return false;
        
			rStageData = m_mapData[idxStage];
			return true;
		}

		private Dictionary<uint, CStageData> m_mapData = new Dictionary<uint, CStageData>();
	}
}
