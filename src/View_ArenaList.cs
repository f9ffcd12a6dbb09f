/*
 * Dialog view for choosing an arena for the unit held by the parent dialog and sending a hero
 * there. Init follows the parent's UserData GameObject to its GameFacility and that facility's
 * CClientUnit to get the unit index. On the first Init after Show, it fills the hero face list and
 * the arena list. A double click on an arena item checks the entry conditions and queues a
 * two-button confirmation. Its right button calls DoGotoArena with a RecieveData, which checks
 * again, plays the entry sound, starts the dungeon move and closes the dialog.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;
using ION.Simulation;


public class View_ArenaList : MyUIUnit_MultiViewBase, IHeroFaceView
{
  //#37374 무기랑 원핸드목검을 착용하고 상점-전판-강화확률중단-강화목재습득버튼을 누르면 강제종료됩니다
  bool m_bCreate = false;
  
  private HeroFaceView m_FaceListMgr ;
  public  ArenaListView m_ArenaListMgr ;
  
  public HeroFaceView FaceListMgr
  {
    set { m_FaceListMgr = value ; }
  }
  
  protected ION.Simulation.CClientSimulationComponent SimulationComponent
  {
    get { return ION.Simulation.CClientSimulationComponent.Instance ; }
  }

  //#####################################################################
  // UIColor 라는 더블리엔트 존재함. 
  public MyUIUnitBase ParentDlg ;
  protected override void Start()
  {
    base.Start() ;
    //#27992 [HW][NX35][1.9.7.2] after user failed to got the
    //2 scrolls, there is no buttons to close the page and get out form
    //here//it will trap people here and they have to kill the app.
    if(!ParentDlg)
    {  
      // When ParentDlg is not assigned, it is searched for starting from this GameObject.
      ParentDlg = FindParentDlg(gameObject) ;
    }
    ION.Rule.CDebugRule.Assert("", ParentDlg) ;
    
    m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Hp) ;
  }
  
  //#37576 Welcome to Muarena, after the battle, the reward dress item can be searched in inventory, but the screen did not jump to Muarena
  public override void Show()
  {
    base.Show();

    m_bCreate = false;
  }

  public override void Init()
  {
    base.Init() ;
    
    // The cast throws if UserData holds anything other than a GameObject. A null object, a missing
    // facility, a null unit or a unit index of 0 each return early, leaving the lists unbuilt and
    // m_bCreate false, so a later Init can try again.
    GameObject go = (GameObject)ParentDlg.UserData ;
    if( go == null ) return ;
    GameFacility facility = go.GetComponent<GameFacility>() ;
    if( facility == null ) return ;
    CClientUnit avatar = (CClientUnit)facility.SimulObject ;
    if( avatar == null ) return ;
    
    uint idxTargetUnit = avatar.ItemIndex ;
    if( idxTargetUnit == 0 ) return ;
    if(m_bCreate == false)
    {
      //#40156 Android RC4: Muxel field UI problems
      m_bCreate = true;
       
      // Arena event는 서버 response처럼 작동해야한다. 
      m_FaceListMgr.Init() ;
      
      m_ArenaListMgr.Init(idxTargetUnit) ;
    }
  }
  
  public override void Refresh()
  {
    base.Refresh() ;
    CDebugRule.Log(LOG_TYPE.DEBUG, Time.fixedTime.ToString() + "  ============> View_Arena_Hunt::Refresh()") ;
    m_FaceListMgr.Refresh() ;
    m_ArenaListMgr.Refresh() ;
  }
  
  public override void Hide()
  {
    base.Hide();
    
    m_FaceListMgr.Hide() ;
  }

  /// <summary>
  /// Carries the chosen area, series and hero from the double-click handler to DoGotoArena through
  /// the message box's UserData.
  /// </summary>
  public class RecieveData
  {
    public uint                  idxArea ;
    public uint                  idxSeries ;
    public CSimulationIdentity    idTarget ;
  } ;

  // 공용 이동 함수 
  private void OnDoubleCheck_ArenaItem(GameObject go)
  {
    ArenaListItem arenaItem = go.GetComponent<ArenaListItem>() ;
    uint          idxArea   = arenaItem.AreaIndex ;
    uint          idxSeries = arenaItem.SeriesIndex;
    
    // Nothing happens without a current hero or with area 0, the value an item has before its
    // AreaIndex is set.
    if(HeroFaceView.HeroID == null || idxArea == 0 ) return ;     
    // Entry is checked here and again in DoGotoArena. A change in money, energy or hero state
    // while the box is open is therefore caught before the move.
    if(CanEnterArena(HeroFaceView.HeroID, idxSeries, idxArea) == false ) return ;

    string strArenaName = arenaItem.Text_ArenaName.text ;
    View_MB_TwoButton.Config confirmMB = new  View_MB_TwoButton.Config ();
    confirmMB.message = UIHelper.STR( 410040005, strArenaName) ;
    confirmMB.Event_Target       = this.gameObject ;
    confirmMB.Event_FunctionName_Right = "DoGotoArena" ;
    confirmMB.strButtonTitle_Right = UIHelper.STR( 410040003) ;
    confirmMB.strButtonTitle_Left = UIHelper.STR( 510000014) ;
    RecieveData recvData = new RecieveData() ;
    recvData.idxArea = idxArea ;
    recvData.idxSeries = idxSeries ;
    recvData.idTarget = HeroFaceView.HeroID ;
    confirmMB.UserData = recvData ; 

    Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, confirmMB, "Sound/FX/UI/Click") ;      
  }

  private void OpenAreaChannel(RecieveData recvData)
  {
    View_AreaChannel.InputConfig inputConfig = new View_AreaChannel.InputConfig();
    inputConfig.idxArea = recvData.idxArea;
    inputConfig.idHero = recvData.idTarget;
    DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_AreaChannel, inputConfig);

    // Closes this dialog only after the channel dialog has been requested.
    FindDlgThenClose();
  }

  void DoGotoArena(RecieveData recvData)
  {
    uint idxArea      = recvData.idxArea   ;
    uint idxSeries      = recvData.idxSeries   ;
    CSimulationIdentity idTarget = recvData.idTarget ;
    
    CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_GotoArena() : HeroUD : " + idTarget + " AreaIndex " + idxArea ) ;
    // When NGUI_Main.IsTest is true, the move is skipped entirely.
    if(idTarget != null && idxArea != 0 && NGUI_Main.IsTest == false )
    {
      if(CanEnterArena(idTarget, idxSeries, idxArea ) == false ) return ;
      
      //#39202 [Collect] [Sound] Multiple Sound of Entering Field 
      ION_GameSoundManager.PlaySoundOneshot_ForUI( "Sound/FX/UI/Join_Field" ) ;
      GUIController_TownPage.This.DoGotoDungeon(idxArea, idTarget, false) ;

      FindDlgThenClose() ;
    }
  }
  
  // #9116  Message to notice the player that missed to put the right weapon on the Avatar 
  bool CanEnterArena(CSimulationIdentity idTarget, uint idxSeries, uint idxArea)
  {
    // Checks run in a fixed order and the first failure returns false: series, ability to work,
    // cost lookup, gems, gold, required item, energy, energy left over, wandering state. A hero
    // missing from the avatar inventory also returns false, with no message shown here.
    CClientLand land = SimulationComponent.Land ;
          
    CDebugRule.Assert("", land != null ) ;
          
    CClientAvatar avatar = null ;
    if(land.AvatarInventory.LookupContent<CClientAvatar>(idTarget, out  avatar) == true )
    {          
      if(UIHelper.IsSeries(avatar.KindIndex, idxSeries) == false)
      {
        MessageBoxMgr.MB_Error(410010035) ;
        return false ;
      }
      
      // When this helper returns false, entry is blocked and this method shows no message of its
      // own.
      if(UIHelper.IsCantWork_Avatar(avatar, true, true ) == false) return false ;
      AREA_SORT_TYPE sortArea = AREA_SORT_TYPE.RST_UNKNOWN;
      int energy    = 0 ;
      int gold      = 0 ;
      int gem       = 0 ;
      CItemBundle item = null;
      if(UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref sortArea, ref energy, ref gold, ref gem, ref item ) == false )
      {
        return CDebugRule.ErrorReturn<bool>(false);
      }
      if( land.Money.IsEnoughGem( gem ) == false )
      {
        // A gem shortfall shows the same not-enough-gold box as a gold shortfall.
        MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
        return false;
      }
      
      if(land.Money.IsEnoughGold(gold) == false )
      {
        MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
        return false ;
      }

      // The item cost is checked only when a bundle with a nonzero item index is listed.
      if (item != null && item.ItemIndex != 0 && land.ItemInventory.IsEnoughItem(item) == false)
      {
        MessageBoxMgr.MB_Error(UIHelper.STR(100039, UITableHelper.instance.GetItemName(item)));
        return false;
      }
      
      if(land.Ep.IsEnoughPoint(energy) == false )
      {
        MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterFiled);
        return false ;
      }
      
      // Entry is refused when it would leave exactly 0 energy. With 5 current and a cost of 5,
      // IsEnoughPoint passes, but 5 − 5 is 0, so message 410010033 appears.
      if(land.Ep.Current - energy == 0) 
      {
        MessageBoxMgr.MB_NoEnoughEnergy(UIHelper.STR(410010033), View_MB_Shortcut.CALL_TYPE.EnterFiled);
        return false;
      }

      #region  17050  Check if the hero is in traveling
      // #17050  Check if the hero is in traveling
      // 현재 캐릭터가 Wandering 상태인지 체크한다. 
      if(avatar.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_WANDER)
      {
        // 삭제되거나 콘텐츠 로직에 대해서 judge를 요구함 
        MessageBoxMgr.MB_Error(703) ;
        return false ;
      }

      #endregion    
      return true ;
    }
    return false ;
  }
}
