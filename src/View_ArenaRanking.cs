/*
 * Arena ranking view. On each Show it clears the list and asks the simulation for the top 50 arena
 * ranks and for the player's own rank. When OnAvatarArena arrives it fills the grid with
 * Unit_ArenaRank cards, and when OnAvatarRank arrives it rebuilds the hero card. Handlers are
 * subscribed in Start and removed in OnDestroy. The hero card is built locally from land and
 * option data and shows rank 0 until the rank reply comes in.
 */
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;

public class View_ArenaRanking : View_PrefabBase
{
	public GameObject		prefabRankUnit;
	public UIGrid			Grid_Ranking;
	
	public UIDragObject		DragObjectScriptSample;
	
	public Unit_ArenaRank	heroCard;

	private ArrayList m_RankingCards = new ArrayList();

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}
	
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}
	
	protected override void Start()
	{
		base.Start();
		SimulationComponent.OnAvatarArena += OnAvatarArena;
		SimulationComponent.OnAvatarRank += OnAvatarRank;
		SetHeroCard(0);
	}
	
	void OnDestroy()
	{
		SimulationComponent.OnAvatarArena	-= OnAvatarArena;
		SimulationComponent.OnAvatarRank	-= OnAvatarRank;
	}
	
	public override void Show()
	{
		base.Show();
		
		Clear();
		
		SimulationComponent.SendAvatarArena(50);
		CDebugRule.Log(LOG_TYPE.DEBUG, "SimulationComponent.SendAvatarArena(50)");
		SimulationComponent.SendAvatarRank();
		CDebugRule.Log(LOG_TYPE.DEBUG, "SimulationComponent.SendAvatarRank()");
	}

	private bool OnAvatarArena(LIST_RANK_DATA[] aRank)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarArena : "+aRank.Length);
		// Each response replaces the whole list, so cards from an earlier response are destroyed
		// first.
		Clear();
		foreach (LIST_RANK_DATA data in aRank)
		{
			AddUnit(data);
		}
		Grid_Ranking.repositionNow = true;
		return true;
	}
	
	private bool OnAvatarRank(int nRank)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "My Rank : "+ nRank);
		SetHeroCard(nRank);
		return true;
	}

	void AddUnit(LIST_RANK_DATA rankData)
	{
		GameObject newCard = NGUITools.AddChild_FarAway(Grid_Ranking.gameObject, prefabRankUnit);

		UIDragObject dragObj = newCard.AddComponent<UIDragObject>();
		// Each card's drag behaviour is copied from DragObjectScriptSample.
		dragObj.Copy(DragObjectScriptSample);
		
		Unit_ArenaRank unitScript = newCard.GetComponent<Unit_ArenaRank>();
		unitScript.Init(rankData);
		m_RankingCards.Add(unitScript);
	}
	
	private void Clear()
	{
		foreach (Unit_ArenaRank obj in m_RankingCards)
		{
			GameObject.DestroyImmediate(obj.gameObject);
		}
		m_RankingCards.Clear();
	}

	private void SetHeroCard(int nRank)
	{
		// pkAccount is left unset, so OnClick_GotoTown on the hero card returns at once.
		LIST_RANK_DATA hero = new LIST_RANK_DATA();
		hero.nRank		= nRank;
		
		CClientLand rLand = CClientSimulationComponent.Instance.Land;
		hero.nCp		= rLand.Cp.Current;
		hero.nLevel		= rLand.Level;
		hero.strCountry		= CClientOption.Instance.Country;
		hero.strImageLink	= CClientOption.Instance.ImageLink;
		hero.strNickname	= CClientOption.Instance.Nickname;
		hero.strUser		= CClientOption.Instance.User;
		
		heroCard.Init(hero);
	}
	
	void OnClick_Close()
	{
		Close();
	}
	
	void OnClick_Arena()
	{
		// The view closes before the PvP check, so the error box appears after the ranking has
		// already closed.
		Close();
			
		if (!DownLoadOptionTable.This.IsPvPActive)
		{
			MessageBoxMgr.MB_Error(410010036u);
			return;
		}
		
		uint idxArea = 0;
		CClientAvatar rAvatar = HeroFaceView.Hero;
		// The arena area index comes from the current hero and is passed to the open-field
		// shortcut.
		idxArea = UIHelper.GetArenaIndex(rAvatar);
		UIHelper.OnClick_Shotcut(SHORT_CUT_TYPE.OPEN_FIELD, null, idxArea);
	}
}
