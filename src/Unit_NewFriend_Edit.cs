/*
 * Shows one row of the friend-management list in one of two modes. Init with a CClientFriend
 * treats the row as an existing friend: it keeps only that friend's identity, shows the delete
 * mark, and looks the friend up again through LookupFriend whenever it is needed. Init with a hub
 * cFriend treats the row as a candidate and shows the add mark. Clicking the toggle opens an
 * OK/Cancel box that routes to DoSendFriendDisown or DoSendFriendRequest. Both of those set the
 * shared UISavedValue.IsSended_FriendRequest flag, which makes later toggles do nothing.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION;

public class Unit_NewFriend_Edit : MonoBehaviour
{
	public UILabel						TextName;			//이름
	public UISprite						FaceSprite;			//캐릭터 Face
    public GameObject                   objectAdd;          //+
    public GameObject                   objectDelete;       //-

    /// <summary>
    /// Set only by the CClientFriend overload of Init. The friend object itself is not stored, so
    /// each read resolves it again from the land's friend inventory.
    /// </summary>
    private CSimulationIdentity         m_idFriend;

    private DRATADEXHub2Script.cFriend		m_rUser;

	private string						m_userID;			// userID

	private bool						m_bLoadAtlas;

    /// <summary>
    /// Chooses the branch in OnClick_ToggleRealFriend: true asks to remove the friend, false asks
    /// to send a request to m_rUser.
    /// </summary>
    private bool                        m_bRealFriend;      //친구인지

    public  CClientFriend SimulFriend
    {
        get
        {
            CClientFriend Result = null;
            // Null when no identity was set, or when the friend is no longer in the inventory.
            if (LookupFriend(ref Result) == true)
                return Result;
            return null;
        }
    }
    
    public DRATADEXHub2Script.cFriend UserFriend
    {
        get { return m_rUser; }
    }

    protected CClientSimulationComponent    SimulationComponent
    { get { return CClientSimulationComponent.Instance; } }

    public void Init(CClientFriend rFriend)
	{
        CClientFriend Friend = rFriend;

        m_idFriend              = Friend.Self;

        m_bRealFriend           = true;

		m_userID				= Friend.User;

		TextName.text			= UIHelper.NickName(Friend.Nickname);

        NGUITools.SetActive(objectAdd, false);
        NGUITools.SetActive(objectDelete, true);
    }

    public void Init(DRATADEXHub2Script.cFriend rFriend)
    {
        m_rUser                 = rFriend;

        m_bRealFriend           = false;
        
		m_userID				= rFriend.m_strUID;
				
        TextName.text           = UIHelper.NickName(rFriend.m_strID);

        NGUITools.SetActive(objectAdd, true);
        NGUITools.SetActive(objectDelete, false);
    }

    /// <summary>
    /// 친구 캐릭터 얼굴 이미지 표시
    /// </summary>
    public void CheckFaceImage(UIPanel panel)
	{
		// Loads the face atlas at most once, and only after the sprite is visible in the given
		// panel, so rows that never scroll into view load nothing.
		if(m_bLoadAtlas == false)
		{
			if(panel.IsVisible(FaceSprite))
			{
				UIAtlas friendFaceAtlas	= UIHelper.GetFriendFaceAtlas(m_userID, true);
				FaceSprite.atlas		= friendFaceAtlas;

				m_bLoadAtlas			= true;
			}
		}
	}

    void SendMessageToFriend()
    {
        CClientFriend Friend = SimulFriend;
        if (Friend == null)
            return;

		if(DRATADEXHub2Script.This != null && Friend != null)
		{
		}
        Mgr_SystemMessage.SM(414000002);
	}

	/// <summary>
	/// Card를 Refresh 한다.
	/// </summary>
	public void RefreshCard()
	{
        CClientFriend Friend = SimulFriend;
        if (Friend == null)
            return;

        m_bRealFriend = true;
       
	}

    void OnClick_ToggleRealFriend()
    {
		// While a request or removal is pending, clicks are ignored.
		if(UISavedValue.IsSended_FriendRequest) return;

        if (m_bRealFriend == true)
        {
            CClientFriend Friend = SimulFriend;
            if (Friend == null)
                return;

            string Message = UIHelper.STR(410020013, UIHelper.NickName(Friend));
            // The confirm box names the handler by string, so DoSendFriendDisown must keep that
            // exact name and take a CClientFriend.
            MessageBoxMgr.MB_OkCancel(Message, this.gameObject, "DoSendFriendDisown", Friend);
        }
        else
        {
            string Message = UIHelper.STR(410020012, UIHelper.NickName(m_rUser.m_strID));
            MessageBoxMgr.MB_OkCancel(Message, this.gameObject, "DoSendFriendRequest", m_rUser);
        }
    }

    void DoSendFriendRequest(DRATADEXHub2Script.cFriend rFriend)
    {
		bool isSuccess = true;

		if(NGUI_Main.IsTest)
		{
			UISavedValue.IsSended_FriendRequest = false;
			// Test mode sends nothing. It clears the pending flag, and XOR with true flips the
			// mode, so a candidate row (false) becomes a friend row (true) and the reverse.
			m_bRealFriend ^= isSuccess;
			return;
		}

		if ( ION.CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(ION.Rule.MS_EVENT_TYPE.MSET_GUEST_DISABLED_EVENT);
            return;
		}

        if (!SimulationComponent.SendFriendRequest(rFriend.m_strUID))
        {
            CDebugRule.Error();
            return;
        }

		// Set only after a successful send. From then on OnClick_ToggleRealFriend returns early.
		UISavedValue.IsSended_FriendRequest = true;
    }
    void DoSendFriendDisown(CClientFriend rFriend)
    {
		bool isSuccess = true;

		if(NGUI_Main.IsTest)
		{
			UISavedValue.IsSended_FriendRequest = false;
			m_bRealFriend ^= isSuccess;
			return;
		}

		if ( ION.CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(ION.Rule.MS_EVENT_TYPE.MSET_GUEST_DISABLED_EVENT);
            return;
		}

        if (!SimulationComponent.SendFriendDisown(rFriend.Self))
        {
            CDebugRule.Error();
            return;
        }

		UISavedValue.IsSended_FriendRequest = true;
    }

    public bool LookupFriend(ref CClientFriend rFriend)
    {
        // Only the CClientFriend overload of Init sets this, so candidate rows always return false
        // here.
        if (m_idFriend != null)
        {
            CClientLand rLand = SimulationComponent.Land;
            return rLand.FriendInventory.LookupContent<CClientFriend>(m_idFriend, ref rFriend);
        }

        return false;
    }
}
