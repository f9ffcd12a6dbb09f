/*
 * Shows an item's socket abilities in a fixed set of icons. SetItem clears every icon and hides
 * the background. For an item with sockets, it shows the background and fills the icon at each
 * non-zero socket's position with the ability from the socket link table.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class ItemSocketIconMgr : MonoBehaviour
{
	public GameObject BuffBG;
	public Unit_IconBuffMgr[] icon = new Unit_IconBuffMgr[0];

	public void SetItem(CClientItem rItem)
	{
		Clear();
		if (rItem == null)
		{
			return;
		}

		if ( UIHelper.IsHaveSocket(rItem)==false )
		{
			// 소켓이 없을 경우 BG를 숨긴다.
			HideBG();
			return;
		}

		// 소켓이 있을 경우 BG를 보인다.
		ShowBG();

		for (int i = 0; i < rItem.SocketList.Count; ++i)
		{
			uint idxSocket = rItem.SocketList[i];
			if (idxSocket != 0)
			{
				SetSocket(i, idxSocket);
			}
		}
	}

	public void Clear()
	{
		for (int i = 0, max = icon.Length; i < max; ++i)
		{
			icon[i].Clear();
		}

		HideBG();
	}

	private void SetSocket(int nIndex, uint idxSocket)
	{
		CSocketLink rSocketText = null;
		// A socket missing from the table logs an error and leaves its icon cleared.
		if (UITableHelper.instance.SocketLinkTable.LookupData(idxSocket, ref rSocketText) == false)
		{
			CDebugRule.Error("SocketTextTable error ==> idxSocket : " + idxSocket);
			return;
		}

		icon[nIndex].SetAbility(rSocketText.AbilityIndex);
	}

	private void HideBG()
	{
		if (BuffBG != null)
		{
			NGUITools.SetActive(BuffBG, false);
		}
	}

	private void ShowBG()
	{
		if (BuffBG != null)
		{
			NGUITools.SetActive(BuffBG, true);
		}
	}
}
