/*
 * Shows one skill slot. SetSkill creates the skill icon under SkillParent on first use and reuses
 * it afterwards, or destroys it when given null. EmptyObject is active only while no skill is set.
 */
using UnityEngine;

using ION.Share;
using ION.Simulation;

public class House_SkillCheckIcon : MonoBehaviour
{
	public GameObject PrefabIcon;

	public GameObject SkillParent = null;
	public GameObject EmptyObject = null;

	private Unit_IconSkill m_SkillIcon = null;
    private CSimulationIdentity m_idSkill;

	public CClientItem HeroID;

	public CSimulationIdentity SkillID
	{
		get { return m_idSkill; }
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetSkill(CClientSkill rSkill)
	{
		if (SkillParent == null)
		{
			SkillParent = gameObject;
		}

		// Both values are reset first, so a null skill always clears the previous ID.
		uint nSkill = 0;
        m_idSkill = null;

		if (rSkill != null)
		{
			m_idSkill = rSkill.Self;
			nSkill = rSkill.SkillIndex;
		}

        if (m_idSkill == null)
		{
			if (m_SkillIcon != null)
			{
				// The reference is cleared with the object, so the next non-null skill builds a
				// fresh icon.
				Destroy(m_SkillIcon.gameObject);
				m_SkillIcon = null;
			}
		}
		else
		{
			if (m_SkillIcon == null)
			{
				GameObject SkillIconObject = NGUITools.AddChild(SkillParent, PrefabIcon);
				m_SkillIcon = SkillIconObject.GetComponent<Unit_IconSkill>();
			}

			m_SkillIcon.SkillIndex = nSkill;
		}

		RecheckEmpty();
	}

	public void RecheckEmpty()
	{
		if (EmptyObject != null)
		{
            NGUITools.SetActive(EmptyObject, (m_idSkill == null));
		}
	}
}
