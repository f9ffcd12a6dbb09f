using UnityEngine;
using System;
using System.Collections;

using ION.Share;
using ION.Rule;

// 유니폼의 경우 타이틀이 있었다가 없었다가 하다보니 타이틀이  나오지 않더라도 대응되는 UnitDescription프리팹의 별도 수치등을 조절할 수 있고 안할수있도록...
public class Unit_IconItem_StarEx : Unit_IconItem_WithName
{
	public ItemStarIconMgr	starIconMgr		= null;
	
    private ArrayList m_StarIcons = new ArrayList();

    /// <summary>
    /// Star icons are opened and set even for index 0; ItemStarIconMgr is left to handle that case.
    /// </summary>
    protected override bool SetItem_impl(UInt32 idxItem)
    {
		bool bRet = base.SetItem_impl(idxItem);
		
		starIconMgr.Open();
		starIconMgr.SetItem(idxItem);

		return bRet;
    }

    public void Clear()
    {
        SetItem(0);
    }
}
