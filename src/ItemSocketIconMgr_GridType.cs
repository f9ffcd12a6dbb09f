/*
 * Builds socket ability icons dynamically. Each non-zero socket of an item, bundle or list gets a
 * new prefab instance under the grid, tracked in m_Icons, and the grid is then repositioned. Every
 * SetItem clears first, so earlier icons are destroyed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class ItemSocketIconMgr_GridType : MonoBehaviour
{
	public GameObject prefabIcon;
	public UIGrid gridIcon;

	private ArrayList m_Icons = new ArrayList();

	public void SetItem(CClientItem rItem)
	{
		Clear();
		if (rItem == null)
		{
			return;
		}

		if ( UIHelper.IsHaveSocket(rItem)==false )
		{
			return;
		}

		SetItem(rItem.SocketList);
	}

	public void SetItem(CItemBundle rItem)
	{
		Clear();
		if (rItem == null)
		{
			return;
		}

		if ( UIHelper.IsHaveSocket(rItem)==false )
		{
			return;
		}

		SetItem(rItem.SocketList);
	}

	/// <summary>
	/// An empty or all-zero list leaves the grid with no icons.
	/// </summary>
	public void SetItem(List<uint> aSocketList)
	{
		Clear();

		for (int i = 0; i < aSocketList.Count; ++i)
		{
			uint idxSocket = aSocketList[i];
			if (idxSocket != 0)
			{
				AddSocket(idxSocket);
			}
		}

		gridIcon.repositionNow = true;
	}

	public void Clear()
	{
		foreach ( GameObject child in m_Icons )
		{
			// DestroyImmediate removes the icons at once rather than at frame end, so they are
			// gone before the grid repositions in the same call.
			UnityEngine.Object.DestroyImmediate(child);
		}
		m_Icons.Clear();
	}

	private void AddSocket(uint idxSocket)
	{
		GameObject newObj = NGUITools.AddChild_FarAway(gridIcon.gameObject, prefabIcon);
		Unit_IconBuffMgr newObjSc = newObj.GetComponent<Unit_IconBuffMgr>();
		// The icon shows the ability the socket link table gives the socket.
		newObjSc.SetSocket(idxSocket, false);

		m_Icons.Add(newObj);
	}
}
