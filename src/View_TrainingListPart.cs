/// <summary>
/// Pairs a hero face list with the training list of one facility. Init reads the facility's unit
/// index from the GameFacility on UserData and refreshes the face list; each hero selection then
/// rebuilds the training list through TrainingListPart.SetWork. A double-click on a training item
/// checks energy, level and money in turn, then asks the town page controller to start training.
/// </summary>
public class View_TrainingListPart : MyUIUnit_MultiViewBase, IHeroFaceView
{
    private HeroFaceView m_FaceListMgr = null;
    /// <summary>
    /// Write-only; it must be assigned before Start runs, because Start dereferences it.
    /// </summary>
    public HeroFaceView FaceListMgr { set { this.m_FaceListMgr = value; } }

    public TrainingListPart    m_TrainingListMgr = null;

    private uint m_UnitIndex = 0;

    protected ION.Simulation.CClientSimulationComponent SimulationComponent { get { return ION.Simulation.CClientSimulationComponent.Instance; } }

    protected override void Start()
    {
        base.Start();

        this.m_FaceListMgr.SetGaugeDesriptionType( HeroDescriptionView.GAUGE_TYPE.Xp );
    }

    public override void Init()
    {
        // While inactive, Init does nothing, so m_UnitIndex keeps its previous value.
        if ( false == this.IsActive ) return;

        base.Init();

        if ( NGUI_Main.IsTest == false )
        {
            UnityEngine.GameObject userData = (UnityEngine.GameObject)UserData;
            if ( userData == null )
            {
                ION.Rule.CDebugRule.Error();
                return;
            }
			GameFacility gameUnit = userData.GetComponent<GameFacility>();
            // Kept for every later SetWork call made on hero selection.
            m_UnitIndex = gameUnit.UnitIndex;

            Refresh();
        }
        else
        {
            // Test mode uses a fixed unit index and a null hero, so every item reports IsHeroLock.
            m_UnitIndex = 40004;
            m_TrainingListMgr.SetWork( null, m_UnitIndex );
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, UnityEngine.Time.fixedTime.ToString() + "  ============> View_Field_Hunt::Refresh()" );

        this.m_FaceListMgr.Refresh();
    }

    void OnSelect_Hero( ION.Simulation.CSimulationIdentity idHero )
    {
        // Rebuilds the whole list per selection, which also uses up any saved preselection index.
        m_TrainingListMgr.SetWork( idHero, m_UnitIndex );
    }

    /// <summary>
    /// Reached through the clickMessage name that TrainingListPart sets on each checkbox. Checks
    /// run in order: avatar found, IsCantWork_Avatar true, then energy, level and money; the first
    /// failing check shows its message and returns.
    /// </summary>
    void OnDoubleCheck_TrainingItem( UnityEngine.GameObject go )
    {
        TrainingList_Item caller = go.GetComponent< TrainingList_Item >();
        uint idWork = caller.CurrentWork;
        ION.Simulation.CClientLand kLand = SimulationComponent.Land;
        ION.Rule.CDebugRule.Assert( string.Empty, kLand != null );

        ION.Simulation.CClientAvatar rAvatar = null;
        // A hero missing from the inventory, or an avatar for which IsCantWork_Avatar returns
        // false, ends the method with no message.
        if ( kLand.AvatarInventory.LookupContent( caller.HeroID, out rAvatar ) )
        {
            if ( UIHelper.IsCantWork_Avatar( rAvatar, true, true ) )
            {
                if ( kLand.Ep.IsEnoughPoint( caller.NeedEP ) == false )
                {
                    MessageBoxMgr.MB_NoEnoughEnergy( View_MB_Shortcut.CALL_TYPE.Training );
                    return;
                }

                if ( caller.IsLevelLock )
                {
                    Mgr_SystemMessage.SM( 91 );
                    ION_GameSoundManager.PlaySoundOneshot_ForUI( "Sound/FX/UI/Beep" );
                    return;
                }


                if ( caller.IsMoneyLock )
                {
                    MessageBoxMgr.MB_NoEnoughGold( View_MB_Shortcut.CALL_TYPE.Training );
                    return;
                }

                UnityEngine.GameObject userData = (UnityEngine.GameObject)UserData;

                GUIController_TownPage controller = GUIController_TownPage.This;
                // Passes the same facility GameObject that Init read from UserData.
                controller.DoTraining( userData, idWork, caller.HeroID );

                ION_GameSoundManager.PlaySoundOneshot_ForUI( "Sound/FX/UI/Click" );
            }
        }
    }
    
    void OnClick_Accelerate()
    {
        // Uses the static HeroFaceView.HeroID rather than any training item's hero.
        UIHelper.DoHeroAccelerate( HeroFaceView.HeroID );
    }
}
