/*
 * Fills an avatar's name and description and chooses one of two body layouts by whether a wing
 * item is passed. With a wing, the body price comes from recruit row 0 and the name is looked up
 * with the wing's item index. Without one, the kind's own recruit row gives the price. The recruit
 * description comes last from the actor text table, so a failed lookup there still leaves the body
 * filled.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Recruit_AvatarDescription : MonoBehaviour
{
	public UILabel textAvatarName;
	public UILabel textAvatarDescription;

	public Recruit_AvatarDescription_Body boyd_WithWing;
	public Recruit_AvatarDescription_Body boyd_NoWing;


	public void SetData( uint idxKind, CItemBundle rWingItem )
	{
		if( rWingItem != null )
		{
			NGUITools.SetActive( boyd_WithWing.gameObject, true );
			NGUITools.SetActive( boyd_NoWing.gameObject, false );

			boyd_WithWing.SetData( idxKind, rWingItem );


			// Looks up recruit unit row 0, not the row for idxKind.
			boyd_WithWing.SetMoney( 0 );


			textAvatarName.text = UITableHelper.instance.GetActorName( idxKind, rWingItem.ItemIndex );
		}
		else
		{
			NGUITools.SetActive( boyd_WithWing.gameObject, false );
			NGUITools.SetActive( boyd_NoWing.gameObject, true );

			boyd_NoWing.SetData( idxKind, null );


			boyd_NoWing.SetMoney( idxKind );


			textAvatarName.text = UITableHelper.instance.GetActorName( idxKind );
		}


		CActorText rActorText = null;
		if( UITableHelper.instance.ActorTextTable.LookupData( idxKind, ref rActorText ) == false )
		{
            CDebugRule.Error();
			return;
		}

		textAvatarDescription.text = rActorText.Recruit;
	}
}
