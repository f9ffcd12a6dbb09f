/*
 * Extends the socket description by showing one line object per non-zero socket, matched by socket
 * position, and moving it under the grid. Clear moves every line back to the grid's parent and
 * hides it.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class ItemSocketDescriptionExMgr : ItemSocketDescriptionMgr
{
	public UIGrid grid;
	public Transform[] lines = new Transform[0];

	/// <summary>
	/// rItem의 옵션을 표시한다.
	/// </summary>
	public override bool SetItem(CClientItem rItem)
	{
		bool bReturn = base.SetItem(rItem);

		// lines needs at least as many entries as the item's socket list.
		for (int i = 0; rItem != null && i < rItem.SocketList.Count; ++i )
		{
			uint idxSocket = rItem.SocketList[i];
			if (idxSocket != 0 )
			{
				NGUITools.SetActive(lines[i].gameObject, true);
				lines[i].parent = grid.transform;
			}
		}

		grid.repositionNow = true;
		return bReturn;
	}
	public override void Clear()
	{
		base.Clear();
		for (int i = 0; i < lines.Length; ++i)
		{
			lines[i].parent = grid.transform.parent;
			NGUITools.SetActive(lines[i].gameObject, false);
		}
	}
}
