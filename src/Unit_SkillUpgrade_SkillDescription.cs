/*
 * Writes a skill's name, description, per-level ability text and level into whichever of four
 * labels are assigned, each one optional.
 */
using UnityEngine;

public class Unit_SkillUpgrade_SkillDescription : MonoBehaviour
{
	public UILabel TextSkillName;	
	public UILabel TextSkillDescription;
	public UILabel TextAbilityDescription;
	public UILabel TextLevel;

	public void Set( uint idxSkill, int idxLevel )
	{
		// All assigned labels are blanked first, so an idxSkill of 0 leaves them all empty.
		if( TextSkillName != null )
			TextSkillName.text = string.Empty;

		if( TextSkillDescription != null )
			TextSkillDescription.text = string.Empty;

		if( TextAbilityDescription != null )
			TextAbilityDescription.text = string.Empty;

		if( TextLevel != null )
			TextLevel.text = string.Empty;

		if( idxSkill != 0 )
		{
			// A level of 3 gives "(Lv.3)", and the same suffix is added to the name.
			if( TextLevel != null )
				TextLevel.text = string.Format( "(Lv.{0})", idxLevel );
			
			ION.Share.CSkillText rSkillText = null;
			// The table lookup is skipped when no text label is assigned. If the lookup fails,
			// only the level label is filled.
			if( TextSkillName != null || TextSkillDescription != null || TextAbilityDescription != null )
			{
				if( UITableHelper.instance.SkillTextTable.LookupData( idxSkill, ref rSkillText ) )
				{
					// Table에서 idxSkill 값으로 스킬 이름을 찾는다.
					if( TextSkillName != null )
						TextSkillName.text = rSkillText.Name + string.Format( "(Lv.{0})", idxLevel );
					// skill 이스케이프 스트링.
					if( TextSkillDescription != null )
						TextSkillDescription.text = rSkillText.Description;
					
					ION.Share.CSkillAbilityDescription rDesc = null;
					// Ability text is chosen by level. A level missing from the skill's text
					// leaves that label blank.
					if( TextAbilityDescription != null && rSkillText.LookupData( idxLevel, ref rDesc ) )
					{
						TextAbilityDescription.text = rDesc.Desciption;
					}


				}
			}
		}
	}
}
