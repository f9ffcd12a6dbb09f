/*
 * Shows an area's icon by looking up the icon index for the area index. On a failed lookup it logs
 * an error and keeps the previous area and icon.
 */
using UnityEngine;
using System;

using ION.Rule;

public class Unit_IconArea : Unit_IconBase
{
    UInt32 m_idxArea = 0;
	public UInt32 AreaIndex { get { return m_idxArea; } }
	
    public void SetAreaIndex(UInt32 idxArea, bool bMakePixelPerfect)
	{
		// Area index 를 Icon index 로 전환..
		UInt32 idxIcon = 0;
		if(!UITableHelper.instance.LookupAreaIcon(idxArea, ref idxIcon))
		{
			CDebugRule.Error();
			return;
		}
		
		m_idxArea = idxArea;

		SetIconIndex(idxIcon, bMakePixelPerfect);
	}
}
