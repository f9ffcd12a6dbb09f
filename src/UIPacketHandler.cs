/*
 * Connects the client simulation's events to the NGUI interface. Start subscribes one handler per
 * simulation event unless NGUI_Main.IsTest is set, and OnDestroy removes them under the same
 * condition. Most handlers act at once: they show system messages, refresh pages, advance the
 * server loading percentage or clear request flags on UISavedValue. Friend calls, area calls,
 * friend rewards and item keeps need a UI target to be ready first, so they are wrapped in
 * DelayPacketData entries and appended to a queue. While NGUI_Main.IsLive, Update offers the head
 * entry to its own callback once per frame and removes it only when that callback reports success,
 * so entries are handled strictly in arrival order.
 */
using UnityEngine;
using System.Collections;

using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class UIPacketHandler : MonoBehaviour {
	
	/// <summary>
	/// These three properties read their singleton's Instance on every access rather than caching
	/// it, so handlers reach whichever instance is current when the event fires.
	/// </summary>
	protected CClientOption ClientOption { get { return ION.CClientOption.Instance; } }
	protected ION.Share.CClientShareComponent ShareComponent { get { return ION.Share.CClientShareComponent.Instance; } }
	protected ION.Simulation.CClientSimulationComponent SimulationComponent { get { return ION.Simulation.CClientSimulationComponent.Instance; } }
	
	/// <summary>
	/// FIFO queue of DelayPacketData entries filled by the deferred handlers and by
	/// AddDelayPacketData, and drained one entry at a time by Update. It is an untyped ArrayList,
	/// so readers cast entries back with "as".
	/// </summary>
	System.Collections.ArrayList m_arrayDelayPacketData = new System.Collections.ArrayList();
#region - Unity Methods -
	// Use this for initialization
	void Start () {
		
		// In test mode nothing is subscribed, so the queue can then only be filled through
		// AddDelayPacketData.
		if(NGUI_Main.IsTest == false)
		{
			this.SimulationComponent.OnAccountLogin							+=	this.OnAccountLogin;
			this.SimulationComponent.OnUIRefresh							+=	this.OnUIRefresh;
			this.SimulationComponent.OnMissionGoal							+=	this.OnMissionGoal;
			this.SimulationComponent.OnAreaStart							+=	this.OnAreaStart;
			// This is a plain assignment, not an addition, so it replaces whatever delegate
			// OnAreaCall held. OnDestroy matches this by setting it to null instead of removing
			// the handler.
			this.SimulationComponent.OnAreaCall								=	this.OnAreaCall;
			this.SimulationComponent.OnAreaReflect							+=	this.OnAreaReflect;
			
			this.SimulationComponent.OnAvatarPublish						+=	this.OnAvatarPublish;
			this.SimulationComponent.OnAvatarAbility						+=	this.OnAvatarAbility;
			this.SimulationComponent.OnAvatarPromotion						+=	this.OnAvatarPromotion;
			this.SimulationComponent.OnAvatarLand							+=	this.OnAvatarLand;
			this.SimulationComponent.OnAvatarDischarge						+=	this.OnAvatarDischarge;
			
			this.SimulationComponent.OnFriendCallResult						+=	this.OnFriendCallResult;
			this.SimulationComponent.OnFriendProfile						+=	this.OnFriendProfile;
			this.SimulationComponent.OnFriendReward							+=	this.OnFriendReward;
			this.SimulationComponent.OnFriendCall							+=	this.OnFriendCall;
			this.SimulationComponent.OnFriendAttach							+=	this.OnFriendAttach;
			this.SimulationComponent.OnFriendReject							+=	this.OnFriendReject;
			this.SimulationComponent.OnFriendJoin							+=	this.OnFriendJoin;
			
			
			this.SimulationComponent.OnFriendNotify							+=	this.OnFriendNotify;
			
			this.SimulationComponent.OnItemNotify							+=	this.OnItemNotify;
			
			
			this.SimulationComponent.OnAvatarImage							+=	this.OnAvatarImage;
			
			//Mgr_Map
			this.SimulationComponent.OnLandEnter							+=	this.OnLandEnter;
			this.SimulationComponent.OnFriendLoad							+=	this.OnFriendLoad;			
			this.SimulationComponent.OnUnitLoad								+=	this.OnUnitLoad;
			this.SimulationComponent.OnAvatarLoad							+=	this.OnAvatarLoad;
			this.SimulationComponent.OnWorkLoad								+=	this.OnWorkLoad;
			this.SimulationComponent.OnItemLoad								+=	this.OnItemLoad;
			this.SimulationComponent.OnMissionLoad							+=	this.OnMissionLoad;
			
			
			
			
			
			this.SimulationComponent.OnDomainMessage						+=	this.OnDomainMessage;
			this.SimulationComponent.OnLobbyMessage							+=	this.OnLobbyMessage;
			this.SimulationComponent.OnZoneMessage							+=	this.OnZoneMessage;
			
			this.SimulationComponent.OnItemAuth								+=	this.OnItemAuth;
			this.SimulationComponent.OnAvatarMoney							+=	this.OnAvatarMoney;
			this.SimulationComponent.OnFriendImage							+=	this.OnFriendImage;
			this.SimulationComponent.OnItemNumeber_Pre						+=	this.OnItemNumeber_Pre;
			this.SimulationComponent.OnItemNumber							+=	this.OnItemNumber;
			this.SimulationComponent.OnItemDelete							+=	this.OnItemDelete;
			this.SimulationComponent.OnItemDelete_Pre						+=	this.OnItemDelete_Pre;
			this.SimulationComponent.OnItemKeep								+=	this.OnItemKeep;
			
			this.SimulationComponent.OnAbilityCp							+=	this.OnAbilityCp;
			this.SimulationComponent.OnUnitCharge							+=	this.OnUnitCharge;
			
			this.SimulationComponent.OnWorkForge							+=	this.OnWorkForge;
			
			this.SimulationComponent.OnAvatarRevival						+=	this.OnAvatarRevival;
			
			this.SimulationComponent.OnItemUnseal	                        +=  this.OnItemUnseal;
			this.SimulationComponent.OnItemUnseal_Energy		+=	this.OnItemUnseal_Energy;
			this.SimulationComponent.OnItemUnseal_Money		+=	this.OnItemUnseal_Money;

			this.SimulationComponent.OnWorkUpgrade							+=	this.OnWorkUpgrade;
			this.SimulationComponent.OnWorkExtract							+=	this.OnWorkExtract;
			this.SimulationComponent.OnWorkGift								+=	this.OnWorkGift;
		}
	}
    /// <summary>
    /// Processes at most one queued entry per frame and does nothing until NGUI_Main.IsLive is
    /// true, so entries received earlier wait here.
    /// </summary>
    void Update() {
        if (NGUI_Main.IsLive == false)
            return;

        if (0 < m_arrayDelayPacketData.Count) {
            // 준비가 되었으면
            DelayPacketData data = m_arrayDelayPacketData[0] as DelayPacketData;
            // A callback that returns false leaves its entry at index 0, where it is retried on
            // the next frame. Every entry behind it waits too; for example, a friend call waiting
            // for the dungeon page also holds back a visit reward queued after it.
            if (data.mDelegate(data)) {
                // 처리되도록 삭제
                m_arrayDelayPacketData.RemoveAt(0);
			}
        }
    }
	void OnDestroy () {
		
		// Removes the handlers Start added, under the same IsTest condition. The order differs
		// from Start, which does not matter for delegate removal.
		if(NGUI_Main.IsTest == false)
		{
			this.SimulationComponent.OnAccountLogin							-=	this.OnAccountLogin;
			this.SimulationComponent.OnUIRefresh							-=	this.OnUIRefresh;
			this.SimulationComponent.OnMissionGoal							-=	this.OnMissionGoal;
			this.SimulationComponent.OnItemNotify							-=	this.OnItemNotify;
			this.SimulationComponent.OnFriendNotify							-=	this.OnFriendNotify;
			
			this.SimulationComponent.OnFriendCallResult						-=	this.OnFriendCallResult;
			this.SimulationComponent.OnFriendProfile						-=	this.OnFriendProfile;
			this.SimulationComponent.OnFriendReward							-=	this.OnFriendReward;			
			this.SimulationComponent.OnFriendCall							-=	this.OnFriendCall;
			this.SimulationComponent.OnFriendAttach							-=	this.OnFriendAttach;
			this.SimulationComponent.OnFriendReject							-=	this.OnFriendReject;
			this.SimulationComponent.OnFriendJoin							-=	this.OnFriendJoin;
			
			this.SimulationComponent.OnAvatarPublish						-=	this.OnAvatarPublish;
			this.SimulationComponent.OnAvatarPromotion						-=	this.OnAvatarPromotion;
			this.SimulationComponent.OnAvatarLand							-=	this.OnAvatarLand;
			this.SimulationComponent.OnAvatarDischarge						-=	this.OnAvatarDischarge;

			this.SimulationComponent.OnAvatarAbility						-=	this.OnAvatarAbility;
			this.SimulationComponent.OnAreaReflect							-=	this.OnAreaReflect;
			// Clears the single assigned delegate rather than subtracting, matching the plain
			// assignment in Start.
			this.SimulationComponent.OnAreaCall								=	null;
			this.SimulationComponent.OnAreaStart							-=	this.OnAreaStart;
			
			this.SimulationComponent.OnAvatarImage							-=	this.OnAvatarImage;

			this.SimulationComponent.OnLandEnter							-=	this.OnLandEnter;
			this.SimulationComponent.OnFriendLoad							-=	this.OnFriendLoad;			
			this.SimulationComponent.OnUnitLoad								-=	this.OnUnitLoad;
			this.SimulationComponent.OnAvatarLoad							-=	this.OnAvatarLoad;
			this.SimulationComponent.OnWorkLoad								-=	this.OnWorkLoad;
			this.SimulationComponent.OnItemLoad								-=	this.OnItemLoad;
			this.SimulationComponent.OnMissionLoad							-=	this.OnMissionLoad;
			
			this.SimulationComponent.OnDomainMessage						-=	this.OnDomainMessage;
			this.SimulationComponent.OnLobbyMessage							-=	this.OnLobbyMessage;
			this.SimulationComponent.OnZoneMessage							-=	this.OnZoneMessage;
			
			this.SimulationComponent.OnItemAuth								-=	this.OnItemAuth;
			
			this.SimulationComponent.OnAvatarMoney							-=	this.OnAvatarMoney;
			this.SimulationComponent.OnFriendImage							-=	this.OnFriendImage;
			this.SimulationComponent.OnItemNumeber_Pre						-=	this.OnItemNumeber_Pre;
			this.SimulationComponent.OnItemNumber							-=	this.OnItemNumber;
			this.SimulationComponent.OnItemDelete							-=	this.OnItemDelete;
			this.SimulationComponent.OnItemDelete_Pre						-=	this.OnItemDelete_Pre;
			this.SimulationComponent.OnItemKeep								-=	this.OnItemKeep;
			
			this.SimulationComponent.OnAbilityCp							-=	this.OnAbilityCp;
			this.SimulationComponent.OnUnitCharge							-=	this.OnUnitCharge;
			
			this.SimulationComponent.OnWorkForge							-=	this.OnWorkForge;
			
			this.SimulationComponent.OnAvatarRevival						-=	this.OnAvatarRevival;
			
			this.SimulationComponent.OnItemUnseal						-=	this.OnItemUnseal;
			this.SimulationComponent.OnItemUnseal_Energy		-=	this.OnItemUnseal_Energy;
			this.SimulationComponent.OnItemUnseal_Money		-=	this.OnItemUnseal_Money;
			
			this.SimulationComponent.OnWorkUpgrade							-=	this.OnWorkUpgrade;
			this.SimulationComponent.OnWorkExtract							-=	this.OnWorkExtract;
			this.SimulationComponent.OnWorkGift								-=	this.OnWorkGift;
		}
	}
#endregion
#region - DelayPacketData Methods -
    /// <summary>
    /// Lets other code queue an entry. It joins the tail and gets the same one-per-frame,
    /// retry-until-true treatment in Update as the entries created by the handlers below.
    /// </summary>
    public void AddDelayPacketData(DelayPacketData data) {
        m_arrayDelayPacketData.Add(data);
    }
#endregion
#region - Callback Methods -
    /// <summary>
    /// Shows the loading image only when the UI is live and logs the account fields held by
    /// CClientOption.
    /// </summary>
    protected bool OnAccountLogin() {
        if (NGUI_Main.IsLive) {
            NGUI_Main.Instance.ShowLoadingImage(true);
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "======================================= OnAccountLogin() =======================================");
        CDebugRule.Log(LOG_TYPE.DEBUG, "ClientOption.User : " + CClientOption.Instance.User);
        CDebugRule.Log(LOG_TYPE.DEBUG, "ClientOption.DailyIndex : " + CClientOption.Instance.DailyIndex);
        CDebugRule.Log(LOG_TYPE.DEBUG, "ClientOption.MarketType : " + CClientOption.Instance.MarketType);
        CDebugRule.Log(LOG_TYPE.DEBUG, "ClientOption.Nickname : " + CClientOption.Instance.Nickname);
        CDebugRule.Log(LOG_TYPE.DEBUG, "ClientOption.Country : " + CClientOption.Instance.Country);
		
		// This runs whether or not the UI is live, so account data is loaded even before
		// NGUI_Main.IsLive turns true.
		UIHelper.LoadAccountData();

        return true;
    }
	/// <summary>
	/// Asks the active page controller to redraw; while the UI is not live the event is
	/// acknowledged and nothing changes.
	/// </summary>
	protected bool OnUIRefresh() {
        if (NGUI_Main.IsLive) {
            NGUI_Main.Instance.PageController.Refresh();
        }
        return true;
    }
	
	/// <summary>
	/// Handlers with empty bodies like this one acknowledge their event by returning true and
	/// change no UI state.
	/// </summary>
	protected bool OnAreaStart(CClientAvatar rAvatar, CClientArea rArea)	{
		return true;
	}
	
	/// <summary>
	/// Carries the same fields as OnFriendCall plus a host address and port, and queues them for
	/// OnCallFriend_CB instead of acting at once.
	/// </summary>
	protected bool OnAreaCall(CSimulationIdentity rBeckonerIdentity, string strNickname, string strMessage, CSimulationIdentity rAreaIdentity, uint idxArea, int nAddress, ushort idxPort) {
		
		CDebugRule.Log( LOG_TYPE.DEBUG, "UIPacketHandler::OnAreaCall() : strNickname : " + strNickname + " idArea : " + rAreaIdentity + " idxArea : " + idxArea + "  strMessage : " + strMessage );
		
        DelayPacketData_OnFriendCall data = new DelayPacketData_OnFriendCall(this.OnCallFriend_CB);
        data.nHost = nAddress;
        data.idxPort = idxPort;
        data.rBeckonerIdentity = rBeckonerIdentity;
        data.strNickname = strNickname;
        data.rAreaIdentity = rAreaIdentity;
        data.idxArea = idxArea;
        data.strMessage = strMessage;

        // Queued rather than handled here, because the dungeon page that consumes it may not be
        // ready yet; OnCallFriend_CB retries until it is.
        m_arrayDelayPacketData.Add(data);
		
		return true;
	}
	
	protected bool OnAreaReflect() {
        if (NGUI_Main.IsLive) {
            Mgr_SystemMessage.SM(410010030);
        }
		return true;
	}
	
	/// <summary>
	/// Reports the item by name in an OK message box, hides the simple loading image and reopens
	/// the main dialog. All three steps are skipped while the UI is not live.
	/// </summary>
	protected bool OnItemAuth(CClientActor rActor, uint idxItem) {
		if (NGUI_Main.IsLive) {
			MessageBoxMgr.MB_OK( UIHelper.STR ( 100045, new object[] { UITableHelper.instance.GetItemName(idxItem) } ) );
			
			NGUI_Main.Instance.HideLoadingImage_Simple();
			
			DlgMgr.instance.OpenMainDlg();	
		}
		return true;
	}
	
	protected bool OnAvatarPublish() {
		return true;
	}
	
	protected bool OnAvatarAbility(CClientAvatar rAvatar, CAbilityProxy rAbilityProxy, CSpeedProxy rSpeedProxy) {
		
		return true;
	}
	
	/// <summary>
	/// Promotion, land and discharge events share the same reaction: a full page refresh followed
	/// by OnChange_LandEP on the active page controller.
	/// </summary>
	protected bool OnAvatarPromotion() {
		if (NGUI_Main.IsLive) {
            NGUI_Main.Instance.PageController.Refresh();
            NGUI_Main.Instance.PageController.OnChange_LandEP();
		}
		return true;
	}
	
	protected bool OnAvatarLand() {
		if (NGUI_Main.IsLive)
        {
            NGUI_Main.Instance.PageController.Refresh();
            NGUI_Main.Instance.PageController.OnChange_LandEP();
		}
		return true;
	}
	
	protected bool OnAvatarDischarge() {
		if (NGUI_Main.IsLive)
        {
            NGUI_Main.Instance.PageController.Refresh();
            NGUI_Main.Instance.PageController.OnChange_LandEP();
		}
        
        return true;
	}
	
	/// <summary>
	/// Unlike OnFriendCall, this result is forwarded immediately and only if a dungeon page
	/// instance exists. It does not check IsReady and is never queued, so a result arriving with no
	/// dungeon page is dropped.
	/// </summary>
	protected bool OnFriendCallResult( CSimulationIdentity rFriendIdentity, bool bSuccess ) {

        if (NGUI_PageController_Dungeon.This != null)
        {
            NGUI_PageController_Dungeon.This.OnFriendCallResult ( rFriendIdentity, bSuccess );
        }

        return true;
	}
	
	protected bool OnFriendProfile(CClientFriend rFriend)	{
		return true;
	}
	
	/// <summary>
	/// The reward message is deferred to OnVisitReward_CB until the land has updated, while the gem
	/// analytics below are sent immediately. The log labels the gold amount as uMoney.
	/// </summary>
	protected bool OnFriendReward(int uEp, int uGem, int uGold)	{
		
        CDebugRule.Log(LOG_TYPE.DEBUG, "UIPacketHandler::OnFriendReward() : uEp : " + uEp + " uMoney : " + uGold);

        DelayPacketData_OnVisitReward data = new DelayPacketData_OnVisitReward(this.OnVisitReward_CB);
        data.mEp = uEp;
        data.mMoney.uGem = uGem;
        data.mMoney.uGold = uGold;
        m_arrayDelayPacketData.Add(data);

        // Two separate Flurry events are sent for one reward. For uGem = 5 the first carries
        // Position = Reward_Friend and the second Count = "5"; nothing is sent when uGem is 0 or
        // negative.
        if (uGem > 0)
        {
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Friend.ToString());
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
        }

		return true;
	}
	
	/// <summary>
	/// Builds the same entry type and callback as OnAreaCall, so both kinds of call reach
	/// NGUI_PageController_Dungeon.OnFriendCall through the queue.
	/// </summary>
	protected bool OnFriendCall(CSimulationIdentity rBeckonerIdentity, string strNickname, string strMessage, CSimulationIdentity rAreaIdentity, uint idxArea)	{
		
        CDebugRule.Log(LOG_TYPE.DEBUG, "UIPacketHandler::OnFriendCall() : strNickname : " + strNickname + " idArea : " + rAreaIdentity + " idxArea : " + idxArea + "   strMessage : " + strMessage);

        DelayPacketData_OnFriendCall data = new DelayPacketData_OnFriendCall(this.OnCallFriend_CB);
        // With no address or port in this event, host and port are set to 0 where OnAreaCall would
        // copy the values it received.
        data.nHost = 0;
        data.idxPort = 0;
        data.rBeckonerIdentity = rBeckonerIdentity;
        data.strNickname = strNickname;
        data.rAreaIdentity = rAreaIdentity;
        data.idxArea = idxArea;
        data.strMessage = strMessage;
        m_arrayDelayPacketData.Add(data);

		return true;
	}
	
	protected bool OnFriendAttach(CClientFriend rFriend)	{
		return true;
	}
	
	/// <summary>
	/// The reject message is either an index into the invite reject table or free text, and the
	/// result is shown in an OK box together with the sender's nickname.
	/// </summary>
	protected bool OnFriendReject(string strNickName, string strMessage)	{
		
		if (NGUI_Main.IsLive)
		{
			string strText = string.Empty;
			
			uint nMessageIndex;
			// A numeric message such as "12" becomes index 12 and is looked up in the table. Text
			// such as "busy" fails to parse and falls to 0, as does the literal "0", so both are
			// shown verbatim.
			if (false == uint.TryParse( strMessage, out nMessageIndex ))
				nMessageIndex = 0;
			
			if(nMessageIndex != 0)	// ION이며 숫자	초대 메시지에서 인덱스로 지정한 것
			{
				CInviteMessageTable inviteTable = null;
				if (false == ShareComponent.LookupTable<CInviteMessageTable>(TABLE_TYPE.INVITE_MESSAGE, ref inviteTable))
					CDebugRule.ErrorReturn<bool>(false);
				
				CInviteMessage pInviteMessage = null;
				// If the index has no reject entry, strText stays empty and the box is still shown
				// with a blank message part.
				if (inviteTable.LookupRejectMessage(nMessageIndex, ref pInviteMessage))
				{
					strText = pInviteMessage.strMessage;
				}
			}
			else					// ION이고 텍스트	초대 메시지에서 했다고 텍스트를 지정한 것
			{
				strText = strMessage;
			}
			
			MessageBoxMgr.MB_OK(UIHelper.STR(410020030, new object[] { UIHelper.NickName(strNickName), strText }));

        }

        return true;
	}
	
	/// <summary>
	/// This runs without an IsLive check. It records the hunting event, marks that the next dungeon
	/// move came from a friend call, and refreshes the dialogs.
	/// </summary>
	protected bool OnFriendJoin()	{
		
        UIFlurryHelper.Record_Hunting();
        UISavedValue.IsMoveDungeonByFriendCall = true;
        DlgMgr.instance.Refresh();    // 친구 리스트 갱신 안보이는 상태에서 리프레쉬 하도록 함

        return true;
	}
	
	/// <summary>
	/// Shows a system message with the friend's name only while the UI is live; otherwise the
	/// notification is silently acknowledged.
	/// </summary>
	protected bool OnFriendNotify(string strName)	{
		
		if (NGUI_Main.IsLive)
            Mgr_SystemMessage.SM( 410020033, new object[]{strName} );

        return true;
	}
	
	protected bool OnMissionGoal(CClientMission rMission, CClientGoal rGoal)	{
		return true;
	}
	
	/// <summary>
	/// Formats the actor's nickname and the bundle's item name into a system message while the UI
	/// is live.
	/// </summary>
	protected bool OnItemNotify(CClientActor rAvatar, CItemBundle itemBundle)	{
		if (NGUI_Main.IsLive)
            Mgr_SystemMessage.SM( 100043, new object[]{ UIHelper.NickName(rAvatar), UITableHelper.instance.GetItemName(itemBundle) });
        return true;
	}
	
	/// <summary>
	/// Stores the avatar's image URL and country in the face atlas manager when it exists, then
	/// updates the nation flag on the user status bar if that view is currently open.
	/// </summary>
	protected bool OnAvatarImage(CSimulationIdentity idAvatar, string url, string strCountry ) {
		
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnAvatarImage() idAvatar: " + idAvatar.Identity + "   url : " + url );
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnAvatarImage() idAvatar: " + idAvatar.Identity + "   Country : " + strCountry );
		
		if( CFaceAtlasMgr.instance != null )
		{
			string newUrl;
			// The incoming URL has escaped slashes; for example a\/b becomes a/b before it is
			// stored.
			newUrl = url.Replace("\\/", "/"); // URL 에 "\"이 들어가 있는데, 이것을 제거
			
			CFaceAtlasMgr.instance.AddUserImageUrls( idAvatar, newUrl );
			CFaceAtlasMgr.instance.AddUserCountry( idAvatar, strCountry );
		}
		
			
		View_PrefabBase childViewUnit = null;

		// The flag is updated only if both lookups succeed: the status bar dialog must exist and
		// contain the user view. Otherwise only the atlas data changes.
		if( DlgMgr.instance != null && DlgMgr.instance.Lookup_PrefabbaseView( UI_UNIT_ID.Dlg_ActorStatusBar, ref childViewUnit ) == true )
		{
			MyUIUnitBase findUnitBase = null;
			if( childViewUnit.LookupView( UI_UNIT_ID.View_ActorStatusBar_User, ref findUnitBase ) == true )
			{
				View_ActorStatusBar_User unit_statusbar_user;
				unit_statusbar_user = findUnitBase as View_ActorStatusBar_User;
	
				unit_statusbar_user.SetNationFlag( idAvatar, strCountry );
			}				
		}
		
		return true;
	}
	
	//Mgr_Map
	protected bool OnLandEnter(uint[] aBlock) {
        // The seven load handlers that follow set ServerLoadingPercent in fixed steps: 0.05 here,
        // then 0.1, 0.15, 0.2, 0.25, 0.3 and 0.35 for friends, units, avatars, works, items and
        // missions. Each one assigns rather than adds, so the bar shows the last stage reported.
        NGUI_Main.Instance.ServerLoadingPercent = 0.05f;
		
		return true;
	}
	
	protected bool OnFriendLoad(CClientFriendInventory rFriendInventory) {
            NGUI_Main.Instance.ServerLoadingPercent = 0.1f;
		
		return true;
	}
	
	protected bool OnUnitLoad(CClientUnitInventory rUnitInventory) {
            NGUI_Main.Instance.ServerLoadingPercent = 0.15f;
		
		return true;
	}
	
	protected bool OnAvatarLoad(CClientAvatarInventory rAvatarInventory) {
            NGUI_Main.Instance.ServerLoadingPercent = 0.2f;
		
		return true;
	}
	
	protected bool OnWorkLoad(CClientWorkInventory rWorkInventory) {
		
        NGUI_Main.Instance.ServerLoadingPercent = 0.25f;

		return true;
	}
	
	protected bool OnItemLoad() {
            NGUI_Main.Instance.ServerLoadingPercent = 0.3f;
		
		return true;
	}
	
	protected bool OnMissionLoad(CClientMissionInventory rMissionInventory) {
            NGUI_Main.Instance.ServerLoadingPercent = 0.35f;

		return true;
	}
	
	
	
	/// <summary>
	/// The domain, lobby and zone handlers all cast the message type to uint, use it as a
	/// string-table id, and only log the resulting text as a warning; no UI is shown.
	/// </summary>
	protected bool OnDomainMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
	{
		CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
		return true;
	}
	
	protected bool OnLobbyMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
	{
		CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
		return true;
	}
	
	protected bool OnZoneMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
	{
		CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
		return true;
	}
	
	protected bool OnAvatarMoney(int nGem, int nGold)	{
		
        return true;
	}
	
	/// <summary>
	/// Passes the user and URL to the face atlas manager unchanged, with no slash unescaping as
	/// OnAvatarImage does, and does nothing when no manager exists.
	/// </summary>
	protected bool OnFriendImage(string strUser, string strUrl) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnFriendImage()");
		
		if( CFaceAtlasMgr.instance != null )
		{
			CFaceAtlasMgr.instance.RecvUserImageUrl( strUser, strUrl );
		}
		
		return true;
	}
	
	protected bool OnItemNumeber_Pre(uint idxItem, int nCount) {
		
		return true;
	}
	
	protected bool OnItemNumber() {
		return true;
	}
	
	protected bool OnItemDelete() {
		return true;
	}
	
	protected bool OnItemDelete_Pre(CClientItem rItem) {
		return true;
	}
	
	/// <summary>
	/// Virtual so a subclass can replace the queueing. By default it defers to OnItemKeep_CB, which
	/// waits for a ready dungeon page.
	/// </summary>
	protected virtual bool OnItemKeep(CClientItem rItem) {
        DelayPacketData_SimulationItem data = new DelayPacketData_SimulationItem(this.OnItemKeep_CB);
        data.rItem = rItem;
        m_arrayDelayPacketData.Add(data);
		return true;
	}
	
	protected bool OnAbilityCp(CClientAvatar rActor, int uOffset) {
		
		return true;
	}
	
	/// <summary>
	/// Clears the pending charge flag before posting the message and refreshing the main dialog and
	/// the status bar. This runs without an IsLive check.
	/// </summary>
	protected bool OnUnitCharge(CClientUnit rUnit) {
		
		//라마의 충전(Charge)이 완료되면 호출된다.
		UISavedValue.IsSended_UnitCharge = false;
        Mgr_SystemMessage.SM( 410600003, new object[] { UITableHelper.instance.GetItemName(rUnit.ItemIndex) } );
        DlgMgr.instance.RefreshMainDlg();
        DlgMgr.instance.Refresh(UI_UNIT_ID.Dlg_StatusBar);

        return true;
	}
	
	protected bool OnWorkForge(CClientItem rItem) {
		
		return true;
	}
	
	protected bool OnAvatarRevival(CSimulationIdentity rHelperIdentity, CSimulationIdentity rAvatarIdentity) {
		return true;
	}
	
	/// <summary>
	/// All three unseal results clear the same IsSended_ItemUnseal flag, whether the outcome was
	/// items, energy or money.
	/// </summary>
	protected bool OnItemUnseal(uint idxGacha, LIST_ITEM_DATA[] aItem) {
		UISavedValue.IsSended_ItemUnseal = false;
		return true;
	}
	
	protected bool OnItemUnseal_Energy(uint idxGacha, int nEp, uint idxTarget) {
		UISavedValue.IsSended_ItemUnseal = false;

		return true;
	}
	
	protected bool OnItemUnseal_Money(uint idxGacha, int uGem, int uGold, uint idxTarget) {
		UISavedValue.IsSended_ItemUnseal = false;

		return true;
	}

	/// <summary>
	/// Only clears the pending upgrade flag; no UI is refreshed here.
	/// </summary>
	protected bool OnWorkUpgrade(CClientItem rItem) {
		UISavedValue.IsSended_WorkUpgrade = false;

        return true;
	}
	
	protected bool OnWorkExtract(CClientItem rItem, bool bPremium) {
		
		//일꾼의 채광이 끝났을 때(에테르가 나왔을 때) 호출된다.
		UISavedValue.IsSended_WorkExtract = false;
        return true;
	}
	
	/// <summary>
	/// Besides clearing its flag, this is the only result handler here that also hides the simple
	/// loading image.
	/// </summary>
	protected bool OnWorkGift(CClientItem rItem) {
		//generator의 기부가 끝났을 때 호출된다.
		UISavedValue.IsSended_WorkGift = false;
		NGUI_Main.Instance.HideLoadingImage_Simple();

		return true;
	}
#endregion

#region - Delay Callback Methods -
    /// <summary>
    /// Waits until the land reports IsUpdate, returning false to keep the entry queued. After that
    /// the entry is always consumed, whether or not a message was shown.
    /// </summary>
    bool OnVisitReward_CB(DelayPacketData data) {
        CClientLand rLand = SimulationComponent.Land;
        if (rLand.IsUpdate == false) {
            return false;
        }

        DelayPacketData_OnVisitReward info = data as DelayPacketData_OnVisitReward;
        NGUI_PageController_AnotherTown apc = NGUI_Main.Instance.PageController as NGUI_PageController_AnotherTown;
        // The message shows the land owner's name, the Ep and the gold, but not the gem amount. On
        // any page other than another player's non-NPC town the reward is consumed without a
        // message.
        if (apc != null && NGUI_PageController_AnotherTown.IsNpcTown == false) // NPC 마을이 아닐때만 보상 메시지 出
        {
            string strError = UIHelper.STR(410020018, new object[] { UIHelper.GetLandOwnerName(), info.mEp, info.mMoney.uGold });    // 길드이름 Ep방문보상 돈

            MessageBoxMgr.MB_Error(strError);
            CDebugRule.Log(LOG_TYPE.DEBUG, strError);
        }
        return true;
    }

    /// <summary>
    /// Keeps returning false while there is no dungeon page or it is not ready, so the call waits
    /// at the queue head until the page can take it.
    /// </summary>
    bool OnCallFriend_CB(DelayPacketData data) {
        if (NGUI_PageController_Dungeon.This == false || NGUI_PageController_Dungeon.This.IsReady == false) {
            return false;
        }
        DelayPacketData_OnFriendCall info = data as DelayPacketData_OnFriendCall;
        NGUI_PageController_Dungeon.This.OnFriendCall(info);
        return true;
    }

    /// <summary>
    /// Uses the same readiness rule as OnCallFriend_CB and then hands the stored item to the
    /// dungeon page.
    /// </summary>
    bool OnItemKeep_CB(DelayPacketData data) {
        if (NGUI_PageController_Dungeon.This == false || NGUI_PageController_Dungeon.This.IsReady == false) {
            return false;
        }
        DelayPacketData_SimulationItem info = data as DelayPacketData_SimulationItem;
            NGUI_PageController_Dungeon.This.OnItemKeep(info.rItem);
        return true;
    }
#endregion
}
