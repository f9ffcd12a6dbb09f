/*
 * Item icon with name that adds one star per rank from ItemTextTable, and rebuilds the stars on
 * each SetItem.
 */
using UnityEngine;
using System;
using System.Collections;

using ION.Share;
using ION.Rule;

public class Unit_IconItem_Star : Unit_IconItem_WithName
{
    public UIGrid gridStar;
    public GameObject prefabStarIcon;

    private ArrayList m_StarIcons = new ArrayList();

    public override void SetItem(UInt32 idxItem)
    {
        base.SetItem(idxItem);

        // Old stars are destroyed even for a repeated item and then recreated from Rank. For
        // example, Rank 3 adds three children and asks the grid to reposition.
        ClearStarIcon();

        if(idxItem == 0)
        {
            return;
        }
        
        CItemText lupTable = null;
        if(UITableHelper.instance.ItemTextTable.LookupData(idxItem, ref lupTable) == false)
        {
            CDebugRule.Error();
            return;
        }

        for(int i = 0; i < lupTable.Rank; ++i)
        {
            GameObject newStar = NGUITools.AddChild(gridStar.gameObject, prefabStarIcon);
            m_StarIcons.Add(newStar);
        }

        gridStar.repositionNow = true;
    }

    /// <summary>
    /// Clear goes through SetItem(0), which clears the icon, the labels and the stars.
    /// </summary>
    public void Clear()
    {
        SetItem(0);
    }

    private void ClearStarIcon()
    {
        foreach(GameObject go in m_StarIcons)
        {
            GameObject.DestroyImmediate(go);
        }
        
        m_StarIcons.Clear();
    }
}
