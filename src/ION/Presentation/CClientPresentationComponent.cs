/*
 * A lazily created singleton that decorates an inner component and owns the client presentation
 * managers, the tile map and the state for editing facilities. StartUp starts the inner Component
 * first. It then connects the camera, snapshot, sound, page, node and arena managers in that
 * order, stopping at the first failure. ShutDown disconnects the camera, sound, page, node and
 * arena managers, then shuts down the base before the inner component. Execute forwards each
 * instruction to the inner component. The remaining members track the hero objects, the selected
 * facility unit and the extend and replace modes used when placing facilities on the tile map.
 */
using UnityEngine;
using ION;
using ION.Math;
using ION.Rule;
using ION.Engine;

namespace ION.Presentation
{
	public class CClientPresentationComponent : CBaseDecorator
	{
		private CClientPresentationComponent() {}

		private static CClientPresentationComponent s_kInstance = null;
		/// <summary>
		/// The instance is created on first read; the private constructor makes this the only way
		/// to get one.
		/// </summary>
		public static CClientPresentationComponent Instance {
			get { if( s_kInstance == null ) {
						  s_kInstance = new CClientPresentationComponent();
				}

				return s_kInstance;
			}
		}

		public delegate void ReactorTownLoad();
		public ReactorTownLoad OnTownLoad;

		public CClientCameraManager CameraManager { 	get { return m_rCameraManager; } }
		public CClientSnapshotManager SnapshotManager { 	get { return m_rSnapshotManager; } }
		public CClientSoundManager SoundManager { 	get { return m_rSoundManager; } }
		public CClientNodeManager NodeManager { 	get { return m_rNodeManager; } }
		public CClientArenaManager ArenaManager { 	get { return m_rArenaManager; } }
		public TileMap TileMap { 	get { return m_rTileMap; } }
		
		public CameraControl HeroCameraControl { 	get { return m_rHeroCameraControl; } set { m_rHeroCameraControl = value; } }
		public CameraTremble CameraTremble { 
			get { return m_rHeroCameraControl.CameraTransform.camera.gameObject.AddComponent<CameraTremble>(); } 
		}

		public float CameraBackwardOffsetCurrent {
			get { return m_rHeroCameraControl.CameraBackwardOffsetCurrent; }
		}

		public GameObject LandHero { 	get { return m_objLandHero; } set { m_objLandHero = value; } }
		public GameObject AreaHero { 	get { return m_objAreaHero; } set { m_objAreaHero = value; } }
		public GameObject SelectUnit { 	get { return m_objSelectUnit; } }

		public int LandMask { 	get { return m_nLandMask; } set { m_nLandMask = value; } }

		public bool IsTouchInput { 	get { return m_bTouchInput; } set { m_bTouchInput = value; } }
		public bool IsExtendMode { 	get { return m_bExtendMode; } }
		public bool IsReplaceMode { 	get { return m_bReplaceMode; } }		
		/// <summary>
		/// Buy mode is true only when a selected unit has a GameFacility that reports it; having no
		/// selection or no component gives false.
		/// </summary>
		public bool IsBuyMode { 	get { 	if( SelectUnit != null ) { 
														GameFacility rFacility = SelectUnit.GetComponent<GameFacility>();
														if( rFacility != null ) {
															return rFacility.IsBuyMode;
														}
													} 
											
											return false; } 
		}
		
		/// <summary>
		/// A facility can be clicked only when none of the replace, buy or extend modes is active.
		/// </summary>
		public bool IsPossableClickFacility { 	get { return !IsReplaceMode && !IsBuyMode && !IsExtendMode; } }

		protected ION.Simulation.CClientSimulationComponent SimulationComponent { 	get { return ION.Simulation.CClientSimulationComponent.Instance; } }
		
		public override bool StartUp()
		{
			// The inner component must be assigned before this point, as
			// CClientPresentationFactory.Connect does; if it fails to start, no manager is
			// connected.
			if( !Component.StartUp() )
			{
				return CDebugRule.ErrorReturn( false );
			}

			// Managers connect in a fixed order, and the first failure returns false, leaving the
			// earlier managers connected.
			if( !m_rCameraManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}

			if( !m_rSnapshotManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}

			if( !m_rSoundManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}

			if( !m_rPageManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}

			if( !m_rNodeManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}
			
			if( !m_rArenaManager.Connect( this ) )
			{
				return CDebugRule.ErrorReturn( false );
			}			

			// The base starts only after all six managers have connected.
			return base.StartUp();
		}

		public override void ShutDown()
		{
			m_rCameraManager.Disconnect();
			m_rSoundManager.Disconnect();
			m_rPageManager.Disconnect();
			m_rNodeManager.Disconnect();
			m_rArenaManager.Disconnect();

			// After this, SoundManager returns null, while the camera, node and arena accessors
			// still return their managers.
			m_rSoundManager = null;
			m_rPageManager = null;

			base.ShutDown();
			// The inner component shuts down last, the reverse of StartUp, where it started first.
			Component.ShutDown();
		}

		public override bool Execute( CInstruction rInstruction )
		{
			if( Component.Execute( rInstruction ) )
			{
				return true;
			}

			// Only instructions the inner component declines reach this point; their opcode goes
			// into the error text and false is returned.
			string strErrorText = string.Format( "Opcode : {0}", rInstruction.Opcode );
			return CDebugRule.ErrorReturn( strErrorText, false );
		}

		public bool Tick()
		{
			// Always returns true.
			return true;
		}

		public void SetTileMap()
		{
			// The map is rebuilt from scratch on each call, with its placeable blocks taken from
			// SimulationComponent.Land.BlockList.
			m_rTileMap.Clear();
			m_rTileMap.Init();

			m_rTileMap.SetPlaceableBlocks( SimulationComponent.Land.BlockList );
			m_rTileMap.MarkDontBlock();
		}

		public void FreezeHero()
		{
			// The hero is stopped at its simulation location, converted to a Unity vector, and its
			// pending action is cleared. Its controller is then disabled until something enables
			// it again.
			if( AreaHero != null )
			{
				CPoint3d pos = AreaHero.GetComponent<ActorController_Hero>().gameActor.SimulActor.Location.SourcePoint;
				AreaHero.GetComponent<ActorController_Hero>().ReservedAction = null;
				AreaHero.GetComponent<ActorController_Hero>().DoMoveStop( CUnityRule.ConvertVector( pos ), 0 );
				AreaHero.GetComponent<ActorController_Hero>().enabled = false;
			}
		} 

		public void SetExtendMode( bool bFlag )
		{
			// The cursor and grid change only when the mode actually flips, but the flag and the
			// clouds are set on every call.
			if( m_bExtendMode != bFlag )
			{
				if( bFlag )
				{
					uint nExtend = 0;
					// On entering, the cursor goes to the first extendable block if there is one,
					// and the grid then shows only extendable blocks.
					if( TileMap.GetFirstExtendable_DontBlock( ref nExtend ) )
					{
						GameObject objDontBock = TileMap.FindDontBlock( nExtend );
						ElpisBaseLoad.ExpandCusor.SetExpandBlock( (int)nExtend, objDontBock );
					}
					TileMap.ShowDontBlockGridOnlyExtendable();
				}
				else
				{
					ElpisBaseLoad.ExpandCusor.SetExpandBlock( -1 * 100, null );
					TileMap.ShowDontBlockGrid( false );
				}
			}

			m_bExtendMode = bFlag;
			
			// Clouds are shown exactly when extend mode is off.
			CloudScript.ShowCloud( !bFlag );
		}
		public void SetReplaceMode( bool bFlag )
		{
			//UnitPlacing모드 끝.
			if( SelectUnit != null && ElpisCommandController.ElpisCommandControl.UnitPlacing_CANCEL( SelectUnit ) )
			{
				// The selection is cleared only when UnitPlacing_CANCEL returns true for the
				// selected unit.
				ClearSelectUnit();
			}
			
			// The mode is set whatever the cancel returned; clouds and characters stay hidden
			// while replace mode is on.
			m_bReplaceMode = bFlag;

			CloudScript.ShowCloud( !bFlag );
			TileMapMoveAgent.ShowCharacter( !bFlag );
		}
		
		public void SetSelectUnit( GameObject objUnit )
		{
			// Facility bookkeeping runs only when the selection changes; selecting the same unit
			// again just reassigns the field.
			if( m_objSelectUnit != objUnit )
			{
				//이전꺼 
				if( m_objSelectUnit != null )
				{
					GameFacility facility = m_objSelectUnit.GetComponent<GameFacility>();
					// The previously selected unit's plane is detached.
					facility.FacilityPlane = null;
				}

				//새로운꺼 
				if( objUnit != null )
				{
					GameFacility facility = objUnit.GetComponent<GameFacility>();
					// The unit's current position and rotation are recorded so CancelSelectUnit
					// can put it back; each unit passed here is expected to carry a GameFacility.
					facility.OriginPosition = objUnit.transform.position;
					facility.OriginRotate = facility.UnitRotateType;
					facility.FacilityPlane = ElpisBaseLoad.FacilityPlane;
				}

			}
			
			m_objSelectUnit = objUnit;
		}
		
		public void ClearSelectUnit()
		{
			SetSelectUnit( null );
		}
		
		public void CancelSelectUnit()
		{
			if( SelectUnit != null )
			{
				GameFacility rFacility = SelectUnit.GetComponent<GameFacility>();
				// Restores the position and rotation recorded in SetSelectUnit before dropping the
				// selection.
				SelectUnit.transform.position = rFacility.OriginPosition;
				rFacility.ResetRotate();
				ClearSelectUnit();
			}
		}

		/// <summary>
		/// The managers are created with the singleton and connected only in StartUp.
		/// </summary>
		private CClientCameraManager		  	  	  m_rCameraManager = new CClientCameraManager();
		private CClientSnapshotManager			  m_rSnapshotManager = new CClientSnapshotManager();
		private CClientSoundManager	          m_rSoundManager = new CClientSoundManager();
		private CClientPageManager		  	  	  m_rPageManager = new CClientPageManager();
		private CClientNodeManager		  	  	  m_rNodeManager = new CClientNodeManager();
		private CClientArenaManager		  	  	  m_rArenaManager = new CClientArenaManager();
		private TileMap								  				  	m_rTileMap = new TileMap();
		private CameraControl		      	m_rHeroCameraControl;
		private GameObject		      	m_objLandHero;
		private GameObject		      	m_objAreaHero;
		private GameObject		      	m_objSelectUnit;

		private int											  						m_nLandMask;

		private bool										  						m_bTouchInput = false;
		private bool										  						m_bExtendMode = false;
		private bool										  						m_bReplaceMode = false;

	}

	/// <summary>
	/// Wires a task component into the presentation component as its inner Component; call this
	/// before StartUp.
	/// </summary>
	public class CClientPresentationFactory : CBaseObject
	{
		public CClientPresentationFactory() {}
		
		public bool Connect( CClientPresentationComponent rPresentationComponent, IComponent rTaskComponent )
		{
			// Both arguments must be non-null; the task component becomes the target that StartUp,
			// Execute and ShutDown delegate to.
			CDebugRule.Assert( !( rPresentationComponent == null ) );
			CDebugRule.Assert( !( rTaskComponent == null ) );
			
			rPresentationComponent.Component = rTaskComponent;
			return true;
		}
	}
}
