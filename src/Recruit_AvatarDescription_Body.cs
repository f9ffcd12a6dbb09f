/*
 * Fills the class icon, skill, ability panel, optional wing item and rank stars from the actor
 * text of a kind. SetMoney is called separately and shows the price from the kind's recruit unit
 * row.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;

public class Recruit_AvatarDescription_Body : MonoBehaviour
{
	public Unit_IconClassType classType;
	public Unit_IconSkill_Ex skillDescription;
	public AvatarAbilityDescription avatarDescription;
	public Unit_IconItem_WithName itemDescription;
	public PriceMgr priceMgr;
	public RankStar  rankStarMgr;


	public void SetData( uint idxKind, CItemBundle rWingItem )
	{
		CActorText rActorText = null;
		if( UITableHelper.instance.ActorTextTable.LookupData( idxKind, ref rActorText ) == false )
		{
            CDebugRule.Error();
			return;
		}

		classType.SetData( rActorText.ClassIcon, rActorText.Description );
		skillDescription.SetSkill( rActorText.Skill, false );

		avatarDescription.SetAvatar( idxKind );

		// itemDescription may be unassigned on the no-wing layout. With a wing, the stars follow
		// the wing item's rank. Otherwise they are set to 1 when a star manager is present.
		if( itemDescription != null && rWingItem != null )
		{
			itemDescription.SetItem( rWingItem.ItemIndex );


			CItemText rItemText = null;
			if( UITableHelper.instance.ItemTextTable.LookupData( rWingItem.ItemIndex, ref rItemText ) == false )
			{
				CDebugRule.Error();
				return;
			}


			rankStarMgr.SetRank( rItemText.Rank );
		}
		else
		{
			if( rankStarMgr != null )
			{
				rankStarMgr.SetRank( 1 );
			}
		}
	}

	public void SetMoney( uint idxKind )
	{
		CRecruitUnit rRecruitUnit         = null;
		
		if( UITableHelper.instance.RecruitUnitTable.LookupData( idxKind, ref rRecruitUnit ) == false )
		{
            CDebugRule.Error();
			return;
		}

		// Gem and Gold are cast from uint to int without checking, so a value above int.MaxValue
		// would become negative.
		CMoneyBundle rMoney = new CMoneyBundle( (int)rRecruitUnit.Gem, (int)rRecruitUnit.Gold );


		priceMgr.SetData( rMoney );
	}
}
