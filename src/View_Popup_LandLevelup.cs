/*
 * Shows the land level reached and the items that become available at that level. Start reads an
 * int level from the popup's UserData and passes it to SetData. SetData writes "+ level" to the
 * label and requires the level to exist in the land level table. It then scans all item data for
 * items at that level that the shop table contains, adding one card per item. Finally it shows
 * GO_YesBonus or GO_NoBonus depending on whether any card was added.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;




/// <summary>
/// 토지레벨업 보상 화면의 Controller이다.
/// </summary>
/// <para>클래스명 : View_Popup_LandLevelup</para>
/// <para>작성일 : 2013-07-29 </para>
public class View_Popup_LandLevelup : View_PrefabBase
{
	//***************************************************************

	#region field [ public ]

	public UILabel		Text_Level;

	/// <summary>
	/// Cards are added here. Clear resets only the level label.
	/// </summary>
	public UIGrid		Grid_BonusItem;
	public GameObject	prefabItemIcon;

	public GameObject	GO_YesBonus;
	public GameObject	GO_NoBonus;


	#endregion


	#region property [ protected ]

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}


	#endregion


	//***************************************************************

	#region Unity [ protected ]

	protected override void
	Start ()
	{
	    //-------------------------------
	    if( IsStarted == true )
	    {
	    	return;
	    }


	    //-------------------------------
	    base.Start();


	    //-------------------------------
		Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
		// The popup's UserData must be a boxed int. Any other type throws on unboxing.
		int	level				= ( int )popupData.UserData;


		SetData( level );


	} // Start()


	#endregion


	//***************************************************************

	#region function [ private ]

	//***************************************************************

	private void
	SetData( int level )
	{
	    //-------------------------------
		Clear();



    	//-------------------------------
		Text_Level.text = string.Format( "+ {0}", level );


		// Stays true until a card is added, then decides which bonus object is shown.
		bool bNoBonus = true;


		//-------------------------------
		// Static Data
		CLandLevelTable			m_LandLevelTable		= null;


		if( ShareComponent.LookupTable< CLandLevelTable >( TABLE_TYPE.LAND_LEVEL, ref m_LandLevelTable ) == false )
		{
			CDebugRule.Error();
			return;
		}


		CLandLevel				m_LandLevel				= null;

		// A level missing from this table ends SetData before any card is added or any bonus
		// object is toggled.
		if( m_LandLevelTable.LookupData( level, ref m_LandLevel ) == false )
		{
			CDebugRule.Error();
			return;
		}


		//-------------------------------
	    CItemDataTable         itemDataTable    = null;

	    if( ShareComponent.LookupTable<CItemDataTable>( TABLE_TYPE.ITEM_DATA, ref itemDataTable ) == false )
	    {
	        CDebugRule.Error();
	        return;
	    }


		// 보상 (= 내 레벨에서 특정 다른 시설 레벨과 같을 경우) 시 받을 수 있는 아이템들이 들어있는 Bundle 정보들 리스팅;
	    CItemDataIterator			itemDataIterator	= itemDataTable.Iterator();

		// Every item in the table is checked. For example, with two items at level 5, of which
		// only one is in the shop, level 5 gets one card and GO_YesBonus is shown.
		foreach( CItemData itemData in itemDataIterator.DataList )
		{
			if( itemData.Level == level )
			{
		        if( UITableHelper.instance.ShopDataTable.IsExistItem( itemData.ItemIndex ) == false )
		        {
		            // Items absent from the shop table are neither shown nor counted as a bonus.
		            continue;
		        }

				AddItem( itemData );
				bNoBonus = false;
			} // if
		} // foreach



		SetBonusDescription( bNoBonus );

	} // SetData()




    private void
    Clear()
    {
		// Labels;
		UIHelper.ClearLabel( Text_Level );
	} // Clear()




	private void
	AddItem( CItemData itemData )
	{
		GameObject NewGo = NGUITools.AddChild( Grid_BonusItem.gameObject, prefabItemIcon );
		
		Card_LandLevelBonus CardLevelBonus = NewGo.GetComponent<Card_LandLevelBonus>();


		CardLevelBonus.SetData_Item( itemData );
	} // AddItem()




	private void
	AddFarm( int nDiffCount )
	{
		GameObject NewGo = NGUITools.AddChild( Grid_BonusItem.gameObject, prefabItemIcon );
		Card_LandLevelBonus CardLevelBonus = NewGo.GetComponent<Card_LandLevelBonus>();
		
		// nDiffCount is formatted into the localized label. The first argument is passed to the
		// card as given.
		CardLevelBonus.SetData_Unit( 40008u, UIHelper.STR( 410600001 /* 먹이 농장 */, nDiffCount ) );
	} // AddFarm()




	private void
	AddProfit( int nDiffCount )
	{
		GameObject NewGo = NGUITools.AddChild( Grid_BonusItem.gameObject, prefabItemIcon );
		Card_LandLevelBonus CardLevelBonus = NewGo.GetComponent<Card_LandLevelBonus>();
		
		CardLevelBonus.SetData_Unit( 49999u, UIHelper.STR( 410600002 /* 수익 보너스 */, nDiffCount ) );
	} // AddProfit()




	private void
	SetBonusDescription( bool IsNoBonus )
	{
		// The two objects are toggled oppositely, so exactly one of them is active.
		NGUITools.SetActive( GO_NoBonus, IsNoBonus );
		NGUITools.SetActive( GO_YesBonus, !IsNoBonus );
	} // SetBonusDescription



	// NGUI UI Event

    private void
    OnClick_Close()
    {
		Close();
    } // OnClick_Close()


	#endregion


} // class View_Popup_LandLevelup
