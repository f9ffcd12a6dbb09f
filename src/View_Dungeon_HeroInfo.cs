/*
 * Keeps the dungeon HUD's hero panel current: level, account name, an experience gauge or arena
 * PVP gauges, and rows of buff and debuff icons. Show and Refresh only raise m_bRefresh, and
 * Update retries Refresh_impl every frame until a hero exists. Update also runs InitSet once the
 * hero object appears. InitSet subscribes to the hero's duration-ability event, and OnDisconnect
 * removes that handler and clears bInit so InitSet runs again after reconnecting. Each ability
 * change syncs both icon rows with the hero's dynashot inventory: icons whose dynashot is gone are
 * removed, then missing ones are added.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;

public class View_Dungeon_HeroInfo : MyUIUnitBase
{
    public UILabel textLevel;
    public UILabel textAccountName;

    public UIGrid gridBuffIcon;
    public UIGrid gridDebuffIcon;
    public GameObject prefabBuffIcon;

    public Dungeon_ExpGauge expGauge;
    public PVP_GaugeMgr     pvpMgr      ;

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    /// <summary>
    /// Whether InitSet has run for the current connection.
    /// </summary>
    bool bInit = false;

    /// <summary>
    /// Pending refresh; Update clears it only after Refresh_impl returns true.
    /// </summary>
    bool m_bRefresh = false;

    /// <summary>
    /// Icon scripts now shown, each tied to a dynashot through its DynashotID.
    /// </summary>
    ArrayList m_buffIcons   = new ArrayList();
    ArrayList m_debuffIcons = new ArrayList();

    public override void Show()
    {
        base.Show();

        m_bRefresh = true;
    }

    void InitSet()
    {
        if (NGUI_Main.IsTest == false)
        {
            DurationAbilityController DAC = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
            // OnDisconnect removes this handler by building a new delegate for the same method on
            // this instance, which compares equal to this one.
            DAC.OnChangeAbilityStatus += new DurationAbilityController.ChangeActionAbilityStatus(OnChangeAbilityStatus);

            RefreshBuffIcons();
        }

        expGauge.Init();

        // Chooses between the experience gauge and the PVP gauges for the current area.
        CheckArea();
    }


    public override void OnDisconnect()
    {
        base.OnDisconnect();
        bInit = false;

        if (NGUI_Main.IsTest == false && GameMain.ms_Hero != null)
        {
            DurationAbilityController DAC = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
            DAC.OnChangeAbilityStatus -= new DurationAbilityController.ChangeActionAbilityStatus(OnChangeAbilityStatus);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_bRefresh)
        {
            // While there is no hero this returns false, so the flag stays set and the refresh is
            // tried again next frame.
            if (Refresh_impl() == true)
            {
                m_bRefresh = false;
            }
        }


        if (bInit == false)
        {
            // In test mode, initialisation goes ahead without a hero.
            if (NGUI_Main.IsTest || GameMain.ms_Hero != null)
            {
                bInit = true;
                InitSet();
            }
        }

    }

    public override void  Refresh()
    {
        base.Refresh();

        m_bRefresh = true;
    }

    bool Refresh_impl()
    {


        if (NGUI_Main.IsTest == false)
        {
            CClientAvatar Hero = SimulationComponent.Hero;
            if (Hero == null)
            {
                return false;
            }
            
            // The arena check repeats on every refresh, so the gauge choice follows area changes.
            CheckArea();
        }



        SetData_FaceIcon();
        SetData_AccountName();
        SetData_LevelExp();
        SetData_Hp();

        return true;
    }

    void SetData_FaceIcon()
    {


        if (NGUI_Main.IsTest == false)
        {
        }
    }

    void SetData_AccountName()
    {
        if (NGUI_Main.IsTest == false)
        {
            textAccountName.text = UIHelper.GetNickName();
        }
    }

    void SetData_LevelExp()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientAvatar Hero = SimulationComponent.Hero;

            // Hero cannot be null here, because Refresh_impl returns before this call when there
            // is no hero.
            textLevel.text = Hero.Level.ToString();

            // With no Xp data the gauge keeps its previous value.
            if (Hero.Xp != null){
                expGauge.SetSliderValue(Hero.Xp.GetPercent());
            }
        }
    }

    void SetData_Hp()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientAvatar Hero = SimulationComponent.Hero;

            if (Hero.Hp != null)
            {
            }
        }
    }

    /// <summary>
    /// Any ability change, added or removed, rebuilds both rows; the arguments are not read.
    /// </summary>
    void OnChangeAbilityStatus(DURANTION_ABILITY_TYPE ability, bool bAdd)
    {
        RefreshBuffIcons();
        RefreshDebuffIcons();
    }

    /// <summary>
    /// Icons that are still valid stay in place, so only the differences from the inventory get
    /// destroyed or created.
    /// </summary>
    void RefreshBuffIcons()
    {
        ClearBuffIcons();

        CClientAvatar Hero = SimulationComponent.Hero;

        foreach (CClientDynashot Dynashot in Hero.DynashotInventory.IterateContent())
        {
            uint nAbilityIndex = Dynashot.AbilityIndex;
            if (UIHelper.IsDebuff(nAbilityIndex))
            {
                continue;
            }

            if (IsExistBuffIcon(Dynashot))
            {
                continue;
            }

            // The grid reposition flagged after the loop lays out the new icons.
            GameObject BuffIcon = NGUITools.AddChild_FarAway(gridBuffIcon.gameObject, prefabBuffIcon);
            Unit_IconBuffMgr script = BuffIcon.GetComponent<Unit_IconBuffMgr>();

            script.SetAbility(Dynashot, false);
            m_buffIcons.Add(script);
        }

        gridBuffIcon.repositionNow = true;
    }

    void ClearBuffIcons()
    {
        CClientAvatar Hero = SimulationComponent.Hero;


        // Stale icons are collected first and removed afterwards, because changing an ArrayList
        // while iterating it throws.
        ArrayList ListDestroy = new ArrayList();

        foreach (Unit_IconBuffMgr script in m_buffIcons)
        {
            if (Hero.DynashotInventory.IsExistContent(script.DynashotID))
            {
                continue;
            }

            ListDestroy.Add(script);
        }

        foreach (Unit_IconBuffMgr script in ListDestroy)
        {
            m_buffIcons.Remove(script);
            GameObject.DestroyImmediate(script.gameObject);
        }

    }

    /// <summary>
    /// Linear search by dynashot identity; this prevents a duplicate icon for a dynashot that is
    /// already shown.
    /// </summary>
    bool IsExistBuffIcon(CClientDynashot rDynashot)
    {
        foreach (Unit_IconBuffMgr script in m_buffIcons)
        {
            if (rDynashot.Self.IsSame(script.DynashotID))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors RefreshBuffIcons for debuff dynashots only, using the same prefab under
    /// gridDebuffIcon.
    /// </summary>
    void RefreshDebuffIcons()
    {
        ClearDebuffIcons();

        CClientAvatar Hero = SimulationComponent.Hero;

        foreach (CClientDynashot Dynashot in Hero.DynashotInventory.IterateContent())
        {
            uint nAbilityIndex = Dynashot.AbilityIndex;
            if (UIHelper.IsDebuff(nAbilityIndex) == false)
            {
                continue;
            }

            if (IsExistDebuffIcon(Dynashot))
            {
                continue;
            }

            GameObject BuffIcon = NGUITools.AddChild_FarAway(gridDebuffIcon.gameObject, prefabBuffIcon);
            Unit_IconBuffMgr script = BuffIcon.GetComponent<Unit_IconBuffMgr>();

            script.SetAbility(Dynashot, false);
            m_debuffIcons.Add(script);
        }

        gridDebuffIcon.repositionNow = true;
    }

    void ClearDebuffIcons()
    {
        CClientAvatar Hero = SimulationComponent.Hero;

        ArrayList ListDestroy = new ArrayList();

        foreach (Unit_IconBuffMgr script in m_debuffIcons)
        {
            if (Hero.DynashotInventory.IsExistContent(script.DynashotID))
            {
                continue;
            }

            ListDestroy.Add(script);
        }

        foreach (Unit_IconBuffMgr script in ListDestroy)
        {
            m_debuffIcons.Remove(script);
            GameObject.DestroyImmediate(script.gameObject);
        }
    }

    bool IsExistDebuffIcon(CClientDynashot rDynashot)
    {
        foreach (Unit_IconBuffMgr script in m_debuffIcons)
        {
            if (rDynashot.Self.IsSame(script.DynashotID))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An RST_ARENA area hides the experience gauge and shows and refreshes the PVP gauges; any
    /// other area does the reverse. Area is read without a null check.
    /// </summary>
    void CheckArea()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientArea Area = SimulationComponent.Area;

            if (Area.SortType == AREA_SORT_TYPE.RST_ARENA)
            {
                NGUITools.SetActive(expGauge.gameObject, false);
                NGUITools.SetActive(pvpMgr.gameObject, true);
                pvpMgr.Refresh();
            }
            else
            {
                NGUITools.SetActive(expGauge.gameObject, true);
                NGUITools.SetActive(pvpMgr.gameObject, false);
            }
        }
    }

}
