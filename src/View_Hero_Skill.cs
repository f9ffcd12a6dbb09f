/*
 * Keeps the skill description part pointed at the parent Dlg_HeroMain's target hero, and clears it
 * when there is none.
 */
using UnityEngine;
using ION.Simulation;

public class View_Hero_Skill : MyUIUnit_MultiViewBase
{
    public House_SkillDescriptionPart m_DescriptionPart;

    Dlg_HeroMain m_parentDlg = null;

    protected override void Start()
    {
        base.Start();

        // The parent dialog is found only in Start. Init and Refresh dereference it, so they need
        // Start to have run.
        m_parentDlg = (FindParentDlg(transform.parent.gameObject)) as Dlg_HeroMain;
    }
    
    public override void Init()
    {
        base.Init();

        m_DescriptionPart.Init();
        
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        CClientAvatar targetHero = m_parentDlg.TargetHero;
        if (targetHero != null)
        {
            m_DescriptionPart.HeroID = targetHero.Self;
        }
        else
        {
            m_DescriptionPart.HeroID = null;
        }
    }
}
