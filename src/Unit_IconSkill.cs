/*
 * Skill icon looked up from SkillDataTable, with the same full/half scale toggle as the face icon
 * and a settable SKILL_ID.
 */
using UnityEngine;
using ION.Share;
using ION.Simulation;
using System;

public class Unit_IconSkill : Unit_IconBase
{
    private UInt32 m_skillIndex = 0;
    public UInt32 SkillIndex {
        get { return m_skillIndex; }
        set {
            SetSkill(value, true);
        }
    }
	private bool m_bBig = true;
	public bool IsBigSize
	{
		get { return m_bBig; }
		set
		{
			if(m_bBig != value)
			{
				if(value == true)
				{
					gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
				else
				{
					gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				}
				m_bBig = value;
			}
		}
	}
    public CSimulationIdentity SKILL_ID { get; set; }

    public virtual void SetSkill(UInt32 idxSkill, bool bMakePixelPerfect)
    {
        // A repeated skill index is ignored. A skill missing from the table still records its
        // index and leaves the previous icon.
        if(m_skillIndex != idxSkill)
        {
            CSkillData data = null;
            if(UITableHelper.instance.SkillDataTable.LookupData(idxSkill, ref data))
            {
                SetIconIndex(data.IconIndex, bMakePixelPerfect);
                // Setting IconIndex to the index just applied normally does nothing, because the
                // base cache already holds that index.
                IconIndex = data.IconIndex;
            }
            m_skillIndex = idxSkill;
        }
    }
}
