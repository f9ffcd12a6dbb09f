/*
 * Fills a recruit card from two tables keyed by kind index. The unit row supplies the currency,
 * price and required level, and the text row supplies the name, marks and icon. SetData runs Start
 * itself if Unity has not yet called it, so it can be used right after the card is created. Every
 * lock reason found is added to a flag set. Any set bit marks the card as locked and switches its
 * button to the error sound.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Card_Recruit : MonoBehaviour
{
	[System.Flags]
	public enum LOCK_FLAG
	{
		No_Lock			= 0,							// 록 x
		Level			= 1 << 0,						// 레벨제한
		AlreadyGet		= 1 << 1,						// 이미 가지게 된 아바타
		NoEnoughGold	= 1 << 2,						// 골드가 모자람
		NeedBeforBuy	= 1 << 3,						// 다른거 먼저 사야 가능
		NoEnoughGem		= 1 << 4,						// 루비가 모자람
	}

	public Unit_IconBase IconRecruit;

	public GameObject SpriteGem;							// 보석 아이콘
	public GameObject SpriteGold;							// 금화 아이콘

	public UILabel TextName;
	public UILabel TextGem;
	public UILabel TextGold;


	UIButtonScale buttonScale;

	public GameObject LockMainRoot;
	public UILabel TextLock;

	// MARK_TYPE 추가 --
	public Unit_IconBase icon_tagMark;
	public Unit_IconBase icon_saleMark;
	// -- MARK_TYPE 추가 
	
	private LOCK_FLAG m_LockFlag = LOCK_FLAG.No_Lock;
	public LOCK_FLAG LockFlag
	{
		get { return m_LockFlag; }
		// Assigning any value except No_Lock ORs it into the existing set instead of replacing it,
		// and only No_Lock clears it. Example: assigning NoEnoughGold and then Level leaves both
		// bits set, so IsGoldLock and IsLock stay true until No_Lock is assigned.
		set
		{
			if( value == LOCK_FLAG.No_Lock )
			{
				m_LockFlag = value;
			}
			else
			{
				m_LockFlag |= value;
			}
		}
	}

	public bool IsGoldLock
	{
		get { return (m_LockFlag & LOCK_FLAG.NoEnoughGold) != LOCK_FLAG.No_Lock; }
	}

	public bool IsGemLock
	{
		get { return (m_LockFlag & LOCK_FLAG.NoEnoughGem) != LOCK_FLAG.No_Lock; }
	}

	public bool IsLock
	{
		get { return m_LockFlag != LOCK_FLAG.No_Lock; }
	}


	public GameObject ObjGradeEffect;

	public uint KindIndex { get; set; }

	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }


	bool m_Started = false;


	/// <summary>
	/// The m_Started guard makes the second call do nothing, whether Unity or SetData calls first.
	/// </summary>
	void Start()
	{
		if( m_Started)
		{
			return;
		}


		buttonScale = GetComponent<UIButtonScale>();


		m_Started = true;

		Clear();
	}

	public void SetData( uint idxKind )
	{
		if( m_Started == false )
		{
			Start();
		}


		CRecruitUnit rRecruitUnit         = null;
		
		// When either lookup fails, the method returns before any label changes, so the card keeps
		// its previous contents and KindIndex.
		if( UITableHelper.instance.RecruitUnitTable.LookupData( idxKind, ref rRecruitUnit ) == false )
		{
            CDebugRule.Error();
			return;
		}


		CRecruitText rRecruitText = null;
		
		if( UITableHelper.instance.RecruitTextTable.LookupData( idxKind, ref rRecruitText ) == false )
		{
            CDebugRule.Error();
			return;
		}



		TextName.text = rRecruitText.Name;


		switch( rRecruitUnit.MoneyType )
		{
		case MONEY_TYPE.MONEY_GOLD:
			NGUITools.SetActive( SpriteGem, false );
			NGUITools.SetActive( SpriteGold, true );
			if( ObjGradeEffect != null )
			{
				NGUITools.SetActive( ObjGradeEffect, false );
			}


			// SetData only adds lock bits and never assigns No_Lock, so bits set by an earlier
			// call on the same card remain.
			bool bCanGold = true;
			TextGold.text = UIHelper.GetString_PriceGold( rRecruitUnit.Gold, ref bCanGold );
			if( bCanGold == false )
			{
				LockFlag = LOCK_FLAG.NoEnoughGold;
			}
			break;

		case MONEY_TYPE.MONEY_GEM:
			NGUITools.SetActive( SpriteGem, true );
			NGUITools.SetActive( SpriteGold, false );
			if( ObjGradeEffect != null )
			{
				NGUITools.SetActive( ObjGradeEffect, true );
			}
			
			bool bCanGem = true;
			TextGem.text =  UIHelper.GetString_PriceGem( rRecruitUnit.Gem, ref bCanGem );
			if( bCanGem == false )
			{
				LockFlag = LOCK_FLAG.NoEnoughGem;
			}
			break;

		default:
            CDebugRule.Error();
			return;
		}


		// level check
        int idxLevel = 5;
		if(NGUI_Main.IsTest == false)
        idxLevel = SimulationComponent.Land.Level;

        if (idxLevel < rRecruitUnit.Level)
		{

			NGUITools.SetActive( LockMainRoot, true );
			TextLock.text = UIHelper.STR( 400010004, rRecruitUnit.Level );
			LockFlag = LOCK_FLAG.Level;
		}
		else
		{
			NGUITools.SetActive( LockMainRoot, false );
		}

		// icon sprite setting --
		
		icon_tagMark.IconIndex = rRecruitText.idxTagMark;
		icon_saleMark.IconIndex = rRecruitText.idxSaleMark;
		
		// -- icon sprite setting 

		CDebugRule.Log( LOG_TYPE.DEBUG, "idxKind : " + idxKind + "    rRecruitText.RecruitIcon : " + rRecruitText.RecruitIcon );
		if( idxKind == 0 )
		{
			IconRecruit.SetIconIndex( rRecruitText.RecruitIcon, false );
		}
		else
		{
			IconRecruit.SetIconIndex( rRecruitText.RecruitIcon, false );
		}


		// Start reads buttonScale with GetComponent, so it can be null when no UIButtonScale is
		// attached.
		if( buttonScale != null )
		{
			buttonScale.IsErrorSound = IsLock;
		}


		KindIndex = idxKind;
	}

	void Clear()
	{
		UIHelper.ClearLabel( TextName );
		IconRecruit.SetIconIndex( 0, false );
	}

	/// <summary>
	/// Sets both mark icons back to index 0.
	/// </summary>
	void ClearMark()
	{
		icon_tagMark.IconIndex = 0;
		icon_saleMark.IconIndex = 0;
	}
}
