/*
 * Three status-bar sub-views. Each reads a CSimulationIdentity from UserData in Init and shows one
 * object from the client land's unit, work or avatar inventories. View_StatusBar_Progress covers
 * units being placed, built or upgraded, works, and metamorphosing avatars; it polls gauge and
 * remaining time every Update and closes its parent when the object can no longer be found. Its
 * acceleration runs in two passes: a priced confirm box first, then the gem check and send request
 * from the box's callback. View_StatusBar_RunType shows a unit's charge progress and its gem or
 * gold price, and sends a charge request behind a shared flag; View_StatusBar_Status fills item
 * name, description and icon once.
 */
using UnityEngine;

public class View_StatusBar_Progress : MyUIUnit_MultiViewBase
{
    public View_PrefabBase ParentView;
    public UILabel       Text_Title;
    public UILabel       Text_Time;
    public UILabel       Text_AccelerationGem;
    public UISlider      Gauge_progress;
    public UILabel       Text_progress;
    public Unit_IconBase Icon;


    /// <summary>
    /// Null until Init assigns it; Update polls only once it is set, so test mode, which returns
    /// before the assignment, never touches the inventories.
    /// </summary>
    ION.Simulation.CSimulationIdentity TargetID;


    protected override void Update()
    {
        base.Update();

        // Every frame re-reads the object; RefreshData closes the parent view as soon as a lookup
        // fails.
        if ( TargetID != null )
        {
            RefreshData();
        }
    }

    public override void Init()
    {
        // The icon is reset before the test-mode return, so even test mode starts with icon 0.
        Clear();

        if ( NGUI_Main.IsTest )
            return;

        // UserData must hold a CSimulationIdentity; any other type throws on this cast, and null
        // fails at the Type access below.
        TargetID = (ION.Simulation.CSimulationIdentity)UserData;

        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "Open StatusBarDlg() Type : " + TargetID.Type );

        // Types other than UNIT, WORK and AVATAR get no setup here, and RefreshData closes the
        // view for them on the next Update.
        switch ( TargetID.Type )
        {
            case ION.Rule.SOB_TYPE.UNIT:
                Init_Unit();
                break;

            case ION.Rule.SOB_TYPE.WORK:
                Init_Work();
                break;

            case ION.Rule.SOB_TYPE.AVATAR:
                Init_Avatar();
                break;
        }
    }

    private void Init_Unit()
    {
        ION.Simulation.CClientUnit pUnit = null;
        // A missing unit is logged with its type and identity, and the parent view closes at once.
        if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out pUnit ) )
        {
            ION.Rule.CDebugRule.Error( "Init_Unit() TargetId : SobType : " + TargetID.Type + " Index : " + TargetID.Identity );

            Close();
            return;
        }

        switch ( pUnit.StateType )
        {
            case ION.Rule.UNIT_STATE_TYPE.UST_PLACE:
            case ION.Rule.UNIT_STATE_TYPE.UST_BUILDING:
            case ION.Rule.UNIT_STATE_TYPE.UST_UPGRADE:
                // From here on, lookups use the unit's own Self identity instead of the one passed
                // in UserData.
                this.TargetID = pUnit.Self;
				this.Icon.IconIndex = UIHelper.Index.Icon_Building;
                ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "StateType : " + pUnit.StateType + "     StatePercent : " + pUnit.StatePercent );
                SetGauge( pUnit.StatePercent );
                SetTime( pUnit.StateTime );
                // Upgrades use a different title string from placing or building; both insert the
                // item name.
                if ( pUnit.StateType == ION.Rule.UNIT_STATE_TYPE.UST_UPGRADE )
                {
                    this.Text_Title.text = UIHelper.STR( 152, UITableHelper.instance.GetItemName( pUnit.ItemIndex ) );
                }
                else
                {
                    this.Text_Title.text = UIHelper.STR( 127, UITableHelper.instance.GetItemName( pUnit.ItemIndex ) );
                }
                this.Text_AccelerationGem.text = pUnit.NeedGem.ToString();
                break;
            default:
                // Any other unit state, UST_RUN included, is not shown by this view, so it logs
                // and closes.
                ION.Rule.CDebugRule.Error( "Init_Unit() StateType : " + pUnit.StateType );
                Close();
                break;
        }
    }

    private void Init_Work()
    {
        ION.Simulation.CClientWork prWork = null;

        // If the work is missing, nothing is filled in; the next Update's RefreshData fails the
        // same lookup and closes the view.
        if ( ION.Simulation.CClientSimulationComponent.Instance.Land.WorkInventory.LookupContent( TargetID, out prWork ) )
        {
            SetTime( prWork.TargetTime );
            SetGauge( prWork.ProgressPercent );
            // Skill, training and recovery works show the face of the avatar doing them; all other
            // works show their reward icon. If a lookup fails, the icon stays 0 from Clear.
            switch ( prWork.SortType )
            {
                case ION.Rule.WORK_SORT_TYPE.WST_SKILL:
                case ION.Rule.WORK_SORT_TYPE.WST_TRAINING:
                case ION.Rule.WORK_SORT_TYPE.WST_RECOVERY:
                    {
                        ION.Simulation.CClientAvatar clien_avatar = null;
                        if ( ION.Simulation.CClientSimulationComponent.Instance.Land.AvatarInventory.LookupContent( prWork.AvatarIdentity, out clien_avatar ) )
                        {
                            ION.Share.CAvatarData avatarData = null;
                            if ( UITableHelper.instance.AvatarDataTable.LookupData( clien_avatar.KindIndex, ref avatarData ) )
                                this.Icon.IconIndex = avatarData.FaceIconIndex;
                        }
                        break;
                    }
                default:
                    {
                        ION.Share.CWorkReward workReward = null;
                        if ( UITableHelper.instance.WorkRewardTable.LookupData( prWork.WorkIndex, ref workReward ) )
                        {
                            this.Icon.IconIndex = workReward.IconIndex;
                        }
                        break;
                    }
            }

            ION.Share.CWorkText text = null;
            if ( UITableHelper.instance.WorkTextTable.LookupData( prWork.WorkIndex, ref text ) )
            {
                this.Text_Title.text = text.Description;
            }
            this.Text_AccelerationGem.text = prWork.NeedGem.ToString();
        }
    }

    private void Init_Avatar()
    {
        ION.Simulation.CClientLand kLand = ION.Simulation.CClientSimulationComponent.Instance.Land;

        ION.Simulation.CClientAvatar pAvatar = null;
        // Unlike Init_Unit, a failed lookup does not close here; RefreshData closes the view on
        // the next Update.
        if ( !kLand.AvatarInventory.LookupContent( TargetID, out pAvatar ) )
        {
            ION.Rule.CDebugRule.Error();
            return;
        }
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "Open StatusBarDlg() AvatarKindIndex : " + pAvatar.KindIndex );
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "Hero ConditionType : " + pAvatar.ConditionType );

        // Only metamorphosis fills the title, icon and price. Other conditions leave them blank,
        // but RefreshData still updates gauge and time for any avatar it finds.
        switch ( pAvatar.ConditionType )
        {
            case ION.Rule.CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                {
                    ION.Rule.CDebugRule.Assert( string.Empty, pAvatar.UpgradeProxy != null );

                    uint upIndex = pAvatar.UpgradeProxy.KindIndex;
                    // The face shown is that of the upgrade target kind, not the avatar's current
                    // kind.
                    Unit_IconBase.SetFaceIcon( Icon, upIndex );

                    SetGauge( pAvatar.ConditionPercent );
                    SetTime( pAvatar.ConditionTime );

                    Text_Title.text = UIHelper.STR( 410500001, UITableHelper.instance.GetActorName( upIndex ) );
                    Text_AccelerationGem.text = pAvatar.NeedGem.ToString();
                }
                break;
        }
    }

    void SetGauge( double percent )
    {
        // Truncates toward zero: 57.9 becomes 57, shown as "57%" with slider 0.57. Nothing here
        // clamps, so 120 gives 1.2.
        int iPercent = (int)percent;

        if ( Text_progress != null )
            Text_progress.text = string.Format( "{0}%", iPercent );

        Gauge_progress.sliderValue = iPercent / 100.0f;
    }

    void SetTime( System.DateTime finishTime )
    {
        // Remaining time is measured against local DateTime.Now; a finish time already past clamps
        // to zero, so 30 seconds overdue shows a zero duration.
        System.TimeSpan diffTimeSpan = finishTime - System.DateTime.Now;
        System.TimeSpan zero = new System.TimeSpan( 0 );

        if ( diffTimeSpan < zero )
            diffTimeSpan = zero;

        Text_Time.text = UIHelper.GetTimeString( diffTimeSpan );
    }

    /// <summary>
    /// Each branch returns once its lookup succeeds; a failed lookup or any other type falls
    /// through to Close, which is how the bar closes when the object goes away.
    /// </summary>
    private void RefreshData()
    {
        ION.Simulation.CClientLand kLand = ION.Simulation.CClientSimulationComponent.Instance.Land;

        switch ( TargetID.Type )
        {
            case ION.Rule.SOB_TYPE.UNIT:
                {
                    ION.Simulation.CClientUnit prUnit = null;
                    if ( kLand.UnitInventory.LookupContent( TargetID, out prUnit ) )
                    {
                        SetTime( prUnit.StateTime );
                        SetGauge( prUnit.StatePercent );
                        return;
                    }
                }
                break;

            case ION.Rule.SOB_TYPE.WORK:
                {
                    ION.Simulation.CClientWork prWork = null;
                    if ( kLand.WorkInventory.LookupContent( TargetID, out prWork ) )
                    {
                        SetTime( prWork.TargetTime );
                        SetGauge( prWork.ProgressPercent );
                        return;
                    }
                }
                break;
            case ION.Rule.SOB_TYPE.AVATAR:
                {
                    ION.Simulation.CClientAvatar prAvatar = null;
                    if ( kLand.AvatarInventory.LookupContent( TargetID, out prAvatar ) )
                    {
                        SetTime( prAvatar.ConditionTime );
                        SetGauge( prAvatar.ConditionPercent );
                        return;
                    }

                }
                break;
        }

        Close();
    }

    private void OnClick_Accelerating()
    {
        // A click on a unit in UST_RUN is ignored; if the unit cannot be found, the click still
        // goes on, and the implementation logs and returns.
        if ( TargetID.Type == ION.Rule.SOB_TYPE.UNIT )
        {
            ION.Simulation.CClientUnit pUnit = null;
            if ( ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out pUnit ) )
            {
                if ( pUnit.StateType == ION.Rule.UNIT_STATE_TYPE.UST_RUN )
                    return;
            }
        }

        OnClick_Accelerating_impl( true );
    }

    /// <summary>
    /// Invoked by name: MB_OkCancel_Price gets this object and the string "CB_Accelerate", so
    /// renaming this method breaks the confirm step.
    /// </summary>
    void CB_Accelerate()
    {
        OnClick_Accelerating_impl( false );
    }

    /// <summary>
    /// Runs twice per acceleration. With bFirst true it only shows the priced confirm box; with
    /// false, reached from the box, it looks the object up again so the gem cost is current, checks
    /// the gem balance, and sends the request.
    /// </summary>
    private void OnClick_Accelerating_impl( bool bFirst )
    {
        ION.Simulation.CClientLand kLand = ION.Simulation.CClientSimulationComponent.Instance.Land;

        ION.Simulation.CSimulationIdentity unitId = null;
        ION.Simulation.CClientUnit prUnit = null;
        int iNeedGem = 0;
        // Default confirm-message string; only a suspended avatar switches it, below.
        uint idxMB = 200019;
        View_MB_Shortcut.CALL_TYPE call_type = View_MB_Shortcut.CALL_TYPE.UnitAccelerate;

        switch ( TargetID.Type )
        {
            case ION.Rule.SOB_TYPE.UNIT:
                {
                    if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out prUnit ) )
                    {
                        ION.Rule.CDebugRule.Error();
                        return;
                    }

                    // Units send their own identity; works send the unit running them; avatars
                    // leave unitId null because their send call takes no unit.
                    unitId = TargetID;
                    iNeedGem = prUnit.NeedGem;
                    call_type = View_MB_Shortcut.CALL_TYPE.UnitAccelerate;
                }
                break;

            case ION.Rule.SOB_TYPE.WORK:
                {
                    ION.Simulation.CClientWork prWork = null;
                    if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.WorkInventory.LookupContent( TargetID, out prWork ) )
                    {
                        ION.Rule.CDebugRule.Error();
                        return;
                    }

                    unitId = prWork.UnitIdentity;
                    iNeedGem = prWork.NeedGem;
                    call_type = View_MB_Shortcut.CALL_TYPE.WorkAccelerate;
                }
                break;

            case ION.Rule.SOB_TYPE.AVATAR:
                {
                    ION.Simulation.CClientAvatar avatarClient = null;
                    if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.AvatarInventory.LookupContent( TargetID, out avatarClient ) )
                    {
                        ION.Rule.CDebugRule.Error();
                        return;
                    }

                    iNeedGem = avatarClient.NeedGem;
                    call_type = View_MB_Shortcut.CALL_TYPE.HeroAccelerate;

                    switch ( avatarClient.ConditionType )
                    {
                        case ION.Rule.CONDITION_TYPE.CONDITION_SUSPENSION:
                            {
                                idxMB = 200029;
                            }
                            break;
                    }
                }
                break;

            default:
                ION.Rule.CDebugRule.Error();
                return;
        }

        // A cost of zero or less needs no confirmation and closes the bar; with NeedGem 0, no box
        // appears.
        if ( iNeedGem <= 0 )
        {
            Close();
            return;
        }

        if ( bFirst == true )
        {
            MessageBoxMgr.MB_OkCancel_Price( UIHelper.STR( idxMB ), gameObject, "CB_Accelerate", null, iNeedGem, true );
        }
        else
        {
            // The gem balance is checked only after the player confirms, so a shortfall is
            // reported after the confirm box closes.
            if ( !kLand.Money.IsEnoughGem( iNeedGem ) )
            {
                MessageBoxMgr.MB_NoEnoughGem( 410010008, call_type );
                return;
            }

            // Each request closes the view right away, without waiting for any reply.
            switch ( TargetID.Type )
            {
                case ION.Rule.SOB_TYPE.UNIT:
                    {
                        ION.Simulation.CClientSimulationComponent.Instance.SendUnitAccelerate( TargetID, iNeedGem );
                        Close();
                    }
                    break;

                case ION.Rule.SOB_TYPE.WORK:
                    {
                        ION.Simulation.CClientSimulationComponent.Instance.SendWorkAccelerate( TargetID, unitId, iNeedGem );
                        Close();
                    }
                    break;

                case ION.Rule.SOB_TYPE.AVATAR:
                    {
                        ION.Simulation.CClientSimulationComponent.Instance.SendAvatarAccelerate( TargetID, iNeedGem );
                        Close();
                    }
                    break;

                default:
                    Close();
                    return;
            }
        }
    }

    void Clear()
    {
        // Only the icon is reset; labels keep their text until Init fills them again.
        Icon.IconIndex = 0;
    }

    public override void Close()
    {
        // Closing a sub-view closes the whole parent view.
        ParentView.Close();
    }
}

public class View_StatusBar_RunType : MyUIUnit_MultiViewBase
{
    public View_PrefabBase ParentView;

    public UILabel       Text_Description;
    public UILabel       Text_Time;
    public UILabel       Text_Gem;
    public UILabel       Text_Gold;
    public GameObject obj_GemButton;
    public GameObject objGoldPrice;
    public GameObject objGemPrice;

    public UISlider      Gauge_progress;
    public UILabel       Text_progress;
    public Unit_IconBuffMgr IconMgr;


    ION.Simulation.CSimulationIdentity TargetID;
    /// <summary>
    /// The unit item's period, shown as text in place of a countdown once progress reaches 100.
    /// </summary>
    System.TimeSpan m_rPeriodSpan;
    /// <summary>
    /// Charge price and its currency, set in Init_Unit; m_bGem decides which balance
    /// OnClick_Accelerating checks against the price.
    /// </summary>
    int  m_needGemGold = 0;
    bool m_bGem = false;


    protected override void Update()
    {
        base.Update();

        if ( TargetID != null )
        {
            RefreshData();
        }
    }

    public override void Init()
    {
        Clear();

        if ( NGUI_Main.IsTest )
            return;

        TargetID = (ION.Simulation.CSimulationIdentity)UserData;

        // Unlike the progress view, every target is treated as a unit, with no type switch.
        Init_Unit();
    }

    private void Init_Unit()
    {
        ION.Simulation.CClientUnit pUnit = null;
        if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out pUnit ) )
        {
            ION.Rule.CDebugRule.Error( "Init_Unit() TargetId : SobType : " + TargetID.Type + " Index : " + TargetID.Identity );

            Close();
            return;
        }

        this.TargetID = pUnit.Self;
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "StateType : " + pUnit.StateType + "     StatePercent : " + pUnit.StatePercent );

        this.Text_Description.text = UITableHelper.instance.GetItemDescription2( pUnit.ItemIndex );
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "item : " + pUnit.ItemIndex + "   Description2 : " + this.Text_Description.text );
        this.IconMgr.SetItem( pUnit.ItemIndex );

        ION.Share.CUnitItem pItem = null;
        if ( !UITableHelper.instance.UnitItemTable.LookupData( pUnit.ItemIndex, ref pItem ) )
        {
            ION.Rule.CDebugRule.Error();
            // If the item row is missing, description and icon are already set but price and
            // period are not; the Update loop still refreshes the gauge.
            return;
        }
        this.m_rPeriodSpan = pItem.PeriodSpan;

        {
            ION.Share.CMasteryWorkTable rMasteryTable = null;
            if ( !ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CMasteryWorkTable>( ION.Rule.TABLE_TYPE.MASTERY_WORK, ref rMasteryTable ) )
            {
                ION.Rule.CDebugRule.Error();
                return;
            }
            ION.Share.CMasteryWork needData = null;
            if ( !rMasteryTable.LookupData( pUnit.ItemIndex, ref needData ) )
            {
                ION.Rule.CDebugRule.Error();
                return;
            }

            // A nonzero gem price wins; otherwise gold is used, even when gold is also 0. Gem 0
            // and Gold 500 take the gold branch with m_needGemGold 500.
            if ( needData.ChargePrice.Gem != 0 )
            {
                this.m_bGem = true;
                this.m_needGemGold = needData.ChargePrice.Gem;
                this.Text_Gem.text = UIHelper.GetString_PriceGem( m_needGemGold );
                NGUITools.SetActive( this.objGoldPrice, false );
                NGUITools.SetActive( this.objGemPrice, true );
            }
            else
            {
                this.m_bGem = false;
                this.m_needGemGold = needData.ChargePrice.Gold;
                this.Text_Gold.text = UIHelper.GetString_PriceGold( m_needGemGold );
                NGUITools.SetActive( this.objGoldPrice, true );
                NGUITools.SetActive( this.objGemPrice, false );
            }
        }

        RefreshData();
    }

    void SetGauge( double percent )
    {
        int iPercent = (int)percent;

        if ( Text_progress != null )
            Text_progress.text = string.Format( "{0}%", iPercent );

        Gauge_progress.sliderValue = iPercent / 100.0f;
    }

    void SetTimeOver()
    {
        string strPeriodSpan = UIHelper.GetTimeString( m_rPeriodSpan );
        this.Text_Time.text = UIHelper.UI_STR( 207000010, strPeriodSpan );
    }
    void SetTime( System.DateTime finishTime )
    {
        System.TimeSpan diffTimeSpan = finishTime - System.DateTime.Now;
        System.TimeSpan zero = new System.TimeSpan(0);

        if ( diffTimeSpan < zero)
            diffTimeSpan = zero;

        this.Text_Time.text = UIHelper.GetTimeString( diffTimeSpan );
    }

    private void RefreshData()
    {
        ION.Simulation.CClientUnit m_rUnit = null;
        if ( ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out m_rUnit ) )
        {
            // At 100 or more the gauge resets to 0, the charge button appears, and the time label
            // shows the period text; below 100 it counts down and the button is hidden.
            if ( m_rUnit.StatePercent >= 100.0 )
            {
                SetGauge( 0 );
                NGUITools.SetActive( this.obj_GemButton, true );
                SetTimeOver();
            }
            else
            {
                SetGauge( m_rUnit.StatePercent );
                NGUITools.SetActive( this.obj_GemButton, false );
                SetTime( m_rUnit.StateTime );
            }

            // A failed lookup does nothing here; unlike the progress view, this view does not
            // close itself.
            return;
        }
    }

    private void OnClick_Accelerating()
    {
        // IsSended_UnitCharge blocks repeat sends; this class sets it true after sending and never
        // clears it.
        if ( UISavedValue.IsSended_UnitCharge == true )
        {
            return;
        }

        {
            ION.Simulation.CClientLand kLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
            if ( this.m_bGem )
            {
                if ( !kLand.Money.IsEnoughGem( this.m_needGemGold ) )
                {
                    MessageBoxMgr.MB_NoEnoughGem( View_MB_Shortcut.CALL_TYPE.WorkCharge );
                    return;
                }
            }
            else
            {
                if ( !kLand.Money.IsEnoughGold( this.m_needGemGold ) ) // needGold
                {
                    MessageBoxMgr.MB_NoEnoughGold( View_MB_Shortcut.CALL_TYPE.WorkCharge );
                    return;
                }
            }

            // The charge request goes out with no confirm box, right after the balance check
            // passes.
            ION.Simulation.CClientSimulationComponent.Instance.SendUnitCharge( TargetID );
            UISavedValue.IsSended_UnitCharge = true;
        }
    }

    void Clear()
    {
        IconMgr.SetItem( 0 );
    }

    public override void Close()
    {
        ParentView.Close();
    }
}
/// <summary>
/// Shows a unit's item name, description and icon once in Init; it does not override Update, so the
/// text does not change while open.
/// </summary>
public class View_StatusBar_Status : MyUIUnit_MultiViewBase
{

    public UILabel       Text_Title;
    public UILabel       Text_Description1;
    public UILabel       Text_Description2;
    public Unit_IconItem Icon;

    ION.Simulation.CSimulationIdentity TargetID;
    public override void Init()
    {
        Clear();

        if ( NGUI_Main.IsTest ) return;

        TargetID = (ION.Simulation.CSimulationIdentity)UserData;

        ION.Simulation.CClientUnit pUnit = null;
        if ( !ION.Simulation.CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent( TargetID, out pUnit ) )
        {
            // A missing unit is logged and closes the view, leaving the fields as Clear set them.
            ION.Rule.CDebugRule.Error( "Init_Unit() TargetId : SobType : " + TargetID.Type + " Index : " + TargetID.Identity );

            Close();
            return;
        }

        uint itemIndex = pUnit.ItemIndex;
        this.Icon.ItemIndex = itemIndex;
        

        ION.Share.CItemText itemText = null;
        // If the item has no text row, the title and description stay empty from Clear while the
        // icon is still set.
        if ( UITableHelper.instance.ItemTextTable.LookupData( itemIndex, ref itemText ) )
        {
            this.Text_Title.text = itemText.Name;
            this.Text_Description1.text = itemText.Description;
        }
    }

    void Clear()
    {
        Text_Title.text = "";
        Text_Description1.text = "";
        Text_Description2.text = "";

        Icon.ItemIndex = 0;
    }

}
