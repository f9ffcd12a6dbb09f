/*
 * Shows the selected hero's name, work-state text and one of four gauge panels, chosen by the
 * hero's condition and whether it is working. Setting HeroID only marks a refresh. Start and
 * Update then run Refresh once. Refresh looks the hero up in the land's avatar inventory,
 * activates a single panel through GetCurrentGaugeType and fills that panel's gauge and text. When
 * the hero is not found, nothing on screen changes and the flag is still cleared.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class HeroDescriptionView : MonoBehaviour
{
    public enum GAUGE_TYPE
    {
        None,
        Hp,
        Xp
    }

    public bool UseWorkStateColor = false;
    public UILabel Text_WorkState;
    public AvatarGaugeDescription gaugeDescription_None;
    public AvatarGaugeDescription gaugeDescription_Hp;
    public AvatarGaugeDescription gaugeDescription_Xp;
    public AvatarGaugeDescription gaugeDescription_Working;

    /// <summary>
    /// Dirty flag set by the HeroID setter and cleared at the end of Refresh, so the lookup runs
    /// once per assignment rather than every frame.
    /// </summary>
    private bool m_bRefresh = false;
    private CSimulationIdentity m_idHero;
    /// <summary>
    /// Chooses the panel for a hero in health condition that is not working. Only Hp switches the
    /// values to HP; None and Xp both show XP values.
    /// </summary>
    public GAUGE_TYPE GaugeType { get; set; }

    public CSimulationIdentity HeroID
    {
        set
        {
            // A null assignment is ignored entirely and does not request a refresh.
            if (value == null)
            {
                return;
            }

            if (m_idHero == null || !m_idHero.IsSame(value))
            {
                m_idHero = value;
            }

            // A refresh is requested even when the same hero is assigned again, so re-selecting a
            // hero updates its time text and gauge.
            m_bRefresh = true;
        }

        get
        {
            return m_idHero;
        }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    void Start()
    {
        // Covers an ID that was assigned before the component started.
        if (m_bRefresh)
        {
            Refresh();
        }
    }

    void Update()
    {
        // Because of this polling, Refresh runs on the frame after the assignment rather than
        // inside the setter.
        if (m_bRefresh)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        CClientLand land = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);

        CClientAvatar avatarInfo;
        if (land.AvatarInventory.LookupContent<CClientAvatar>(m_idHero, out avatarInfo))
        {
            // 직업 이름, 행동 묘사, 현재 값, 현재 HP, 현재 XP, 최종 값
            string workState = string.Empty;
            UIHelper.LookupAvatarStatusString(avatarInfo, ref workState, UseWorkStateColor);

            string class_Name = UIHelper.GetAvatarName(avatarInfo, avatarInfo.Level);

            string strDescription = string.Empty;
            AvatarGaugeDescription oCurrentGaugePanel = null;

            // Only the health, suspension and metamorphosis conditions are handled. Any other
            // condition logs an error and returns before m_bRefresh is cleared, so Update attempts
            // Refresh again on the next frame.
            switch (avatarInfo.ConditionType)
            {
                case CONDITION_TYPE.CONDITION_HEALTH:
                    {
                        CClientWork oCurrentWork;
                        // With a work entry, the hero gets the working panel with progress and
                        // remaining time. Without one, it gets the panel chosen by GaugeType.
                        if (land.WorkInventory.LookupWork(avatarInfo.Self, out oCurrentWork))
                        {
                            // 일을 하고 있다.
                            oCurrentGaugePanel = GetCurrentGaugeType(true);

                            // 진행도..
                            float fTimeRate = System.Math.Min(1.0f, ((float)(oCurrentWork.ProgressPercent)) / 100.0f);
                            // The rate is the work's progress percent over 100, capped at 1: a
                            // progress of 40 gives 0.4, and 130 gives 1.0.
                            oCurrentGaugePanel.SetGauge(fTimeRate);

                            // 시간
                            System.TimeSpan leftTime = oCurrentWork.TargetTime - System.DateTime.Now;
                            // A target time already in the past becomes zero instead of a negative
                            // span.
                            System.TimeSpan masterZero = new System.TimeSpan(0);

                            if (leftTime < masterZero)
                            {
                                leftTime = masterZero;
                            }

                            // At zero the description is string 151. Otherwise it is string 150
                            // formatted with the remaining-time text.
                            if (leftTime == masterZero)
                            {
                                strDescription = UIHelper.STR(151);
                            }
                            else
                            {
                                string strTime = UIHelper.GetTimeString(leftTime, false);

                                strDescription = UIHelper.STR(150, strTime);
                            }
                        }
                        else
                        {
                            // XP, Hp를 기준으로... 머 있다....
                            oCurrentGaugePanel = GetCurrentGaugeType(false);

                            if (GaugeType == GAUGE_TYPE.Hp)
                            {
                                oCurrentGaugePanel.SetGauge(true, avatarInfo.Hp.Current, avatarInfo.Hp.Maximum);
                            }
                            else
                            {
                                oCurrentGaugePanel.SetGauge(false, avatarInfo.Xp.Current, avatarInfo.Xp.Maximum);
                            }
                        }
                    }

                    break;
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    {
                        // Suspension and metamorphosis always use the working panel, driven by the
                        // condition's percent and end time instead of a work entry.
                        oCurrentGaugePanel = GetCurrentGaugeType(true);

                        // 진행도..
                        float fTimeRate = System.Math.Min(1.0f, ((float)(avatarInfo.ConditionPercent)) / 100.0f);
                        oCurrentGaugePanel.SetGauge(fTimeRate);

                        // Same clamp-and-choose as the work branch: a past ConditionTime becomes
                        // zero and selects string 151.
                        System.TimeSpan gap = avatarInfo.ConditionTime - System.DateTime.Now;
                        System.TimeSpan mZero = new System.TimeSpan(0);

                        if (gap < mZero)
                        {
                            gap = mZero;
                        }

                        if (gap == mZero)
                        {
                            strDescription = UIHelper.STR(151);
                        }
                        else
                        {
                            string strTime = UIHelper.GetTimeString(gap, false);

                            strDescription = UIHelper.STR(150, strTime);
                        }
                    }

                    break;
                default:
                    CDebugRule.Error();
                    return;
            }

            Text_WorkState.text = workState;

            // The name and description go only to the panel that was activated; the three hidden
            // panels keep their old text.
            oCurrentGaugePanel.SetData(class_Name, strDescription);
        }

        // Cleared even when the hero is missing from the inventory, so a missing hero is not
        // looked up again every frame.
        m_bRefresh = false;
    }

    private void OnClick_Accelerate()
    {
        NGUI_PageController_Town.This.Open_HeroAccelelator(m_idHero);
    }
    /// <summary>
    /// Deactivates all four panels, then activates and returns one. It returns the working panel
    /// when bAvatarWorking is true, otherwise the panel that matches GaugeType.
    /// </summary>
    private AvatarGaugeDescription GetCurrentGaugeType(bool bAvatarWorking)
    {
        AvatarGaugeDescription oCurrentPanel = null;

        NGUITools.SetActive(gaugeDescription_None.gameObject, false);
        NGUITools.SetActive(gaugeDescription_Hp.gameObject, false);
        NGUITools.SetActive(gaugeDescription_Xp.gameObject, false);
        NGUITools.SetActive(gaugeDescription_Working.gameObject, false);

        if (bAvatarWorking)
        {
            oCurrentPanel = gaugeDescription_Working;
        }
        else
        {
            switch (GaugeType)
            {
                case GAUGE_TYPE.None:
                    oCurrentPanel = gaugeDescription_None;
                    break;
                case GAUGE_TYPE.Hp:
                    oCurrentPanel = gaugeDescription_Hp;
                    break;
                case GAUGE_TYPE.Xp:
                    oCurrentPanel = gaugeDescription_Xp;
                    break;
            }
        }

        NGUITools.SetActive(oCurrentPanel.gameObject, true);

        return oCurrentPanel;
    }
}
