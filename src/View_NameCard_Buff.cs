/*
 * Name plate that also shows its target's debuff icons in grid_Debuff. Each time icons are
 * flagged, RefreshIcon_impl first destroys icons whose dynashot is gone from the actor's
 * inventory, then adds one icon for each debuff not yet shown, so existing icons are kept rather
 * than rebuilt. More than seven icons switch the grid from centered to right alignment. Without a
 * target, a GameActor or a simulation actor, all icons are removed.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Simulation;

public class View_NameCard_Buff : View_NameCard
{
    public UIGrid grid_Debuff;

    public GameObject prefabBuffIcon;

    /// <summary>
    /// Holds the Unit_IconBuffMgr of each shown icon; icons are matched to dynashots through
    /// DynashotID.
    /// </summary>
    private ArrayList m_buffIcons = new ArrayList();

    public override void RefreshIcon_impl()
    {
        base.RefreshIcon_impl();

        if (TargetObject != null)
        {
            GameActor actor = TargetObject.GetComponent<GameActor>();

            if (actor)
            {
                CClientActor target = actor.SimulActor;
                if (target != null)
                {
                    ClearIcon(target);

                    foreach (CClientDynashot rDynashot in target.DynashotInventory.IterateContent())
                    {
                        uint uiAbilityIndex = rDynashot.AbilityIndex;
                        // Only debuffs get icons; other abilities are skipped.
                        if (!UIHelper.IsDebuff(uiAbilityIndex))
                        {
                            continue;
                        }

                        if (IsExistIcon(rDynashot))
                        {
                            continue;
                        }

                        GameObject rObject = NGUITools.AddChild(grid_Debuff.gameObject, prefabBuffIcon);

                        // z값 초기화
                        Vector3 vPos = rObject.transform.position;
                        vPos.z = 100000.0f;
                        rObject.transform.position = vPos;

                        Unit_IconBuffMgr rIconBuffMgr = rObject.GetComponent<Unit_IconBuffMgr>();
                        rIconBuffMgr.SetAbility(rDynashot, false);

                        m_buffIcons.Add(rIconBuffMgr);
                    }

                    // Example: 8 icons align right, while 7 or fewer stay centered.
                    if (m_buffIcons.Count > 7)
                    {
                        grid_Debuff.aligneCenter = false;
                        grid_Debuff.aligne = Aligne.Right;
                    }
                    else
                    {
                        grid_Debuff.aligneCenter = true;
                        grid_Debuff.aligne = Aligne.None;
                    }

                    // Asks the grid to lay out its children again, including the icons just added.
                    grid_Debuff.repositionNow = true;
                    return;
                }
            }
        }

        ClearIcon();
    }

    private void ClearIcon()
    {
        foreach (Unit_IconBuffMgr rIconBuffMgr in m_buffIcons)
        {
            // DestroyImmediate takes each icon out of the hierarchy at once, before the grid's
            // next layout.
            GameObject.DestroyImmediate(rIconBuffMgr.gameObject);
        }
        m_buffIcons.Clear();
    }

    private void ClearIcon(CClientActor rActor)
    {
        // Removals are collected first because an ArrayList cannot be changed while it is being
        // enumerated.
        ArrayList clearList = new ArrayList();

        foreach (Unit_IconBuffMgr rIconBuffMgr in m_buffIcons)
        {
            if (!rActor.DynashotInventory.IsExistContent(rIconBuffMgr.DynashotID))
            {
                clearList.Add(rIconBuffMgr);
            }
        }

        foreach (Unit_IconBuffMgr rIconBuffMgr in clearList)
        {
            m_buffIcons.Remove(rIconBuffMgr);
            GameObject.DestroyImmediate(rIconBuffMgr.gameObject);
        }
    }

    private bool IsExistIcon(CClientDynashot rDynashot)
    {
        foreach (Unit_IconBuffMgr rIconBuffMgr in m_buffIcons)
        {
            if (rDynashot.Self.IsSame(rIconBuffMgr.DynashotID))
            {
                return true;
            }
        }
        return false;
    }
}
