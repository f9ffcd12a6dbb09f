/*
 * Fills a grid of skill icons from one hero avatar's skill inventory and resets a three-label
 * description panel. Awake, or Init, which calls it early, collects the icon components from the
 * grid once. Assigning a non-null HeroID then runs Refresh, which clears every icon and the panel
 * and then fills the icons in inventory order. The filling and the panel text both come from
 * lookups in the client simulation component's land, so that component and its land must exist
 * before a hero is assigned.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class House_SkillDescriptionPart : MonoBehaviour
{
    /// <summary>
    /// Takes the skill name as {0} and the level as {1}; name "Fire" at level 3 gives "Fire"
    /// followed by "(Lv.3)" wrapped in the label markup tags.
    /// </summary>
    private const string m_strSkillNameBase = "{0}[CECAC4](Lv.{1})[-]";

    public UIGrid skillGrid;

    /// <summary>
    /// Stays null until Awake runs; Refresh and ClearSkills iterate it, so Awake must have happened
    /// before either is called.
    /// </summary>
    House_SkillCheckIcon[] m_skillButtons = null;

    // skill description part.
    public UILabel Text_SkillName;
    public UILabel Text_SkillDescription;
    public UILabel Text_SkillAblility;
    // ~skill description part.

    CSimulationIdentity m_idHero;
    public CSimulationIdentity HeroID
    {
        get { return m_idHero; }
        // Assigning null only stores the value; the icons and the panel keep whatever they last
        // showed.
        set
        {
            m_idHero = value;
            if (value != null)
            {
                Refresh();
            }
        }
    }

    public CSimulationIdentity SelecteSkillID
    {
        get;
        set;
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    bool m_bAwaked;

    void Awake()
    {
        // Init can call Awake before Unity does, and this flag keeps the grid lookup from running
        // twice.
        if (m_bAwaked)
        {
            return;
        }
        m_bAwaked = true;

        m_skillButtons = skillGrid.GetComponentsInChildren<House_SkillCheckIcon>();
    }

    void Update()
    {
    }

    bool m_bInit;

    public void Init()
    {
        if (!m_bAwaked)
        {
            Awake();
        }

        m_bInit = true;
        ClearSkills();
    }

    void Refresh()
    {
        ClearSkills();

        if (m_idHero == null)
        {
            return;
        }

        CClientLand          land   = SimulationComponent.Land;
        CClientAvatar        avatar = null;
        int                  max   = m_skillButtons.Length;
        int                  index = 0;

        if (land.AvatarInventory.LookupContent(m_idHero, out avatar))
        {
            // Magic-offense avatars have their first inventory skill skipped: with skills A, B, C
            // and two buttons, A is dropped, B goes to slot 0 and C to slot 1.
            bool bMagic = ( avatar.OffenseType == OFFENSE_TYPE.OFFENSE_MAGIC );
            bool bFirst = true;

            foreach (CClientSkill iterSkill in avatar.SkillInventory.IterateContent())
            {
                if (bMagic && bFirst)
                {
                     bFirst = false;
                     continue;
                }

                // Skills beyond the number of buttons are not shown; the loop stops at the first
                // skill that has no slot.
                if (index < max)
                {
                    House_SkillCheckIcon iter = m_skillButtons[index];
                    iter.SetSkill(iterSkill);
                }
                else
                {
                    break;
                }

                index++;
            }
        }
    }

    void ClearSkills()
    {
        foreach (House_SkillCheckIcon iterSkillButton in m_skillButtons)
        {
            iterSkillButton.SetSkill(null);
        }

        // Passing null puts the panel in its prompt state and clears SelecteSkillID.
        SetSkillDescription(null);
    }

    void RefreshIcon()
    {
        foreach (House_SkillCheckIcon iterSkillButton in m_skillButtons)
        {
            iterSkillButton.RecheckEmpty();
        }
    }

    void SetSkillDescription(CSimulationIdentity idSkill)
    {
        SelecteSkillID = idSkill;

        // The filled path needs the hero, then the skill within that hero, then a text table
        // entry; if any of these lookups fails, the labels keep their previous text.
        if (idSkill != null)
        {
            CClientLand          land   = SimulationComponent.Land;
            CClientAvatar        avatar = null;
            if (land.AvatarInventory.LookupContent(m_idHero, out avatar))
            {
                CClientSkill clientSkill = null;
                if (avatar.SkillInventory.LookupContent(idSkill, out clientSkill))
                {

                    CSkillText skillText = null;
                    if (UITableHelper.instance.SkillTextTable.LookupData(clientSkill.SkillIndex, ref skillText))
                    {
                        if (Text_SkillName != null)
                        {
                            Text_SkillName.text = string.Format(m_strSkillNameBase, skillText.Name, clientSkill.Level);
                        }

                        if (Text_SkillDescription != null)
                        {
                            Text_SkillDescription.text = skillText.Description;
                        }

                        if (Text_SkillAblility != null)
                        {
                            CSkillAbilityDescription one = null;
                            // Ability text is looked up by the skill's current level; a level with
                            // no entry leaves the ability label unchanged.
                            if (skillText.LookupData(clientSkill.Level, ref one))
                            {
                                Text_SkillAblility.text = one.Desciption;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (Text_SkillName != null)
            {
                Text_SkillName.text = string.Empty;
            }
            if (Text_SkillDescription != null)
            {
                Text_SkillDescription.text = UIHelper.STR((uint)VarMessage.NEW_MSG_CLICK_SKILL);
            }
            if (Text_SkillAblility != null)
            {
                Text_SkillAblility.text = string.Empty;
            }
        }
    }
}
