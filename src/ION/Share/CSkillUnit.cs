/*
 * Maps a skill level to a work index; LookupData unboxes the stored uint and leaves rWorkIndex
 * unchanged for an unknown level.
 */
using System.Collections;

namespace ION.Share
{
	#region CSkillUnit
	
	public class CSkillUnit
	{
		public CSkillUnit()
		{
			m_mapData = new Hashtable();
		}
		
		#region method
		
		public void AddData( int uLevel, uint idxWork )
		{
			// Hashtable.Add throws on a repeated level.
			m_mapData.Add( uLevel, idxWork );
		}
		
		public bool LookupData( int uLevel, ref uint rWorkIndex )
		{
			if(!m_mapData.ContainsKey(uLevel))
				return false;
			else
				rWorkIndex = (uint)m_mapData[uLevel];
			return true;
		}
		
		#endregion
		#region member
		
		Hashtable m_mapData;
		
		#endregion
	}
	
	#endregion
}
