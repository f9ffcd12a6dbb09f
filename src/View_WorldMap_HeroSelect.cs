/*
 * Shows up to six heroes for selection, each slot having a position anchor, a description panel
 * and a slot object with a checkbox. Init clears every slot, then builds a visual character for
 * each avatar in the land's inventory, or shadow placeholders in test mode, and flags each slot as
 * loading. Each frame, Update checks the flagged slots. Once a slot's model has loaded, Update
 * sets its layer, resets its transform, plays a talk animation and clears the flag. Checking a
 * slot's box writes the avatar at the same inventory position to HeroFaceView.HeroID. OpenHeroPage
 * slides the two hero pages.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;

public class View_WorldMap_HeroSelect : MyUIUnit_MultiViewBase
{
	/// <summary>
	/// This count sizes all the slot arrays below and bounds every slot loop.
	/// </summary>
	const int MAX_HERO_COUNT = 6;
	public MoveOutConponent	HeroPage1;
	public MoveOutConponent	HeroPage2;
	public GameObject[]	arrayHeroPos = new GameObject[MAX_HERO_COUNT];
	public HeroDescription[]	arrayHeroDescription = new HeroDescription[MAX_HERO_COUNT];
	/// <summary>
	/// These are the slot UI objects; m_arrayHeroObjects holds the models created inside them.
	/// </summary>
	public GameObject[]	arrayHeroObjects = new GameObject[MAX_HERO_COUNT];
	// 프리펩들
	private GameObject[]    m_arrayHeroObjects = new GameObject[MAX_HERO_COUNT];
	/// <summary>
	/// A flag is true from model creation until the frame in which Update sees that its loading has
	/// finished.
	/// </summary>
	private bool[]          m_arrayHeroLoadFlag = new bool[MAX_HERO_COUNT];
	
	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	protected CClientSimulationComponent	SimulationComponent { get { return CClientSimulationComponent.Instance; } }
	//---------------------------------------------------------------------------------------------------
	// Override Member
	//---------------------------------------------------------------------------------------------------
	protected override void	Start()
	{
		// The started flag keeps Start from running twice.
		if ( m_bStarted )	return;
		
		base.Start();
		// Start only clears the slots and picks the page; the models are created later by Init.
		ClearHeroes();

		int	nCurrentPage = UIHelper.GetCurrentSelectedHeroPage();
		OpenHeroPage( nCurrentPage );
	}
	public override void	Init()
	{
		base.Init();
		ClearHeroes();
		CreateHeroes();
	}
	protected override void Update()
	{
		base.Update();

		bool	bFinishLoading = false;
		// 영웅 프리펩 호출되었으면 체크
		for ( int nHeroIndex = 0; nHeroIndex < MAX_HERO_COUNT; ++nHeroIndex ) {
			// Only slots that are still loading are checked, so each finished slot is handled
			// once.
			if ( m_arrayHeroLoadFlag[nHeroIndex] ) {
				GameObject	rUnit	= m_arrayHeroObjects[nHeroIndex];
				GameObject	posTarget = arrayHeroPos[nHeroIndex];

				// A real character finishes when its GameActor reports all parts loaded. A
				// placeholder has no GameActor and relies on a LoadEnd component instead.
				GameActor	rActor = rUnit.GetComponent<GameActor>();
				if ( rActor != null ) {
					if ( rActor.AllPartsLoadEnd ) {
						// 생성된 유닛에 레이어 설정
						NGUITools.SetLayer( rUnit, posTarget.layer );

						// 위치 초기화
						rUnit.transform.localPosition = Vector3.zero;
						// The model takes the anchor's layer and sits at the anchor's origin with
						// unit scale and no rotation.
						rUnit.transform.localScale = Vector3.one;
						rUnit.transform.localRotation = Quaternion.identity;

						AnimationAgent	rAniAgent = rUnit.GetComponentInChildren<AnimationAgent>();
                        ION.Simulation.CClientAvatar rHero = null;
                        // If the avatar at this slot's inventory position is found, its own talk
                        // animation is used; otherwise the generic TALK plays.
                        if(LookupAvatar(nHeroIndex, ref rHero))
						    rAniAgent.Animation_Play( UIHelper.GetAvatarAniType(rHero, AniType.TALK) );
                        else
                            rAniAgent.Animation_Play(AniType.TALK);

						// 로딩 완료 처리
						m_arrayHeroLoadFlag[nHeroIndex] = false;

						// This triggers the all-loaded check below only in a frame where some slot
						// finished.
						bFinishLoading = true;
					}
				}
				else {
					LoadEnd rLoadEnd = rUnit.GetComponent<LoadEnd>();
					// A placeholder without a GameActor is expected to carry LoadEnd.
					CDebugRule.Assert( string.Empty, rLoadEnd != null );

					if ( rLoadEnd.IsLoadEnd ) {
						// 생성된 유닛에 레이어 설정
						NGUITools.SetLayer( rUnit, posTarget.layer );
		
						// 위치 초기화
						rUnit.transform.localPosition = Vector3.zero;
						rUnit.transform.localScale = Vector3.one;
						rUnit.transform.localRotation = Quaternion.identity;
						
						AnimationAgent rAniAgent = rUnit.GetComponentInChildren<AnimationAgent>();
						rAniAgent.Animation_Play( AniType.TALK );

						// 로딩 완료 처리
						m_arrayHeroLoadFlag[nHeroIndex] = false;
                        bFinishLoading = true;
					}
				}
			}
		}

        // 하나라도 로딩이 완료되었다면
        if (bFinishLoading)
        {
            // OR-ing every flag leaves this false only when no slot is still loading.
            bool bLoadingWait = false;
            for (int nHeroIndex = 0; nHeroIndex < MAX_HERO_COUNT; ++nHeroIndex)
            {
                // 모든 영웅이 Load이 완료되었는지 확인
                bLoadingWait |= m_arrayHeroLoadFlag[nHeroIndex];
            }

            // 모든 영웅이 로딩 완료되었으면
            if (!bLoadingWait)
            {
                // The message is logged in the frame the last slot finishes.
                CDebugRule.Log(LOG_TYPE.DEBUG, "Dlg_HeroSelect : All Hero finish loading!!!!!!!!!");
            }
        }
	}

	//---------------------------------------------------------------------------------------------------
	void	ClearHeroes()
	{
		for ( int nIndex = 0; nIndex < MAX_HERO_COUNT; ++nIndex )
			ClearHero( nIndex );
	}
	void	CreateHeroes()
	{
		// Outside test mode, slots are filled in the inventory's enumeration order from slot 0.
		// Slots past the avatar count stay cleared and hidden.
		if (NGUI_Main.IsTest == false)
		{
			CClientLand		rLand = CClientSimulationComponent.Instance.Land;

			int nIndex = 0;
			foreach ( CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent() )
			{
				HeroDescription rDescription = arrayHeroDescription[ nIndex ];
				rDescription.SetData( rAvatar );

				CreateHero( nIndex, rAvatar );
				NGUITools.SetActive( arrayHeroObjects[nIndex], true );
	
				UICheckbox	rCheckBox = arrayHeroObjects[nIndex].GetComponentInChildren<UICheckbox>();
				// The checkbox is reset without firing its action, then checked only for the
				// avatar whose id matches HeroFaceView.HeroID.
				rCheckBox.ForceReset_NoAction();

				if ( rAvatar.Self.IsSame(HeroFaceView.HeroID) )
					rCheckBox.isChecked = true;

				++nIndex;
			}
		}
		else
		{
			// Test mode fills all six slots with placeholders.
			for ( int nIndex = 0; nIndex < MAX_HERO_COUNT; ++nIndex )
				CreateEmptyHero( nIndex );
		}
	}
	void	CreateHero( int nIndex, ION.Simulation.CClientAvatar rAvatar )
	{
		// 클리어
		ClearHero( nIndex );

		// 오브젝트 생성
		GameObject rHeroObject = GameMain.ObjectFactory.CreateVisualCharacter( rAvatar );
		CDebugRule.Assert( string.Empty, rHeroObject != null );

        // Only the parent is set here; the transform is reset in Update once loading ends.
        rHeroObject.transform.parent = arrayHeroPos[nIndex].transform;
		m_arrayHeroObjects[nIndex] = rHeroObject;

		// 로딩 시작 플래그 설정
		m_arrayHeroLoadFlag[nIndex] = true;
	}
	void	CreateEmptyHero( int nIndex )
	{
		// 클리어
		ClearHero( nIndex );

		// 오브젝트 생성
		GameObject rHeroShaod_Origin = GameMain.AssetManager.LoadAsset( "Characters/Hero/char_shadow", typeof(GameObject) ) as GameObject;
		// A shadow prefab loaded by asset path is instantiated as the placeholder model.
		GameObject rHeroObject = (GameObject)GameObject.Instantiate( rHeroShaod_Origin );
		CDebugRule.Assert( string.Empty, rHeroObject != null );

        rHeroObject.transform.parent = arrayHeroPos[nIndex].transform;
		m_arrayHeroObjects[nIndex] = rHeroObject;

		// 로딩 시작 플래그 설정
		m_arrayHeroLoadFlag[nIndex] = true;
	}
	void	ClearHero( int nIndex )
	{
		// 객체 Destroy
		if ( m_arrayHeroObjects[nIndex] != null ) {
			// The stale reference is kept, but the flag cleared below stops Update from touching
			// it.
			GameObject.Destroy( m_arrayHeroObjects[nIndex] );
		}
		
		m_arrayHeroLoadFlag[nIndex] = false;
		
		// The checkbox is reset without firing its action, and the slot UI is then hidden until
		// CreateHeroes shows it again.
		UICheckbox	rCheckBox = arrayHeroObjects[nIndex].GetComponentInChildren<UICheckbox>();
		if (rCheckBox != null) {
			rCheckBox.ForceReset_NoAction();
		}

		// View Hero 개체를 넣음
		NGUITools.SetActive( arrayHeroObjects[nIndex], false );
	}
	bool LookupAvatar(int nIndex, ref CClientAvatar rSelect)
	{
		// Test mode has no land or inventory, so no avatar is ever found.
		if (NGUI_Main.IsTest)
			return false;

		CClientLand rLand = SimulationComponent.Land;
        int nIndex2 = 0;
        foreach (CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent())
        {
            // Post-increment compares before counting, so index 0 matches the first avatar.
            if( nIndex2++ == nIndex )
            {
                rSelect = rAvatar;
                return true;
            }
        }

        return false;
    }


	//---------------------------------------------------------------------------------------------------
	// UI Event
	//---------------------------------------------------------------------------------------------------
	void	OnSelect_Hero( bool isChecked )
	{
		// Checkbox events that arrive before Init has finished are ignored.
		if ( IsAlreadyInit == false )	return;

		if ( isChecked ) {
            UICheckbox rCheckBox = UICheckbox.current;
            // Checkbox IDs are 1-based: ID 3 maps to index 2, the third avatar in the inventory.
            int nIndex = rCheckBox.ID - 1;

            if(NGUI_Main.IsTest == false)
            {
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                int nIndex2 = 0;
                foreach (CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent())
                {
                    if (nIndex2++ == nIndex)
                    {
                        // Only a check writes the selection; unchecking leaves HeroID unchanged.
                        HeroFaceView.HeroID = rAvatar.Self;
                        break;
                    }
                }
            }
		}
	}
	void	OnDoubleCheck()
	{
		OnClick_WorldMap();
	}
	void	OnClick_WorldMap()
	{
        Parent.OpenView(UI_UNIT_ID.View_WorldMap_Map);
	}

	void OnClick_OpenPage1()
	{
		OpenHeroPage(1);
	}
	
	void OnClick_OpenPage2()
	{
		OpenHeroPage(2);
	}

	void OpenHeroPage(int nPage)
	{
		// Both pages move out first, then only page 1 or page 2 moves back on. Any other number
		// leaves both out.
		HeroPage1.MoveOut();
		HeroPage2.MoveOut();

		switch ( nPage )
		{
		case 1: HeroPage1.MoveOn();	break;
		case 2:	HeroPage2.MoveOn();	break;
		}
	}
}
