/*
 * Fills a hero's skill grid and the upgrade panel for the selected skill. Refresh writes the
 * hero's skills into the existing icon children of SkillGrid, and selecting an icon sends its
 * skill to SetSkillDescription. SetSkillDescription uses the skill's work index and the hero's
 * level to show either the upgrade case or the cannot-upgrade case. Both methods look the hero up
 * again on each call by m_idHero, so HeroID must be set before either one can show anything.
 */
using UnityEngine;

//Script described in each Item
public class SkillUpgrade_SkillPart : MonoBehaviour
{
	// wraper
	public UIGrid SkillGrid;
	public UILabel Text_SkillName;
	public UILabel Text_SkillDescription;
	public UILabel Text_CurrentLv;
	public UILabel Text_NextLv;
	public UILabel Text_CantDescription;
	public UILabel Text_EmptyDescription;

	public CSetButtonDescription buttonDescription;

	public UILabel Text_MaxLv;
	public GameObject UpgradeCase;
	public GameObject CantUpgradeCase;

	public UIButtonDisableColor buttonDisableColorMgr;

	/// <summary>
	/// Set by SetSkillDescription so that RefreshIcon can redraw whichever skill the panel last
	/// showed.
	/// </summary>
	ION.Simulation.CSimulationIdentity m_idSkill = null;
	ION.Simulation.CSimulationIdentity m_idHero = null;

	/// <summary>
	/// Both flags read the lock state that buttonDescription holds after its last SetSkillUp or
	/// Clear.
	/// </summary>
	public bool IsEnoughMoney
	{
		get
		{
			return ! buttonDescription.IsLockByMoney;
		}
	}

	public bool IsEnoughEnergy
	{
		get
		{
			return ! buttonDescription.IsLockByEnergy;
		}
	}

	public ION.Simulation.CSimulationIdentity HeroID
	{
		get { return m_idHero; }
		// A null value is ignored. A different hero gets a full Refresh, while the same hero only
		// rechecks the icons and redraws the current skill.
		set
		{
			if( value == null )
				return;

			if( m_idHero == null || ! m_idHero.IsSame( value ) )
			{
				m_idHero = value;
				Refresh();
			}
			else
			{
				RefreshIcon();
			}
		}
	}

	public ION.Simulation.CSimulationIdentity SkillID { get; set; }
	
	// Use this for initialization
	void Start()
	{
		Clear();
	}

	void Update()
	{
	}


	/// <summary>
	/// Forgetting the hero means the next HeroID assignment always counts as a new hero and runs a
	/// full Refresh.
	/// </summary>
	public void Init()
	{
		ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "SkillUpgrade_SkillPart::Init()" );
		m_idHero = null;
		ClearSkills();
	}

	/// <summary>
	/// Each skill goes to the next free icon in child order, and skills beyond the icon count are
	/// dropped.
	/// </summary>
	public void Refresh()
	{
		ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "SkillUpgrade_SkillPart::Refresh()" );
		ClearSkills();
		ION.Simulation.CClientLand rLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
		
		ION.Simulation.CClientAvatar rAvatar = null;

		int nHieraarchyCount = SkillGrid.transform.childCount;
		int nSkillCounter = 0;

		
		if( rLand.AvatarInventory.LookupContent<ION.Simulation.CClientAvatar>( m_idHero, ref rAvatar ) )
		{
			// For a magic hero with skills A, B and C and two icons, A is skipped, B goes to icon
			// 0 and is checked, and C goes to icon 1.
			bool bNeedCut = rAvatar.OffenseType == ION.Rule.OFFENSE_TYPE.OFFENSE_MAGIC;
			bool bCut = true;
			
			foreach( ION.Simulation.CClientSkill rCSkill in rAvatar.SkillInventory.IterateContent() )
			{	
				// 마법사라면 제일 앞의 Skill 은 gauge로 사용하므로 삭제시킨다.
				if( bNeedCut == true && bCut == true )
				{
					bCut = false; // 마법사는 gauge 용이므로 제외한다.
				}
				else
				{
					if( nSkillCounter < nHieraarchyCount )
					{
						Transform tr = SkillGrid.transform.GetChild( nSkillCounter );
						House_SkillCheckIcon rSkillIcon = tr.GetComponent<House_SkillCheckIcon>();
						rSkillIcon.SetSkill( rCSkill );
						// Only the first filled icon is checked, so one skill starts selected.
						if( nSkillCounter == 0 )
						{
							UICheckbox rCheck = tr.GetComponent<UICheckbox>();
							rCheck.isChecked = true;
						}
					}
					else
					{
						break;
					}
					nSkillCounter += 1;
				}
					
			}	
		}
	}


	/// <summary>
	/// Every icon is emptied and its checkbox reset, whether or not it held a skill.
	/// </summary>
	void ClearSkills()
	{
		// 0이든 1이든, Big이든 small이든.. 아이콘을 클리어한다.
		for( int i = 0, nCountIcon = SkillGrid.transform.childCount; i < nCountIcon; ++i )
		{
			House_SkillCheckIcon rIcon = SkillGrid.transform.GetChild( i ).GetComponent<House_SkillCheckIcon>();
			rIcon.SetSkill( null );

			UICheckbox rCheckBox = rIcon.GetComponent<UICheckbox>();
			rCheckBox.ForceReset();
		}
		
		SetSkillDescription( null );

		// This closing Clear also blanks the empty-skill text that SetSkillDescription(null) just
		// wrote, so a cleared part shows no text.
		Clear();
	}

	// 무조건 선택한 놈이 active true 상태가 되서 이벤트 Click에서 메소드를 콜 할 수가 없으니 
	// active를 보고 체크해서 넘어온다.
	private void OnSelect_SkillIcon( GameObject go )
	{
		
		UICheckbox rCheckBox = go.GetComponent<UICheckbox>();

		if( rCheckBox.isChecked )
		{
			ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "House_SkillDescriptionPart::OnSelect_SkillIcon()" );
			House_SkillCheckIcon rSkillCheckIcon = rCheckBox.GetComponent<House_SkillCheckIcon>();
			// 스킬 아이디가 없다는건, 이 아바타는 잠금으로 인해서 스킬을 발동하지 않는다는 것.
			SkillID  = rSkillCheckIcon.SkillID;
			SetSkillDescription( rSkillCheckIcon.SkillID );
		}
	}

	// 수치 모두 갱신.
	private void RefreshIcon()
	{
		// Each icon rechecks its own state, then the panel is redrawn for the remembered skill.
		for( int i = 0, nCountIcon = SkillGrid.transform.childCount; i < nCountIcon; ++i )
		{
			House_SkillCheckIcon rIcon = SkillGrid.transform.GetChild( i ).GetComponent<House_SkillCheckIcon>();			
			rIcon.RecheckEmpty();
		}

		SetSkillDescription( m_idSkill );
	}

	private void SetSkillDescription( ION.Simulation.CSimulationIdentity idSkill )
	{
		// The skill is stored before any lookup, so it is kept even when a lookup below fails and
		// leaves the panel cleared.
		m_idSkill = idSkill;
		
		Clear();

		// 스킬이 있다면...
		if( idSkill != null )
		{
			ION.Simulation.CClientLand rLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
			ION.Simulation.CClientAvatar rAvatar = null;
			
			if( rLand.AvatarInventory.LookupContent<ION.Simulation.CClientAvatar>( m_idHero, ref rAvatar ))
			{
				ION.Simulation.CClientSkill rSkill = null;
				if( rAvatar.SkillInventory.LookupContent<ION.Simulation.CClientSkill>( idSkill, ref rSkill ) )
				{
					ION.Share.CSkillText rSkillText = null;
					if( ! UITableHelper.instance.SkillTextTable.LookupData( rSkill.SkillIndex, ref rSkillText ) )
					{
						ION.Rule.CDebugRule.Error( "SkillTextTable Error!! rSkill.SkillIndex : " + rSkill.SkillIndex );
						return;
					}

					Text_SkillName.text = rSkillText.Name;//스킬 이름

					ION.Share.CSkillAbilityDescription rSkillAbilityDesc = null;
					if( rSkillText.LookupData( rSkill.Level, ref rSkillAbilityDesc ) )
					{
						Text_SkillDescription.text = rSkillAbilityDesc.Desciption;
					}

				}

				// A skill missing from the hero's inventory leaves the panel cleared.
				if( rSkill == null )
					return;

				// A work index of 0 takes the cannot-upgrade path, and any other value is the work
				// that SetSkillUp and the level lookup need.
				uint idxWork = UITableHelper.instance.GetWorkIndexBySkill( rSkill.SkillIndex, rSkill.Level );

				if( idxWork == 0 )
				{
					Text_MaxLv.text = UIHelper.STR( 400070001u, rSkill.Level );

					NGUITools.SetActive( UpgradeCase, false );
					NGUITools.SetActive( CantUpgradeCase, true );
					buttonDisableColorMgr.DoDisable();
					Text_CantDescription.text = UIHelper.STR( 400070005u );
					return;
				}
				else
				{
					int nNeedLevel = 0;
					if( ! UITableHelper.instance.LookupNeedAvatarLevelBySkillWork( idxWork, ref nNeedLevel ) )
					{
						ION.Rule.CDebugRule.Error();
						return;
					}

					// For a hero at level 10 with a need of 12, the cannot-upgrade case shows the
					// needed level. At level 12 or above the upgrade case opens.
					if( rAvatar.Level >= nNeedLevel )
					{
						NGUITools.SetActive( UpgradeCase, true );
						NGUITools.SetActive( CantUpgradeCase, false );
						buttonDisableColorMgr.DoEnable();

						buttonDescription.SetSkillUp( idxWork );

						// A skill at level 3 shows "Lv.3" and "Lv.4".
						Text_CurrentLv.text = string.Format( "Lv.{0}", rSkill.Level );
						Text_NextLv.text = string.Format( "Lv.{0}", rSkill.Level + 1 );
					}
					else
					{
						Text_MaxLv.text = UIHelper.STR( 400070004u, nNeedLevel );
						NGUITools.SetActive( UpgradeCase, false );
						NGUITools.SetActive( CantUpgradeCase, true );
						buttonDisableColorMgr.DoDisable();
						Text_CantDescription.text = UIHelper.STR( 400070006u );
					}
				}

			}

		}

		// 스킬이 없다면...
		else
		{
			Text_EmptyDescription.text = UIHelper.STR( 400070002u );
		}
	}
	
	/// <summary>
	/// Hides both cases and blanks the name, description and empty text. The level labels keep
	/// their old text.
	/// </summary>
	private void Clear()
	{
		NGUITools.SetActive( UpgradeCase, false );
		NGUITools.SetActive( CantUpgradeCase, false );

		Text_SkillName.text = string.Empty;
		Text_SkillDescription.text = string.Empty;
		Text_EmptyDescription.text = string.Empty;
		buttonDescription.Clear();
	}
}
