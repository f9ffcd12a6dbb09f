/*
 * Shows a dungeon's map with up to three boss markers and starts entry into an area picked from
 * them. Start reads a Config from the popup's UserData, toggles EventMark by event-dungeon status,
 * and calls SetData. SetData clears old markers and sets the name and icon. It collects the
 * dungeon's areas from a dungeon unit row and attaches one DungeonMap_Boss per area. It then uses
 * the current and previous exploration rows to mark bosses active or cleared. Each marker targets
 * Event_EnterDungeon on this object, which enters the area or queues a confirmation box, then
 * closes the popup.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;



/// <summary>
/// 던전 맵 화면의 Controller이다.
/// </summary>
/// <para>클래스명 : View_Popup_DungeonMap</para>
/// <para>작성일 : 2013-07-16 </para>

public class View_Popup_DungeonMap : View_PrefabBase
{
	//***************************************************************

	#region field [ public ]


	public struct Config
	{
		public uint                     idxDungeon              ;       // 던전
		public GameObject               dungeonUnitObject       ;
		/// <summary>
		/// Forwarded to Mgr_CallBack as the hero that enters the chosen area.
		/// </summary>
		public CSimulationIdentity      idTargetHero            ;       // 영웅 ID


	} // struct Config


	public UILabel      Text_DungeonName;
	public GameObject   prefabBossImage;
	public Unit_IconBase dungeonImage;
	/// <summary>
	/// Boss markers are parented here in order, one per entry, and SetData stops after three.
	/// </summary>
	public GameObject[] BossPositions = new GameObject[3];
	public GameObject   EventMark;


	#endregion


	#region field

	/// <summary>
	/// Holds the DungeonMap_Boss components SetData creates. Clear destroys their objects and
	/// empties the list before a rebuild.
	/// </summary>
	private System.Collections.ArrayList	m_arrayBossImages = new System.Collections.ArrayList();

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
	    Dlg_Popup.Config     popupData   = ( Dlg_Popup.Config )UserData;
	    Config               viewData    = ( Config )popupData.UserData;



		//_________________________

		// 이벤트 던전 여부;
		bool bOpenEventDungeon = DownLoadOptionTable.This.IsOpenEventDungeon( viewData.idxDungeon );

		if( EventMark != null )
		    NGUITools.SetActive( EventMark, bOpenEventDungeon );
	    // SetData also needs the event flag, because an event dungeon skips the cleared markers.
	    SetData( viewData.idxDungeon, bOpenEventDungeon );
	} // Start()


	#endregion


    //***************************************************************
	#region function [ private ]


	//***************************************************************

	private void
	SetData( uint idxDungeon , bool bOpenEventDungeon)
	{
	    //-------------------------------
	    Clear();


	    //-------------------------------
	    // Static Data
	    CDungeonTextTable		DungeonTextTable	= null;


	    if( ShareComponent.LookupTable< CDungeonTextTable >( TABLE_TYPE.DUNGEON_TEXT, ref DungeonTextTable ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }


	    CDungeonText			DungeonText			= null;

		if( DungeonTextTable.LookupData( idxDungeon, ref DungeonText ) == false )
		{
			CDebugRule.Error( "DungeonTextTable Error : idxDungeon : " + idxDungeon );
			return;
		}


	    //-------------------------------
	    // Set
	    Text_DungeonName.text = DungeonText.Name;
	    // A MapIcon of 0 leaves the icon set in the prefab unchanged.
	    if( DungeonText.MapIcon != 0u )
	    {
		    dungeonImage.IconIndex = DungeonText.MapIcon;
	    }



		// UnitIndex;
		uint nExplorationIndex	= ( uint )UnityEngine.Random.Range( 2, 8 );
		// Range(2, 8) with ints yields 2 to 7. Outside test mode, the land's real exploration
		// index replaces this random value.
		if( NGUI_Main.IsTest == false )
		{
			CClientLand				Land				= SimulationComponent.Land;
			nExplorationIndex								= Land.ExplorationIndex;
		}




	    //-------------------------------
	    // Static Data
	    CDungeonUnitTable		DungeonUnitTable	= null;


	    if( ShareComponent.LookupTable< CDungeonUnitTable >( TABLE_TYPE.DUNGEON_UNIT, ref DungeonUnitTable ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }


	    CDungeonUnit			DungeonUnit			= null;

	    // The row returned here only supplies the area list that is filtered for this dungeon's
	    // bosses. It is replaced by the exploration row later.
	    if( DungeonUnitTable.LookupData_Limit( ref DungeonUnit ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
		}


		// 해당 던전의 보스AreaIndex 구하기;
		System.Collections.ArrayList bossAreaIndexList = new System.Collections.ArrayList();
		
		foreach( uint AreaIndex in DungeonUnit.AreaList )
		{
			CDungeonArea DungeonArea = null;
			// Areas that are missing from the area table, or that belong to another dungeon, are
			// skipped.
			if( UITableHelper.instance.DungeonAreaTable.LookupData( AreaIndex, ref DungeonArea ) == true )
			{
				if( DungeonArea.DungeonIndex == idxDungeon )
				{
		    		bossAreaIndexList.Add( AreaIndex );
				}
			}
		}



		// Boss Image 달기;
		int loopCount;
		loopCount = 0;



		foreach( uint bossAreaIndex in bossAreaIndexList )
		{
			// There are only three boss positions, so extra areas are dropped. For example, five
			// matching areas give markers for the first three in AreaList order.
			if( loopCount >= 3 )
				break;
			
			
			GameObject NewGo = NGUITools.AddChild( BossPositions[ loopCount ] , prefabBossImage );
			DungeonMap_Boss bossImage = NewGo.GetComponent< DungeonMap_Boss >();
			
			bossImage.SetData( null , bossAreaIndex , false , false );
			
			// The marker is told to call Event_EnterDungeon on this popup's object.
			bossImage.eventTarget = base.gameObject;
			bossImage.functionName = "Event_EnterDungeon";
			
			m_arrayBossImages.Add( bossImage );
			
			loopCount++;
		}



		// 로딩;
	    if( DungeonUnitTable.LookupData( nExplorationIndex, ref DungeonUnit ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }
		

		foreach( DungeonMap_Boss bossImage in m_arrayBossImages )
		{
			if( DungeonUnit.AreaList.IndexOf(bossImage.AreaIndex) != -1 )
			{
				bossImage.SetActive(true);
			}
		}



		// Event dungeons and exploration index 1 get no cleared markers. Index 1 has no earlier
		// row to read.
		if( bOpenEventDungeon )
			return;
		
		if( nExplorationIndex == 1 )
			return;

		// For example, exploration index 5 marks as cleared the markers whose areas are listed in
		// row 4.
		uint nexplorationindex_before1 = nExplorationIndex - 1;
		
		DungeonUnit = null;


	    if( DungeonUnitTable.LookupData( nexplorationindex_before1, ref DungeonUnit ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }
		
		
		foreach( DungeonMap_Boss bossImage in m_arrayBossImages )
		{
			if( DungeonUnit.AreaList.IndexOf(bossImage.AreaIndex) != -1 )
			{
				bossImage.SetClear(true);
			}
		}
	} // SetData()




	private void
	Clear()
	{
		UIHelper.ClearLabel( Text_DungeonName );

		foreach( DungeonMap_Boss bossImage in m_arrayBossImages )
		{
			// DestroyImmediate removes old markers at once, so they are gone before SetData adds
			// new ones under the same positions.
			Object.DestroyImmediate( bossImage.gameObject );
		}
		m_arrayBossImages.Clear();

	} // Clear()




	//------------------------------
	// NGUI UI Event;
    
	private void
	OnClick_Close()
	{
		Close();
	} // OnClick_Close()


	private void
	Event_EnterDungeon( uint idxArea )
	{
		//-------------------------------

	    CDungeonAreaTable		DungeonAreaTable_Local	= null;


	    if( ShareComponent.LookupTable< CDungeonAreaTable >( TABLE_TYPE.DUNGEON_AREA, ref DungeonAreaTable_Local ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }


	    CDungeonArea			DungeonArea				= null;

	    // If either lookup fails, the method returns before Close, and the popup stays open.
	    if( DungeonAreaTable_Local.LookupData( idxArea, ref DungeonArea ) == false )
	    {
	    	CDebugRule.Error();
	    	return;
	    }


	    //-------------------------------


	    Dlg_Popup.Config     popupData   = ( Dlg_Popup.Config )UserData;
	    Config               viewData    = ( Config )popupData.UserData;
		CSimulationIdentity	idHero		= viewData.idTargetHero;


		// Secret areas are entered directly. Other areas go through a three-button box whose first
		// two buttons call the OK and Cancel callbacks on Mgr_CallBack.
		if( DungeonArea.IsSecret == true )
		{
			Mgr_CallBack.This.DoGotoArea( idHero, 0, idxArea, true );
		}
		else
		{
	    	View_MB_ThreeButton.Config   mb       = new View_MB_ThreeButton.Config();
	    	
	    	mb.message                      = UIHelper.STR( 410040016 /*message */ );

	    	mb.Event_Target                 = Mgr_CallBack.This.gameObject;
	    	mb.Event_FunctionName1          = "Callback_GotoDungeon_OK";
	    	mb.Event_FunctionName2          = "Callback_GotoDungeon_Cancel";

	    	mb.strButtonTitle1              = UIHelper.STR( 510000019 /** 이성 */ );
	    	mb.strButtonTitle2              = UIHelper.STR( 510000020 /** 힘 */ );
	    	mb.strButtonTitle3              = UIHelper.STR( 510000009 /** 닫기 */ );
    
    		Mgr_CallBack.CallBackData_EnterDungeon     enterDungeonData     = new Mgr_CallBack.CallBackData_EnterDungeon();


		    enterDungeonData.idTargetHero           = idHero;

		    enterDungeonData.idxArea                = idxArea;
    
    		mb.UserData1                            = enterDungeonData;
    		// Both callback buttons carry the same data object with the hero and area index.
    		mb.UserData2                            = enterDungeonData;


			// The box is queued with a sound rather than shown immediately.
			Mgr_EventBox.AddQueue_Sound( UI_UNIT_ID.Dlg_MessageBox, mb, "Sound/FX/UI/Normal_PopUp" );
		}



		// Closing happens after either branch has handed off the entry request.
		Close();

	} // Event_EnterDungeon()


	#endregion


} // class View_Popup_DungeonMap
