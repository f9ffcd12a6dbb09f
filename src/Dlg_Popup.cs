/*
 * Generic popup dialog whose UserData must be a Config naming a Popup_Type; the matching prefab
 * from Views becomes the view that Dlg_PrefabBase instantiates. Show plays the popup animation for
 * some types, sets the dark background colour, may open a review popup on land level-ups, and then
 * speeds up system messages. Messages given to SM while the popup is up are held and passed to
 * Mgr_SystemMessage's queue when it hides. Close can return to the main dialog. IsOpenPopup checks
 * both the shown popup and queued event box entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dlg_Popup : Dlg_PrefabBase
{
    [System.Serializable]
    public class ViewGroup
    {
        public Popup_Type PopupType;
        public GameObject prefabView;
    }

    public enum Popup_Type
    {
        AvatarUpgradResult = 1,
        Recruit = 2,
        MissionPopup = 3,
        MissionComplete = 4,
        LandLevelup = 5,
        DungeonReward = 6,
        DungeonMap = 7,
        DailyBonus = 8,
        FriendInviteMission = 9,
        ProductEvent = 10,
        DungeonInviteMessage = 11,
        Localize = 12,
        GuestToHub = 13,
    }

    public class Config
    {
        public Popup_Type PopupType;
        public bool bClearWhenClose;
        public object UserData;
    }

    // 팝업 애니메이션용 스트링
    const string animationName = "popup_state";

    public AnimationAgent popupAnimation;
    public UISprite DarkBG;

    Color colorWhite = new Color(1.0f, 1.0f, 1.0f, 0.5f - 0.00588235f);

    public ViewGroup[] Views = new ViewGroup[0];

    public override void SetShow()
    {
        base.SetShow();

        // The animation object starts inactive; Show turns it back on only for the types that
        // animate.
        NGUITools.SetActive(popupAnimation.gameObject, false);
    }

    public override void Show()
    {
        Config config = (Config)UserData;

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "Dlg_Popup::Show() PopupType : " + config.PopupType);
        PrefabView = null;
        if (false == LookupView(config.PopupType, ref PrefabView))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

        switch (config.PopupType)
        {
            // Only LandLevelup and DungeonReward play the popup animation.
            case Popup_Type.LandLevelup:
            case Popup_Type.DungeonReward:
                {
                    NGUITools.SetActive(popupAnimation.gameObject, true);
                    popupAnimation.UIAnimation_Play(animationName);
                }
                break;
            default:
                {
                    NGUITools.SetActive(popupAnimation.gameObject, false);
                }
                break;
        }

        switch(config.PopupType)
        {
            case Popup_Type.Recruit:
            case Popup_Type.MissionPopup:
            case Popup_Type.DungeonMap:
                {
                    DarkBG.color = colorWhite;
                }
                break;
            default:
                {
                    DarkBG.color = colorWhite;
                }
                break;
        }

        // 랜드 레벨업이고 레벨이 정해진 스텝(5렙 단위)을 넘어 섰으면 리뷰 팝업을 띄운다.
        if (config.PopupType == Popup_Type.LandLevelup)
        {
            // For LandLevelup, the inner UserData must be a boxed int, and unboxing anything else
            // throws. Only 5, 10, 15 and 20 open the review popup, so level 25 opens none.
            int nNewLandLevel = (int)(config.UserData);
            switch (nNewLandLevel)
            {
                case 5:
                case 10:
                case 15:
                case 20:
                    NGUI_Main.Instance.OpenReviewPopup(C2SFlurryScript.ParamValue.Land_LevelUp);
                    break;
            }
        }

        // base.Show instantiates the view only after the prefab, animation and background colour
        // are set.
        base.Show();
        Mgr_SystemMessage.Accelerate();
    }

    public override void Hide()
    {
        base.Hide();

        // Buffered messages are queued after base.Hide, and the buffer is then emptied so each
        // message is delivered once.
        foreach(string strSM in m_arraySystemMessage)
        {
            Mgr_SystemMessage.AddQueue(strSM);
        }
        m_arraySystemMessage.Clear();
    }

    private bool LookupView(Popup_Type type, ref GameObject rPrefab)
    {
        ViewGroup findView = System.Array.Find(Views, delegate(ViewGroup view) { return view.PopupType == type; });
        if(findView != null)
        {
            rPrefab = findView.prefabView;
            return true;
        }

        return false;
    }

    public override void Close()
    {
        base.Close();

        Config curConfig = (Config)UserData;
        // Runs after base.Close. A null config or a false bClearWhenClose leaves the main dialog
        // alone.
        if(curConfig != null && curConfig.bClearWhenClose)
        {
            DlgMgr.instance.OpenMainDlg();
        }
    }


    /// <summary>
    /// Holds messages from SM until Hide passes them on.
    /// </summary>
    private System.Collections.ArrayList m_arraySystemMessage = new System.Collections.ArrayList();
    public void SM(string message)
    {
        m_arraySystemMessage.Add(message);
    }

    public static bool IsNeedClearAll(Config configData)
    {
        return false;
    }

    public static bool IsOpenPopup(Popup_Type eType)
    {
        if (NGUI_Main.IsLive)
        {
            // 현재 팝업이 이미 오픈되어 있는가
            MyUIUnitBase myUnit = null;
            // The shown popup is checked first, by the type in its Config.
            if (DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Popup, ref myUnit))
            {
                Dlg_Popup popup = myUnit as Dlg_Popup;
                Config peeked = (Config)popup.UserData;
                if (peeked.PopupType == eType)
                    return true;
            }

            //// 현재 큐에 같은 팝업이 들어가 있는가
            List<Mgr_EventBox.Config> mgrConfigList = new List<Mgr_EventBox.Config>();
            // Then every queued Dlg_Popup entry in the event box is checked; its UserData must
            // also be a Config. When NGUI_Main is not live, the method returns false without
            // checking anything.
            if (Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_Popup , ref mgrConfigList))
            {
                foreach (Mgr_EventBox.Config mgrConfig in mgrConfigList)
                {
                    Config config = (Config)mgrConfig.UserData;

                    if (config.PopupType == eType)
                        return true;
                }
            }
        }

        return false;
    }
}
