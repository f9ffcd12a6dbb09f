/*
 * Shows one arena ranking row and lets the player visit another ranked user's town. Init copies
 * the rank data into the labels and swaps the hero marker and visit button depending on whether
 * the row belongs to the local user. OnClick_GotoTown rejects guests on either side and asks for
 * confirmation, and the message box then calls VisitFriend_MBCB to send the visit request.
 */
using System;
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Unit_ArenaRank : MonoBehaviour
{
	public UILabel	textName;
	public UILabel	textLv;
	public UILabel	textPoint;
	public UILabel	textRank;
	public UISprite spriteFace;
	public UISprite spriteContry;
	public GameObject heroMark;
	public GameObject btnVisit;

	private LIST_RANK_DATA	rankData;

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	public void	Init(LIST_RANK_DATA data)
	{
		rankData = data;

		textName.text		= UIHelper.ConvHubNickname(data.strNickname);
		textLv.text			= data.nLevel.ToString();
		textPoint.text		= UIHelper.MoneyNumber(data.nCp) + " CP";
		// Ranks above 999 are capped for display, so rank 1234 shows as 999.
		int nRank = System.Math.Min(999, data.nRank);
		textRank.text		= nRank.ToString();
		spriteFace.atlas	= CFaceAtlasMgr.instance.GetImageByURL(data.strImageLink);
		spriteContry.atlas	= CFaceAtlasMgr.instance.GetNationImage(data.strCountry);
		// Only the local user's own row gets the hero marker; every other row gets the visit
		// button instead.
		if (UIHelper.GetUID() == data.strUser)
		{
			NGUITools.SetActive_NullCheck(heroMark, true);
			NGUITools.SetActive_NullCheck(btnVisit, false);
		}
		else
		{
			NGUITools.SetActive_NullCheck(heroMark, false);
			NGUITools.SetActive_NullCheck(btnVisit, true);
		}
	}
	
	void	OnClick_GotoTown()
	{
		// Rows without an account key are ignored; the hero card built by
		// View_ArenaRanking.SetHeroCard never sets one.
		if (rankData.pkAccount == 0)	return;
		
		if (CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(410010041u);
			return;
		}
		if (UIHelper.IsGuest(rankData.strNickname))
		{
			MessageBoxMgr.MB_Error(410010042u);
			return;
		}
		
		string msg = string.Format(UIHelper.STR(410020021u), rankData.strNickname);
		// VisitFriend_MBCB is passed by name as a string, so renaming that method breaks the OK
		// callback.
		MessageBoxMgr.MB_OkCancel(msg, this.gameObject, "VisitFriend_MBCB", null);
	}
	
	void VisitFriend_MBCB()
	{
		if (!SimulationComponent.SendAvatarVisit(rankData.pkAccount))
		{
			CDebugRule.Error();
			return;
		}
		// The loading image appears only after the visit request was sent.
		NGUI_Main.Instance.ShowLoadingImage(true);
	}
}
