/*
 * Builds a grid with one recruit card per key in RecruitUnitTable and handles selecting and
 * clicking those cards. Each Init runs Clear and then Create, so the grid is rebuilt from the
 * table every time. Checking a card shows its introduction text in labelMoverMgr. Clicking a
 * checked card does one of three things: it reports the lock reason, it offers the kind-0 random
 * recruit through a gem price box that calls DoRecruitAvatar, or it opens the confirmation view
 * for any other kind. UserData is a GameObject that is passed on as the recruit facility.
 */
using System;
using System.Collections;
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class View_Recruit_CardStyle : MyUIUnit_MultiViewBase
{
    public UIGrid gridRecruitCard;
    public GameObject prefabRecruiltCard;
    public LabelMoverMgr labelMoverMgr;
    public UIDragObject SampleDragObject;
    public MyUIUnitBase ParentDlg;
    /// <summary>
    /// Holds the Card_Recruit components created by Create, so that Clear can destroy their game
    /// objects.
    /// </summary>
    private ArrayList m_arrayRecruitCard = new ArrayList();
    protected CClientSimulationComponent SimulationComponent
    {
        get
        {
            return CClientSimulationComponent.Instance;
        }
    }
    protected override void Start()
    {
        base.Start();
        // Unity's bool conversion treats an unassigned or destroyed reference as false, so in that
        // case the parent is found by searching.
        if (!this.ParentDlg)
        {
            this.ParentDlg = this.FindParentDlg(base.gameObject);
        }
        CDebugRule.Assert(string.Empty, this.ParentDlg != null);
    }
    public override void Init()
    {
        base.Init();
        this.Create();
    }
    private void Create()
    {
        // Clearing first keeps a repeated Init from adding a duplicate set of cards.
        this.Clear();
        foreach (uint num in UITableHelper.instance.RecruitUnitTable.Keys)
        {
            GameObject gameObject = NGUITools.AddChild(this.gridRecruitCard.gameObject, this.prefabRecruiltCard);
            Card_Recruit component = gameObject.GetComponent<Card_Recruit>();
            component.SetData(num);
            UICheckbox component2 = gameObject.GetComponent<UICheckbox>();
            // Checkbox events go to this object, and rooting the radio group at the grid lets only
            // one card stay checked at a time.
            component2.eventReceiver = base.gameObject;
            component2.radioButtonRoot = this.gridRecruitCard.transform;
            UIDragObject uIDragObject = gameObject.AddComponent<UIDragObject>();
            // Each card gets its own drag component configured like SampleDragObject.
            uIDragObject.Copy(this.SampleDragObject);
            component2.ForceReset();
            this.m_arrayRecruitCard.Add(component);
        }
        // Asks the grid to lay out the new children on its next update.
        this.gridRecruitCard.repositionNow = true;
    }
    private void Clear()
    {
        foreach (Card_Recruit card_Recruit in this.m_arrayRecruitCard)
        {
            // DestroyImmediate removes the old cards at once, before Create adds the new ones in
            // the same call.
            UnityEngine.Object.DestroyImmediate(card_Recruit.gameObject);
        }
        this.m_arrayRecruitCard.Clear();
        this.labelMoverMgr.Clear();
        // After clearing, the label falls back to a fixed string from the string table.
        this.labelMoverMgr.SetText(UIHelper.STR(410090004u), false);
    }
    private void OnSelect_Hero(bool bChecked)
    {
        // Only the check event updates the description; the matching uncheck is ignored.
        if (bChecked)
        {
            UICheckbox current = UICheckbox.current;
            Card_Recruit component = current.GetComponent<Card_Recruit>();
            this.SetRecruitDescription(component.KindIndex);
        }
    }
    private void OnClick_Hero(GameObject obj)
    {
        UICheckbox component = obj.GetComponent<UICheckbox>();
        // Clicks on a card that is not checked do nothing.
        if (component.isChecked)
        {
            Card_Recruit component2 = obj.GetComponent<Card_Recruit>();
            if (component2.IsLock)
            {
                // Lock flags other than these three are only logged.
                switch (component2.LockFlag)
                {
                    case Card_Recruit.LOCK_FLAG.Level:
                        Mgr_SystemMessage.SM(91u);
                        break;
                    case Card_Recruit.LOCK_FLAG.NoEnoughGold:
                        Mgr_SystemMessage.SM(410010012u);
                        break;
                    case Card_Recruit.LOCK_FLAG.NoEnoughGem:
                        Mgr_SystemMessage.SM(410010018u);
                        break;
                }
                CDebugRule.Log(LOG_TYPE.DEBUG, "LockFlag : " + component2.LockFlag.ToString());
            }
            else if (component2.KindIndex == 0u)
            {
                // Kind 0 is offered only when recruiting is allowed and its table row is priced in
                // gems. The price box passes the kind index on to DoRecruitAvatar.
                if (UIHelper.CanRecruit())
                {
                    CRecruitUnit cRecruitUnit = null;
                    if (!UITableHelper.instance.RecruitUnitTable.LookupData(component2.KindIndex, ref cRecruitUnit))
                    {
                        CDebugRule.Error();
                    }
                    else if (cRecruitUnit.MoneyType != MONEY_TYPE.MONEY_GEM)
                    {
                        CDebugRule.Error();
                    }
                    else
                    {
                        MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(200026u), base.gameObject, "DoRecruitAvatar", component2.KindIndex, cRecruitUnit.Gem, true);
                    }
                }
            }
            else
            {
                // Any other unlocked kind opens the confirmation view with this view's UserData as
                // the facility.
                UIOpenHelper.Open_RecruitConfirm((GameObject)this.UserData, component2.KindIndex);
            }
        }
    }
    private void SetRecruitDescription(uint idxKind)
    {
        CRecruitText cRecruitText = null;
        if (!UITableHelper.instance.RecruitTextTable.LookupData(idxKind, ref cRecruitText))
        {
            CDebugRule.Error();
            return;
        }
        // Replaces each literal backslash-n sequence in the table text with a comma, so the
        // introduction reads as one line.
        this.labelMoverMgr.SetText(cRecruitText.Introduction.Replace("\\n", ", "));
    }
    /// <summary>
    /// Called by name from the price box. It re-reads the row and re-checks the gems, then recruits
    /// at the facility held in UserData; unlike the confirmation panel, it does not close anything
    /// itself.
    /// </summary>
    private void DoRecruitAvatar(uint idxKind)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "View_Recruit_CardStyle::DoRecruitAvatar()");
        CRecruitUnit cRecruitUnit = null;
        if (!UITableHelper.instance.RecruitUnitTable.LookupData(idxKind, ref cRecruitUnit))
        {
            CDebugRule.Error();
            return;
        }
        if (NGUI_Main.IsTest)
        {
            UIOpenHelper.Open_RecruitConfirm(null, 10u, new CAvatarAbilityData(), new CItemBundle(17021u, 0, 1));
            return;
        }
        CClientLand land = this.SimulationComponent.Land;
        MONEY_TYPE mONEY_TYPE = cRecruitUnit.MoneyType;
        if (mONEY_TYPE != MONEY_TYPE.MONEY_GEM)
        {
            CDebugRule.Error();
            return;
        }
        if (!land.Money.IsEnoughGem(cRecruitUnit.Gem))
        {
            MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.Recruit);
            return;
        }
        GUIController_TownPage this2 = GUIController_TownPage.This;
        this2.DoRecruit(idxKind, (GameObject)this.UserData);
    }
}
