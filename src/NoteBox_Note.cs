/*
 * Shows one received note in the note box list, either as a gift note with items or as a plain
 * message. SetNote fills the labels, face sprite and buttons from the note and keeps the note for
 * the click handlers. Those handlers take items, confirm a delete or send a friend request.
 * Confirmations go through MessageBoxMgr by method name on this GameObject, so the callback names
 * must stay as written. Shared flags in UISavedValue stop repeated delete or friend requests while
 * they are set.
 */
using UnityEngine;
using ION;
using ION.Simulation;
using ION.Share;
using ION.Rule;

public class NoteBox_Note : MonoBehaviour 
{
    protected CClientOption ClientOption { get { return ION.CClientOption.Instance; } }

    const string TimeFormat = "yyyy-MM-dd tt hh:mm";
    
    const int textMax = 23;

    public GameObject sprite_BG_ItemCase;
    public GameObject sprite_Btn_ItemCase;
    public GameObject Btn_Text;

    public UILabel text_Name;
    public UILabel text_Title;
    public UILabel text_Time;

    public GameObject NewMark;

    public UISprite FaceSprite;

    bool m_bItem = false;
    protected CClientSimulationComponent SimulationComponent { get { return ION.Simulation.CClientSimulationComponent.Instance; } }
    CClientNote m_rNote = null;

    public int lineWidth_Default = 590;
    public int lineWidth_HaveAddButton = 490;

    public GameObject btnObj_AddFriend;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void Clear()
    {
        UIHelper.ClearLabel(text_Name);
        UIHelper.ClearLabel(text_Title);
        UIHelper.ClearLabel(text_Time);

        NGUITools.SetActive(NewMark, false);
    }

    public void SetNote(CClientNote rNote)
    {
        m_rNote = rNote;

        Clear();

        // m_bItem is reset here, so a box reused for a later note does not keep true from an earlier
        // gift note.
        m_bItem = false;
        // A note counts as a gift only when it has a gift inventory with at least one item.
        if (rNote.GiftInventory != null)
        {
            m_bItem = rNote.GiftInventory.SizeContent() > 0;
        }

        if (m_bItem)
        {
            text_Name.text = UIHelper.STR(415000004u, rNote.Writer);
        }
        else
        {
            text_Name.text = UIHelper.STR(415000005u, rNote.Writer);
        }

        text_Title.text = rNote.Message;
        text_Time.text = rNote.InsertionTime.ToString(TimeFormat);

        // The face comes from the note's User and not from Writer, which is only shown as text.
        SetFaceSprite(rNote.User);

        NGUITools.SetActive(sprite_BG_ItemCase, m_bItem);
        NGUITools.SetActive(sprite_Btn_ItemCase, m_bItem);
        NGUITools.SetActive(Btn_Text, !m_bItem);

        // When the add-friend button is shown, the title wraps narrower (490 by default, against
        // 590) to leave room for it.
        if (UIHelper.CanAddFriend(rNote.User))
        {
            NGUITools.SetActive(btnObj_AddFriend, true);
            text_Title.lineWidth = lineWidth_HaveAddButton;
        }
        else
        {
            NGUITools.SetActive(btnObj_AddFriend, false);
            text_Title.lineWidth = lineWidth_Default;
        }
    }

    public void SetFaceSprite(string strUser)
    {
        // Spaces are removed before the comparison with the local UID, so the same id with spaces
        // still counts as the local user and gets that image.
        strUser = strUser.Replace(" ", string.Empty);
        if (UIHelper.GetUID() == strUser)
        {
            UIAtlas rAtlas = UIHelper.GetGalrarexImage();
            FaceSprite.atlas = rAtlas;
        }
        else
        {
            UIAtlas rAtlas = UIHelper.GetFriendFaceAtlas(strUser, true);
            FaceSprite.atlas = rAtlas;
        }
    }

    /// <summary>
    /// Gift notes take their items at once without a prompt. Plain notes ask for confirmation and
    /// then call CallBack_DeleteNote.
    /// </summary>
    void OnClick_NoteButton()
    {
        if (UISavedValue.IsSended_DeleteNote == true)
            return;

        if (m_rNote == null)
            return;

        if (m_bItem)
        {
            CallBack_ItemTake();
        }
        else
        {
            MessageBoxMgr.MB_OkCancel(UIHelper.STR(415000003u), gameObject, "CallBack_DeleteNote", null);
        }
    }

    void CallBack_DeleteNote()
    {
        // In test mode no request is sent, and the note box is only refreshed.
        if (NGUI_Main.IsTest)
        {
            DlgMgr.instance.Refresh(UI_UNIT_ID.Dlg_NoteBox);
        }
        else
        {
            if (m_rNote != null)
            {
                ION.Simulation.CClientSimulationComponent.Instance.SendNoteTear(m_rNote.Self);
                UISavedValue.IsSended_DeleteNote = true;
            }
        }
    }

    void OnClick_SelectNote()
    {
        if (m_bItem)
        {
            MessageBoxMgr.MB_Note_ItemType(m_rNote, gameObject, "CallBack_ItemTake");
        }
        else
        {
            MessageBoxMgr.MB_Note_MessageType(m_rNote, gameObject, "CallBack_DeleteNote");
        }
    }

    /// <summary>
    /// Sends one take request per gift item and stops at the first failure. Items sent before a
    /// failure stay sent. The shared flag is set after each successful request.
    /// </summary>
    void CallBack_ItemTake()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "CallBack_ItemTake()");

        if (m_rNote != null && m_rNote.GiftInventory != null)
        {
            foreach (CClientItem rItem in m_rNote.GiftInventory.IterateContent())
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "SendNoteItem() rItem.idxItem : " + rItem.ItemIndex);

                if (SimulationComponent.SendNoteItem(m_rNote.Self, rItem.Self) == false)
                {
                    CDebugRule.Error();
                    return;
                }

                UISavedValue.IsSended_DeleteNote = true;
            }
        }
    }

    /// <summary>
    /// Checks run in this order: a pending request, guest users (who get an error box), a missing
    /// note, and whether the user can still be added. The confirmation passes the note's User to
    /// DoSendFriendRequest.
    /// </summary>
    void OnClick_AddFriend()
    {
        if (UISavedValue.IsSended_FriendRequest == true)
            return;

        if (CClientOption.Instance.IsGuest == true)
        {
            MessageBoxMgr.MB_Error(802u);
            return;
        }

        if (m_rNote == null)
            return;

        if (UIHelper.CanAddFriend(m_rNote.User) == false)
        {
            return;
        }

        string strBody = UIHelper.STR(410020012u, UIHelper.NickName(m_rNote.Writer));
        MessageBoxMgr.MB_OkCancel(strBody, gameObject, "DoSendFriendRequest", m_rNote.User);
    }

    /// <summary>
    /// The flag is set only when sending succeeds, so a failed send lets the user try again.
    /// </summary>
    void DoSendFriendRequest(string userID)
    {
        if (CClientSimulationComponent.Instance.SendFriendRequest(userID) == false)
        {
            CDebugRule.Error();
            return;
        }

        UISavedValue.IsSended_FriendRequest = true;
    }
}
