/*
 * Shows the name and icon of a recruit kind from the recruit text table. SetData runs Start on
 * demand so the labels are cleared first, and it returns unchanged if the lookup fails.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Card_RecruitConfirm : MonoBehaviour
{
	public Unit_IconBase IconRecruit;
	
	public UILabel TextName;

	bool m_Started = false;

	void Start()
	{
		if( m_Started)
		{
			return;
		}

		m_Started = true;
		
		Clear();
	}

	public void SetData( uint idxKind, CItemBundle rItemBundle )
	{
		if( m_Started == false )
		{
			Start();
		}

		CRecruitText rRecruitText = null;
		if( UITableHelper.instance.RecruitTextTable.LookupData( idxKind, ref rRecruitText ) == false )
		{
            CDebugRule.Error();
			return;
		}

		TextName.text = rRecruitText.Name;
		// Unlike Card_Recruit, this passes true as the second argument to SetIconIndex.
		IconRecruit.SetIconIndex( rRecruitText.RecruitIcon, true );
	}

	void Clear()
	{
		UIHelper.ClearLabel( TextName );
		IconRecruit.SetIconIndex( 0, false );
	}
}
