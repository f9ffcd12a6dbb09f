using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ION.Simulation;
using ION.Rule;


/// <summary>
/// Keeps at most one chat bubble per actor, stored in a Hashtable keyed by the actor's Identity.
/// When a message arrives for an actor that already has a card, the card's text and timer are
/// reset. Otherwise CreateChatChard_impl instantiates the prefab under ParentNameCard and attaches
/// a TimeMessage that calls OnTimeOver on this manager. OnTimeOver removes and destroys the card.
/// User chat has symbols stripped and bad words filtered first, while actor lines are shown as
/// given. The static instance is set in Start and cleared in OnDestroy.
/// </summary>
public class	Mgr_ChatCard : MyUIUnitBase
{
	// 싱글톤
	protected static Mgr_ChatCard	s_instance = null;
	/// <summary>
	/// This is null before Start has run and after the manager is destroyed.
	/// </summary>
	public	 static Mgr_ChatCard	instance { get { return s_instance; } }

	public	GameObject		ParentNameCard = null;
	public	GameObject		PrefabChatCard = null;
    public int              MaxLine = 2;

	/// <summary>
	/// Each value is a View_ChatCard; Remove and the create paths keep keys unique per Identity.
	/// </summary>
	protected	Hashtable	m_mapChatCard = new Hashtable();			// NameCard

	//-----------------------------------------------------------------------------------------------
	protected override	void	Start()
	{
		base.Start();
		s_instance = this;
	}
	void	OnDestroy()
	{
		s_instance = null;
	}
	//-----------------------------------------------------------------------------------------------
	protected	bool	LookupChatCard( CSimulationIdentity idActor, ref View_ChatCard rChatCard )
	{
		if ( m_mapChatCard.ContainsKey( idActor.Identity ) ) {
			rChatCard = m_mapChatCard[idActor.Identity] as View_ChatCard;
			return true;
		}
		return false;
	}
	public	void	DetachActor( CSimulationIdentity idActor )
	{
		Remove( idActor );
	}
	void	OnTimeOver( GameObject uiObject )
	{
		View_ChatCard	rChatCard = uiObject.GetComponent<View_ChatCard>();
		// The card stores its actor id, so expiry removes the card by that id.
		Remove( rChatCard.TargetID );
	}
	public	void	Remove( CSimulationIdentity idActor )
	{
		View_ChatCard rChatCard = null;
		if ( LookupChatCard( idActor, ref rChatCard ) ) {
			// When the stored card is already null, the Destroy is skipped but the key is still
			// removed.
			if ( rChatCard != null )	{
				Destroy( rChatCard.gameObject );
			}
			m_mapChatCard.Remove( idActor.Identity );
		}
	}
	protected	void	Clear_UserChatCard()
	{
		foreach( View_NameCard view in m_mapChatCard.Values ) {
			Destroy( view.gameObject );
		}
		m_mapChatCard.Clear();
	}
	
	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Chatting 처리.
	/// Local에서만 도달함. Network는 CNetworkMessageFilter.Filter_MsgUserChat에 들어옴
	/// </summary>
	public	void	CreateChatChard_User( CSimulationIdentity idActor, string strChat )
	{
        // This is a no-op when NGUI is not live.
        if (NGUI_Main.IsLive == false)  return;

		// 비속어 처리
        strChat = NGUITools.StripSymbols(strChat);
		// Symbols are stripped before the bad-word filter runs, so the filter sees the stripped
		// text.
		strChat = UIHelper.CheckBadWord(strChat);

		View_ChatCard rChatCard = null;
		if ( LookupChatCard(idActor, ref rChatCard) ) {
			// Reusing the card replaces its text and restarts its timer without creating a new
			// object.
			rChatCard.ResetChat( strChat );
		}
		else {
			CreateChatChard_impl( idActor, strChat );
		}
	}

	//-----------------------------------------------------------------------------------------------
	/// <summary>
	/// 특정 몬스터 트리거에 발동하는 대사
	/// </summary>
	public	void	CreateChatChard_Actor( CSimulationIdentity idActor, string strChat )
	{
        // Same flow as user chat, but the text is not filtered.
        if (NGUI_Main.IsLive == false)  return;

		View_ChatCard rChatCard = null;
		if ( LookupChatCard(idActor, ref rChatCard) ) {
			rChatCard.ResetChat( strChat );
		}
		else {
            CreateChatChard_impl(idActor, strChat);
		}
	}
    //-----------------------------------------------------------------------------------------
    private void CreateChatChard_impl(CSimulationIdentity idActor, string strChat)
    {
        // 새로 생성해줌.
        View_ChatCard rChatCard = null;

        GameObject NameCard = NGUITools.AddChild(ParentNameCard, PrefabChatCard);
        Vector3 v3CurPos = NameCard.transform.localPosition;
        v3CurPos.z = 100000.0f;
        NameCard.transform.localPosition = v3CurPos;

        // The TimeMessage is added before SetData, so the timer reset inside ResetChat finds it
        // and applies MaxTime. It then calls OnTimeOver on this manager by name.
        TimeMessage TM = NameCard.AddComponent<TimeMessage>();
        TM.target = gameObject;
        TM.functionName = "OnTimeOver";

        rChatCard = NameCard.GetComponent<View_ChatCard>();
        rChatCard.MaxLine = MaxLine;
        // If the actor's object cannot be found, SetData returns false with only the id stored. An
        // error is logged, but the card is still added to the map and expires through its timer.
        if (rChatCard.SetData(idActor, strChat) == false)
        {
            CDebugRule.Error("CreateChatChard_impl error!! idActor : " + idActor.Identity);
        }
        // Hashtable.Add throws on a duplicate key, so callers must check LookupChatCard first.
        m_mapChatCard.Add(idActor.Identity, rChatCard);	
    }
}
