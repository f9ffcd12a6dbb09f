/*
 * Skill icon that also fills name and description labels from SkillTextTable.
 */
using UnityEngine;
using ION.Share;
using ION.Simulation;

public class Unit_IconSkill_Ex : Unit_IconSkill
{
    public UILabel textSkillName;
    public UILabel textSkillDescription;

    public override void SetSkill(uint idxSkill, bool bMakePixelPerfect)
    {
        // Unlike the base, the text is looked up on every call, even for a repeated skill. A
        // missing row logs an error and leaves the labels unchanged.
        base.SetSkill(idxSkill, bMakePixelPerfect);

        CSkillText lupTable = null;
        if(!UITableHelper.instance.SkillTextTable.LookupData(idxSkill, ref lupTable))
        {
            ION.Rule.CDebugRule.Error("SkillTextTable error!!!, idxSkill : " + idxSkill);
            return;
        }
        textSkillName.text = lupTable.Name;
        textSkillDescription.text = lupTable.Description;
    }
}
