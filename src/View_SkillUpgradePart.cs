/*
 * Drives a skill-upgrade page. The hero is chosen through the face list and read from the static
 * HeroFaceView.HeroID, SkillPart tracks the chosen skill and its cost, and the upgrade button
 * checks the requirements before starting skill training through the town page. FaceListMgr must
 * be assigned before Start, which configures it. Show clears m_bCreate, so the next Init
 * initializes SkillPart again.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_SkillUpgradePart : MyUIUnit_MultiViewBase, IHeroFaceView
{
    private bool m_bCreate;
    private HeroFaceView m_FaceListMgr;
    public SkillUpgrade_SkillPart SkillPart;
    public MyUIUnitBase ParentDlg;
    /// <summary>
    /// Write-only; the owner injects the face list here, and Start, Refresh and the hero lookups
    /// depend on it.
    /// </summary>
    public HeroFaceView FaceListMgr
    {
        set
        {
            this.m_FaceListMgr = value;
        }
    }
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
        if (!this.ParentDlg)
        {
            this.ParentDlg = this.FindParentDlg(base.gameObject);
        }
        CDebugRule.Assert(string.Empty, this.ParentDlg != null);
        this.m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Xp);
    }
    public override void Show()
    {
        base.Show();
        // Clearing the flag makes the following Init call SkillPart.Init once more.
        this.m_bCreate = false;
    }
    public override void Init()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "View_SkillUpgradePart::Init()");
        base.Init();
        if (!this.m_bCreate)
        {
            this.m_bCreate = true;
            this.SkillPart.Init();
        }
    }
    public override void Refresh()
    {
        base.Refresh();
        CDebugRule.Log(LOG_TYPE.DEBUG, Time.fixedTime.ToString() + "  ============> View_SkillUpgradePart::Refresh()");
        this.m_FaceListMgr.Refresh();
        // After the face list refreshes, SkillPart is pointed at whichever hero is now selected.
        this.SkillPart.HeroID = HeroFaceView.HeroID;
    }
    private void OnSelect_Hero(CSimulationIdentity idHero)
    {
        this.SkillPart.HeroID = HeroFaceView.HeroID;
    }
    /// <summary>
    /// Checks run in order: the hero must exist, UIHelper.IsCantWork_Avatar must return true, and
    /// SkillPart must report enough money and then enough energy. Only after all of them pass does
    /// it play the click sound, start training and close the page.
    /// </summary>
    private void OnClick_SkillUpgrade()
    {
        if (NGUI_Main.IsTest)
        {
            return;
        }
        CClientLand land = this.SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);
        CClientAvatar cClientAvatar = null;
        if (!land.AvatarInventory.LookupContent<CClientAvatar>(HeroFaceView.HeroID, out cClientAvatar))
        {
            return;
        }
        if (!UIHelper.IsCantWork_Avatar(cClientAvatar, true, true))
        {
            return;
        }
        if (!this.SkillPart.IsEnoughMoney)
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.SkillTraining);
            return;
        }
        if (!this.SkillPart.IsEnoughEnergy)
        {
            MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.SkillTraining);
            return;
        }
        ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Click");
        this.OnClick_SkillUpgrade_impl();
        base.Close();
    }
    private void OnClick_SkillUpgrade_impl()
    {
        CClientLand land = this.SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);
        CClientAvatar cClientAvatar = null;
        if (!land.AvatarInventory.LookupContent<CClientAvatar>(HeroFaceView.HeroID, out cClientAvatar))
        {
            CDebugRule.Error();
            return;
        }
        CClientSkill cClientSkill = null;
        if (!cClientAvatar.SkillInventory.LookupContent<CClientSkill>(this.SkillPart.SkillID, out cClientSkill))
        {
            CDebugRule.Error();
            return;
        }
        // The training work is looked up from the skill's index and its current level. A result of
        // 0 means no work entry exists, and the method returns without an error.
        uint workIndexBySkill = UITableHelper.instance.GetWorkIndexBySkill(cClientSkill.SkillIndex, cClientSkill.Level);
        if (workIndexBySkill == 0u)
        {
            return;
        }
        // ParentDlg.UserData must be a GameObject, which is passed to the training call together
        // with the work index and the hero.
        GameObject gameObject = (GameObject)this.ParentDlg.UserData;
        GUIController_TownPage this2 = GUIController_TownPage.This;
        this2.DoSkillTraining(gameObject, workIndexBySkill, HeroFaceView.HeroID);
    }
}
