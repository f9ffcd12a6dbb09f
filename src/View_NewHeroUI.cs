/*
 * Runs the hero screen: it refreshes the equipment slots, 3D model and description for the hero
 * chosen by HeroFaceView, and shows an item popup when an equipped slot is selected. Start creates
 * that popup and finds the equip sub-view that selections are forwarded to. Show and Refresh push
 * the current hero id to the child views, and left/right clicks switch heroes and then refresh. On
 * Hide it reports a pending avatar talk to the mission inventory, and outside the town it closes
 * or reopens the friend-town menu bar.
 */
using UnityEngine;

public class View_NewHeroUI : View_MultiViewBase
{
    public HeroModelView heroModelView;
    public HeroDescriptionMgr heroDescriptionMgr;
    public HeroEquipItems HeroItems;
    public GameObject prefabEffectCostume;
    public GameObject posEffect;
    public GameObject prefabItemPopupMgr;
    public GameObject posItemPopupMgr;

    private GameObject effectCostume;
    private ItemPopupDescriptionMgr m_ItemPopupMgr;
    private View_NewHeroUI_Equip m_rEquipView;

    /// <summary>
    /// These objects are deactivated when the screen is opened outside the town.
    /// </summary>
    public GameObject[] FriendTownHideObjects = new GameObject[0];


    protected override void Start()
    {
        if (IsStarted)
            return;
        base.Start();

        GameObject go = NGUITools.AddChild(posItemPopupMgr, prefabItemPopupMgr);
        m_ItemPopupMgr = go.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_ItemPopupMgr.isUseEnchantButton = true;
        m_ItemPopupMgr.Close();

        MyUIUnitBase rView = null;
        // If the equip sub-view cannot be found, Start stops here and skips the tab shortcut and
        // friend-town hiding below.
        if (!LookupView(UI_UNIT_ID.View_NewHeroUI_Equip, ref rView))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

        m_rEquipView = rView as View_NewHeroUI_Equip;
        ION.Rule.CDebugRule.Assert("OnSelect_HeroItem()", null != m_rEquipView);

        if (UIHelper.ShortcutData_TabIndex == 0)
            UIHelper.ShortcutData_TabIndex = s_nCurrentTab;

        HideObjectWhenFriendTown();
    }

    public override void Show()
    {
        base.Show();

        Refresh_impl();

        // Makes this object NGUI's generic event handler, so OnSelect below sees selection changes
        // anywhere in the UI.
        UICamera.genericEventHandler = gameObject;

        if (!NGUI_Main.Instance.PageController.IsTown())
        {
            if (null != Dlg_FriendTown.This)
            {
                Dlg_FriendTown.This.CloseMainMenuBar();
            }
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        Refresh_impl();
    }

    private void Refresh_impl()
    {
        HeroItems.Init();
        
        // HeroItems.Init reads HeroFaceView.Hero directly, while heroDescriptionMgr only records
        // the id and redraws on its next Update.
        heroModelView.HeroID = HeroFaceView.HeroID;
        heroDescriptionMgr.HeroID = HeroFaceView.HeroID;
    }

    private void HideObjectWhenFriendTown()
    {
        s_nCurrentTab = 0;
        UIHelper.ShortcutData_TabIndex = 0;

        if (!NGUI_Main.Instance.PageController.IsTown())
        {
            foreach (GameObject rObject in FriendTownHideObjects)
            {
                NGUITools.SetActive(rObject, false);
            }
        }
    }

    void OnClick_Left()
    {
        if (HeroFaceView.OnClick_Left())
            Refresh();
    }

    void OnClick_Right()
    {
        if (HeroFaceView.OnClick_Right())
            Refresh();
    }

    public void CreateCostumEffect()
    {
        ClearCostumEffect();

        // Any previous effect is removed first, so at most one costume effect exists at a time;
        // the animation-end callback destroys it when it finishes.
        effectCostume = NGUITools.AddChild(posEffect, prefabEffectCostume);
        var agent = effectCostume.GetComponent<AnimationAgent>();
        agent.animationEndDelegate = AnimationEnd_CostumeEffect;
    }

    void AnimationEnd_CostumeEffect(string strAnimationName)
    {
        ClearCostumEffect();
    }

    void ClearCostumEffect()
    {
        if (null != effectCostume)
        {
            Object.Destroy(effectCostume);
            effectCostume = null;
        }
    }

    void OnSelect_HeroItem(bool isSelected)
    {
        // The checkbox event fires for both selection and deselection; only selection opens the
        // popup.
        if (!isSelected)
            return;

        UICheckbox current = UICheckbox.current;

        Inventory_NormalEquipUnit item = current.GetComponent<Inventory_NormalEquipUnit>();

        m_rEquipView.OnSelect_ActorItem(item.TargetItem);

        m_ItemPopupMgr.Open(current.transform);
        m_ItemPopupMgr.SetTitle_Equip();
        m_ItemPopupMgr.SetItem(HeroFaceView.Hero, item.TargetItem);
    }

    void OnDoubleCheck_HeroItem()
    {
        // A second click on a slot reopens the popup only if it was closed, for example by
        // OnSelect after a touch elsewhere.
        if (!m_ItemPopupMgr.IsOpened)
        {
            OnSelect_HeroItem(true);
        }
    }

    void OnClick_HeroSelect()
    {
        Close();
        DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect);
    }

    void OnClick_SkillUpgrade()
    {
        UIHelper.OnClick_Shotcut(ION.Rule.SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE, ION.Rule.UNIT_ROLE_TYPE.URT_SKILL, null, false);
    }

    public void OnSelect(bool isSelcted)
    {
        // Closes the item popup when a touch lands on an object outside it, then forwards the
        // focus change to the active view.
        if (UICamera.currentTouch != null && m_ItemPopupMgr.IsOpened && !m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed))
        {
            m_ItemPopupMgr.Close();
        }

        m_currentView.SendMessage("OnUIFocusChange", isSelcted, SendMessageOptions.DontRequireReceiver);
    }

    public override void Hide()
    {
        base.Hide();

        //Avatar이 대화 중이면 시뮬레이션 결과 패킷을 보낸다.
        if (UISavedValue.TalkMissionAvatar != null)
        {
            ION.Simulation.CClientLand rLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
            uint nAvatarKind = UISavedValue.TalkMissionAvatar.KindIndex;

            // Both PerformAvatarTalk calls must succeed. On the first failure Hide returns early
            // and skips the event-handler and menu-bar steps below.
            if (!rLand.MissionInventory.PerformAvatarTalk(nAvatarKind))
            {
                ION.Rule.CDebugRule.Error();
                return;
            }

            if (!rLand.MissionInventory.PerformAvatarTalk(UISavedValue.TalkMissionAvatar.Self, nAvatarKind))
            {
                ION.Rule.CDebugRule.Error();
                return;
            }
        }

        UICamera.genericEventHandler = this.gameObject;

        if (!NGUI_Main.Instance.PageController.IsTown())
        {
            if (null != Dlg_FriendTown.This)
            {
                Dlg_FriendTown.This.OpenMainMenuBar();
            }
        }
    }

    /// <summary>
    /// The last opened tab is stored as index plus one, so tab 0 is stored as 1 and stays distinct
    /// from a value of zero.
    /// </summary>
    static int s_nCurrentTab = 0;
    public override void OpenView(int nIndex, bool isRefresh)
    {
        base.OpenView(nIndex, isRefresh);

        s_nCurrentTab = nIndex + 1;
    }

    private void OnClick_GotoWing()
    {
        UIOpenHelper.Open_WingUI();
    }
}
