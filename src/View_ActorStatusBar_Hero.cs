/*
 * Fills the hero status panel from the avatar in the View_ActorStatusBar.Config passed as
 * UserData: name, country atlas, level, HP/LP/XP gauges, ability text and a 3D model of the hero.
 * Init rebuilds the name and model only when the avatar differs from the one shown. It then
 * refreshes the gauges and rewrites the descriptions. The model is created at once, but it is
 * placed, re-layered and set to idle in Update only after all its parts finish loading. While
 * shown with no avatar set, Refresh and Update close the panel.
 */
using ION.Rule;
using ION.Simulation;
using UnityEngine;

public class View_ActorStatusBar_Hero : MyUIUnit_MultiViewBase
{
    public GameObject[] Info_Noraml = new GameObject[0];
    public GameObject[] Info_PvP = new GameObject[0];

#region Variables(s)
    public UILabel Text_ActorLevel;
    public UILabel Text_UserName;

    public UILabel Text_Description1;
    public UILabel Text_Description2;
    public UILabel Text_Description3;

    public UILabel Text_PvP_Description1;
    public UILabel Text_PvP_Description2;

    public GaugeBar_NormalType HpGauge;
    public GaugeBar_NormalType LpGauge;
    public GaugeBar_NormalType ExpGauge;

    public GameObject posHero;

    /// <summary>
    /// 국가 표시
    /// </summary>
    public UISprite spriteContry;

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    private bool bHeroObjectLoad = false;
    private GameObject heroObject = null;
    private CClientAvatar m_rAvatar;
#endregion

#region Method(s)
    public override void Init()
    {
        if (NGUI_Main.IsTest == false)
        {
            View_ActorStatusBar.Config param = (View_ActorStatusBar.Config)UserData;
            CClientAvatar rAvatar = param.rAvatar;
            CDebugRule.Assert(string.Empty, rAvatar != null);

            // Avatars are compared through Self.IsSame, so a new Config for the same avatar keeps
            // the current name and model.
            if (m_rAvatar == null || !m_rAvatar.Self.IsSame(rAvatar.Self))
            {
                Clear();

                m_rAvatar = rAvatar;
                CDebugRule.Assert(string.Empty, m_rAvatar != null);
                Text_UserName.text = UIHelper.NickName(m_rAvatar);

                // 국가 표시
                spriteContry.atlas =
                    CFaceAtlasMgr.instance.GetNationImage(ION.CClientOption.Instance.Country);

                CreateHero(m_rAvatar);
            }

            // Gauges, level and descriptions are redone on every Init, even when the avatar is
            // unchanged.
            Refresh();

            SetDescription(param.rAbilityProxy, param.rSpeedProxy);
        }
        else
        {
            // In test mode UserData is not read; the panel is only cleared.
            Clear();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        // Skipped while m_bShowMove is false, so the gauges and level keep their last values.
        if (m_bShowMove == false)
            return;

        if (m_rAvatar == null)
        {
            // 상태창이 열려있는 동안 파티나갈 경우 멤버리시 상테창을 닫는다.
            Close();
            return;
        }

        // Each gauge receives the avatar's current value directly.
        HpGauge.Set(m_rAvatar.Hp);
        ExpGauge.Set(m_rAvatar.Xp);
        LpGauge.Set(m_rAvatar.Lp);

        SetLevel(m_rAvatar);
    }

    /// <summary>
    /// Clears only the level, name and three normal description labels. The PvP labels and gauges
    /// keep their text until SetDescription or Refresh overwrites them.
    /// </summary>
    private void Clear()
    {
        // TEXT Clear
        UIHelper.ClearLabel(Text_ActorLevel);
        UIHelper.ClearLabel(Text_UserName);

        UIHelper.ClearLabel(Text_Description1);
        UIHelper.ClearLabel(Text_Description2);
        UIHelper.ClearLabel(Text_Description3);

        // Hero Object Clear
        if (heroObject != null)
        {
            Destroy(heroObject);
        }
    }

    private void CreateHero(CClientAvatar rAvatar)
    {
        CDebugRule.Assert(string.Empty, heroObject == null);

        heroObject = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
        CDebugRule.Assert(string.Empty, heroObject != null);

        // Parented under posHero now, but its layer and local transform are reset only once
        // loading ends in Update.
        heroObject.transform.parent = posHero.transform;

        // Tells Update to poll the model's GameActor until AllPartsLoadEnd.
        bHeroObjectLoad = true;
    }

    protected override void Update()
    {
        base.Update();

        if (m_bShowMove == false)
            return;

        if (m_rAvatar == null)
        {
            // 상태창이 열려있는 동안 파티나갈 경우 멤버리시 상테창을 닫는다.
            Close();
            return;
        }

        #region Loading End Check
        // Polled every frame while shown. The flag is cleared on the first frame that sees all
        // parts loaded, so the reset and idle animation run once per created model.
        if (bHeroObjectLoad == true)
        {
            GameActor rGameActor = heroObject.GetComponent<GameActor>();
            if (rGameActor.AllPartsLoadEnd == true)
            {
                // Moves the model and its children onto posHero's layer.
                NGUITools.SetLayer(heroObject, posHero.layer);

                heroObject.transform.localPosition = Vector3.zero;
                heroObject.transform.localScale = Vector3.one;
                heroObject.transform.localRotation = Quaternion.identity;

                AnimationAgent agent = heroObject.GetComponentInChildren<AnimationAgent>();
                agent.Animation_Play(AniType.IDLE);

                bHeroObjectLoad = false;
            }
        }
        #endregion
    }

    private void SetLevel(CClientAvatar rAvatar)
    {
        // Level 12 shows as "Lv. 12".
        Text_ActorLevel.text = string.Format("Lv. {0}", rAvatar.Level);
    }

    /// <summary>
    /// Each line is a table string formatted by UIHelper.STR from a text id and one stat value.
    /// Lines are joined by the two-character sequence backslash-n, not a newline character. Normal
    /// stats fill three labels and PvP stats fill two. Both proxies must be non-null, and the speed
    /// proxy supplies only the last two normal lines.
    /// </summary>
    private void SetDescription(CAbilityProxy rAbilityProxy, CSpeedProxy rSpeedProxy)
    {
        Text_Description1.text = string.Empty;
        Text_Description1.text += UIHelper.STR(400010001u, rAbilityProxy.TAP);
        Text_Description1.text += "\\n";
        Text_Description1.text += UIHelper.STR(400010002u, rAbilityProxy.TMP);

        Text_Description2.text = string.Empty;
        Text_Description2.text += UIHelper.STR(400010003u, rAbilityProxy.TDP);
        Text_Description2.text += "\\n";
        Text_Description2.text += UIHelper.STR(400010011u, rAbilityProxy.TAR);
        Text_Description2.text += "\\n";
        Text_Description2.text += UIHelper.STR(400010012u, rAbilityProxy.TER);
        Text_Description2.text += "\\n";
        Text_Description2.text += UIHelper.STR(400010013u, rAbilityProxy.TCR);

        Text_Description3.text = string.Empty;
        Text_Description3.text += UIHelper.STR(400010014u, rAbilityProxy.TB);
        Text_Description3.text += "\\n";
        Text_Description3.text += UIHelper.STR(400010015u, rAbilityProxy.TSD);
        Text_Description3.text += "\\n";
        Text_Description3.text += UIHelper.STR(400010016u, rSpeedProxy.TDS);
        Text_Description3.text += "\\n";
        Text_Description3.text += UIHelper.STR(400010017u, rSpeedProxy.TAS);

        Text_PvP_Description1.text = string.Empty;
        Text_PvP_Description1.text += UIHelper.STR(400010031u, rAbilityProxy.TPR);
        Text_PvP_Description1.text += "\\n";
        Text_PvP_Description1.text += UIHelper.STR(400010032u, rAbilityProxy.TPF);

        Text_PvP_Description2.text = string.Empty;
        Text_PvP_Description2.text += UIHelper.STR(400010033u, rAbilityProxy.TCN);
        Text_PvP_Description2.text += "\\n";
        Text_PvP_Description2.text += UIHelper.STR(400010034u, rAbilityProxy.TCD);
    }
#endregion
}
