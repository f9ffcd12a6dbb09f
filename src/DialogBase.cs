/*
 * Base class for UI dialogs. The IsShow setter runs OnPreShow or OnPreHide, shifts the object's
 * transform on or off screen, stores the new state, and then runs OnShow or OnHide. Setting IsShow
 * to true on a dialog that is already shown only refreshes it. A static counter shared by every
 * dialog tracks how many are shown, and OnHide asks the page controller to start its fade-out once
 * the counter reaches zero. Start must run before OnShow or OnHide, because Start is where the
 * page controller is looked up by tag.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Network;
using ION.Task;
using ION.Simulation;

public abstract class DialogBase
    : LoadStepBase
{
    //===============================================================
    //===============================================================
    //===============================================================

    // Dialog ID 們
    public enum ENUM_DIALOG_ID
    {
        /// <summary>
        /// This is the first value, so it is the enum's default of 0.
        /// GUIControllerBase.LookupDialog finds dialogs by comparing GetDialogID against these
        /// values.
        /// </summary>
        DLG_UNKNOWN,                //-- EXPORT DLG --//
        //Elpis camp
        DLG_CREATE_HERO,
        DLG_SELECT_HERO,
        DLG_ELPIS_MAIN_DLG,

        DLG_TOWN_MAIN_DLG,          //-- EXPORT DLG --//
        DLG_MAIN_DLG,               //-- EXPORT DLG --//
        DLG_INVENTORY,              //-- EXPORT DLG --//
        DLG_SHOP_BUY,               //-- EXPORT DLG --//
        DLG_SHOP_SELL,              //-- EXPORT DLG --//
        DLG_STATUS,                 //-- EXPORT DLG --//

        DLG_SNG_FACILITY_SHOP,      //-- EXPORT DLG --//
        DLG_SNG_FACILITY_INFO,      //-- EXPORT DLG --//
        DLG_SNG_NPC_DIALOG,              //-- EXPORT DLG --//
        DLG_SNG_WORK_LIST,              //-- EXPORT DLG --//


        DLG_LOADING,                //-- EXPORT DLG --//    

        DLG_MESSAGE_BOX,            //-- EXPORT DLG --//

        //Elpis
        DLG_REDESIGN_DLG,

        DLG_EXTEND_MODE_DLG,
        DLG_BUY_MODE_DLG,

        //Store
        DLG_STORE,
        DLG_EQUIP_ITEM_SHOP,

        DLG_CHARACTER_RECRUIT,

        //중첩문제 해결
        DLG_HERO_LIST,
        DLG_TRAINING_HERO_LIST,
        DLG_DUNGEON_HERO_LIST,
        DLG_DUNGEON_MAIN_DLG,
        DLG_CROPLIST_DLG,
        DLG_STATUS_BAR_DLG,
        DLG_HERO_TALK_DLG,
        DLG_HERO_INFO_DLG,
        DLG_RECRUIT_INFO_DLG,
        DLG_ITEM_SHOP_DLG,
        DLG_CHAT_DLG,

        //Popup
        DLG_POPUP_EFFECT_DLG,

        DLG_SKILL_HERO_LIST,
        DLG_ENCHANT,

        DLG_ZONELIST,

        DLG_DUNGEONLIST,
    };

    /// <summary>
    /// Shared by all dialogs and reset to zero by GUIControllerBase.Start. Each dialog adds at most
    /// one to it, and m_bCounted enforces that.
    /// </summary>
    public static int ms_CountOpenedDialog = 0;
    protected GUIControllerBase pageController;

    public abstract ENUM_DIALOG_ID GetDialogID();

    //===============================================================
    //===============================================================
    //===============================================================
    protected bool bShow = true;
    /// <summary>
    /// Records whether this dialog is currently included in ms_CountOpenedDialog, so repeated
    /// OnShow or OnHide calls cannot add or subtract it twice.
    /// </summary>
    private bool m_bCounted = false;

    private UITableHelper m_tableHelper;
    public UITableHelper tableHelper { get { return m_tableHelper; } }

    public virtual bool IsShow
    {
        get { return bShow; }
        set
        {
            // Show / Hide 전환 체크
            if (bShow != value)
            {
                if (value)
                {
                    OnPreShow();
                }
                else
                {
                    OnPreHide();
                }

                if (gameObject != null)
                {

                    // Showing moves the object 2000 units along x and hiding moves it back by the
                    // same amount, so a hide followed by a show returns it to where it began.
                    // Because bShow starts true, an object's position at load counts as its shown
                    // position.
                    if (value)
                    {
                        // Hide => Show
                        gameObject.transform.Translate(new Vector3(2000, 0, 0));
                    }
                    else
                    {
                        // Show => Hide
                        gameObject.transform.Translate(new Vector3(-2000, 0, 0));
                    }
                }

                // Stored after the move and before OnShow or OnHide, so those hooks read the new
                // state while OnPreShow and OnPreHide still saw the old one.
                bShow = value;

                if (bShow)
                {
                    OnShow();
                }
                else
                {
                    OnHide();
                }
            }
            else
            {
                // 기존 타입과 상관없이 갱신한다.
                if (bShow)
                {
                    // Assigning true to a dialog that is already shown triggers OnRefresh; this is
                    // how OpenDlg refreshes an open dialog. Hiding a dialog that is already hidden
                    // does nothing.
                    OnRefresh();
                }
            }
        }
    }

    //===============================================================
    //===============================================================
    //===============================================================
    // 각종 컴포넌트 관련 프로퍼티

    protected override void Start()
    {
        base.Start();
        // An object tagged UIController must exist when Start runs. If none does, FindWithTag
        // returns null and the GetComponent call throws before the assert is reached.
        GameObject pageControllerObj = GameObject.FindWithTag("UIController");
        pageController = pageControllerObj.GetComponent<GUIControllerBase>();
        CDebugRule.Assert(string.Empty, pageController != null);

        pageControllerObj = GameObject.FindWithTag("UIHelper");
        m_tableHelper = pageControllerObj.GetComponent<UITableHelper>();
        CDebugRule.Assert(string.Empty, tableHelper != null);
    }

    /// <summary>
    /// OpenDlg sets this just before setting IsShow, so OnPreShow and OnShow can read whatever data
    /// was passed to OpenDlg.
    /// </summary>
    private object userData;
    public object UserData { get { return userData; } set { userData = value; } }

    public virtual void OnShow()
    {
        if (!m_bCounted)
        {
            ms_CountOpenedDialog++;
            m_bCounted = true;
        }
        pageController.ResetFadeOutTime();
    }
    public virtual void OnHide()
    {
        if (m_bCounted)
        {
            ms_CountOpenedDialog--;
            m_bCounted = false;
        }
        // Hiding a dialog that was never counted also reaches this check, so it calls
        // SetFadeOutTime whenever the counter is already zero.
        if(ms_CountOpenedDialog==0)
            pageController.SetFadeOutTime();
    }
    public virtual void OnRefresh() { }
    public virtual void OnRefreshIcon() { OnRefresh(); }
    public virtual void OnPreShow() { }
    public virtual void OnPreHide() { }

    public virtual void RecvServerMessage(ION.Rule.SYSTEM_MESSAGE_TYPE eMessageType)
    {
    }
}
