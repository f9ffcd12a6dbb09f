/*
 * Places timed sign-board bubbles over units, using the chat-card manager's map and timeout
 * removal. The caller passes the unit's GameObject directly, so no actor lookup is needed.
 * ClearAll destroys every card and empties the map.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;


public class Mgr_SignBoard : Mgr_ChatCard 
{
	public static Mgr_SignBoard This;
	//-----------------------------------------------------------------------------------------------
	protected override	void	Start()
	{
		base.Start();
		// base.Start also writes the shared static Mgr_ChatCard.instance, so when several managers
		// exist, the last one started wins there too.
		This = this;
	}
	//-----------------------------------------------------------------------------------------------
	public	void	CreateUnitSignBoard( CClientUnit rUnit, GameObject go, string strChat )
	{
		View_ChatCard rChatCard = null;
		// Cards are keyed by the unit's Self identity, just like actor chat cards.
		if ( LookupChatCard(rUnit.Self, ref rChatCard) ) {
			rChatCard.ResetChat( strChat );
		}
		else {
            CreateChatChard_impl(rUnit.Self, go, strChat );
		}
	}
    //-----------------------------------------------------------------------------------------------
    private void CreateChatChard_impl(CSimulationIdentity idUnit, GameObject unitObject, string strChat)
    {
        // 새로 생성해줌.
        View_ChatCard rChatCard = null;
        GameObject rNameCard = NGUITools.AddChild(ParentNameCard, PrefabChatCard);
        // The TimeMessage must exist before SetData, so that ResetChat's timer reset can find it.
        TimeMessage TM = rNameCard.AddComponent<TimeMessage>();

        Vector3 v3CurPos = rNameCard.transform.localPosition;
        v3CurPos.z = 100000.0f;
        rNameCard.transform.localPosition = v3CurPos;

        TM.target = gameObject;
        TM.functionName = "OnTimeOver";

        rChatCard = rNameCard.GetComponent<View_ChatCard>();
        rChatCard.SetData(idUnit, unitObject, strChat);
        m_mapChatCard.Add(idUnit.Identity, rChatCard);
    }

	//-----------------------------------------------------------------------------------------------
	public	void	ClearAll()
	{
		foreach( View_ChatCard view in m_mapChatCard.Values ) {
			Destroy( view.gameObject );
		}
		m_mapChatCard.Clear();
	}
}
