/*
 * PvP name plate that redraws the LP gauge and kill count for avatar targets each time its HP
 * gauge is redrawn, on top of the debuff icons it inherits. Targets that are not avatars get an
 * empty LP gauge and a kill count of 0.
 */
using System;
using UnityEngine;

using ION.Rule;
using ION.Simulation;

public class View_NameCard_PvP : View_NameCard_Buff
{
    // 킬수
    public UILabel      textKillCount   = null;
    public UISlider     GaugeLP         = null;

    #region Public

    /// <summary>
    /// LP is redrawn wherever HP is, including the immediate call from Mgr_NameCard.RefreshHp.
    /// </summary>
    public override void RefreshHp()
    {
        base.RefreshHp();
        RefreshLP();
    }

    #endregion

    #region Private
    
    void RefreshLP()
    {
        // Hp는 NPC도 있다.
        if (TargetObject != null)
        {
            GameActor actor = TargetObject.GetComponent<GameActor>();

            if (actor)
            {
                // Lp와 KillCount는 Avatar만 있다.
                CClientAvatar rAvatar = actor.SimulActor as CClientAvatar;
                if (rAvatar != null)
                {
                    if (GaugeLP != null)
                    {
                        // Clamped to 0..1 in the same way as the HP gauge.
                        float fPercent = Math.Min(rAvatar.Lp.GetPercent(), 1.0f);
                        fPercent = Math.Max(fPercent, 0.0f); // 0% 이하이면

                        GaugeLP.sliderValue = fPercent;
                        GaugeLP.ForceUpdate();
                    }

                    if (textKillCount != null)
                    {
                        textKillCount.text = rAvatar.KillNumber.ToString();
                    }
                }

                // NPC같은 경우
                else
                {
                    // Unlike the avatar branch, this one does not check GaugeLP or textKillCount
                    // for null, so both need to be assigned for targets that are not avatars.
                    GaugeLP.sliderValue = 0.0f;
                    GaugeLP.ForceUpdate();

                    textKillCount.text = "0";
                }
            }
        }
    }

    #endregion
}
