/*
 * Shows one star icon per rank point of an item by spawning them under a grid and destroying the
 * previous set on each call. An item index of zero, or a rank of zero or less, hides the object
 * instead.
 */
using UnityEngine;
using System.Collections;

public class ItemStarIconMgr : MonoBehaviour
{
    public UIGrid gridStar;
    public GameObject prefabStarIcon;
    private ArrayList m_StarIcons = new ArrayList();

    public void SetItem(uint idxItem)
    {
        // Old icons go first, so every exit below leaves the grid either empty or freshly filled.
        ClearStarIcon();

        if (idxItem == 0)
        {
            Close();
            return;
        }

        ION.Share.CItemText itemText = null;
        if (false == UITableHelper.instance.ItemTextTable.LookupData(idxItem, ref itemText))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

        if (itemText.Rank <= 0)
        {
            Close();
            return;
        }

        for (int i = 0; i < itemText.Rank; ++i)
        {
            GameObject obj = NGUITools.AddChild(gridStar.gameObject, prefabStarIcon);
            m_StarIcons.Add(obj);
        }

        // Asks the grid to lay out the new children.
        gridStar.repositionNow = true;
    }

    public void Clear()
    {
        // Zero clears the icons and hides the object.
        SetItem(0);
    }

    void ClearStarIcon()
    {
        foreach (GameObject obj in m_StarIcons)
        {
            DestroyImmediate(obj);
        }
        m_StarIcons.Clear();
    }

    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void Open()
    {
        NGUITools.SetActive(gameObject, true);
    }
}
