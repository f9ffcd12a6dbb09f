/*
 * Spawns floating combat and reward marks over game actors. The combat handlers decide which actor
 * a mark hangs on and whether it is tinted red. CreateHitMarkObject then picks a prefab, sprite
 * name, depth and timing preset, and the caller configures the returned Unit_HitMark and starts it
 * with SetTarget or SetPosition. The shared state is the static instance set in Awake plus the
 * inspector-supplied prefabs, fonts and hitMarkAni presets. Configuration must come before
 * SetTarget or SetPosition, because those calls run the mark's Start at once, and Start reads
 * UseHitAni, IsOffsetAdd and the number's centring offset.
 */
using UnityEngine;
using System;
using ION.Rule;
using ION.Share;
using ION.Simulation;

using TABLE_ID = System.UInt64;

public class Mgr_HitMark : MyUIUnitBase {

    public UIFont FontWhite;
    public UIFont FontRed;
    public UIFont FontBlue;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one returned; nothing in this class clears
    /// it.
    /// </summary>
    static private Mgr_HitMark s_Instance;
    
    public GameObject prefabHitMark_Number;	// Number만 표시, 상승 + Alpha
    public GameObject prefabHitMark_Sprite;	// Sprite만 표시, 상승 + Alpha
    public GameObject prefabHitMark_All;	// 통합버젼(기획집게 쓰임), default 상승
    
    /// <summary>
    /// Parent of every spawned mark; marks are placed by local coordinates under it.
    /// </summary>
    public Transform createPosition;		// 생성 표시....
    
    /// <summary>
    /// Timing presets copied onto each mark: entry 0 for ordinary marks, 1 for Critical and
    /// Piercing, 2 for Gold and Gem. CreateHitMarkObject indexes it directly, so it needs at least
    /// three entries.
    /// </summary>
    public HitMark_Animation[] hitMarkAni = new HitMark_Animation[0];

    //==================================================================================
    // property
    //==================================================================================
    static public Mgr_HitMark instance {
    	get { return s_Instance; }
    }
	private ION.Simulation.CClientSimulationComponent SimulationComponent {
	    get { return ION.Simulation.CClientSimulationComponent.Instance; }
	}

	//==================================================================================
	// Unit Event
	//==================================================================================
	protected override void Awake() {
		base.Awake();
		
		s_Instance = this;
	}
	
	//==================================================================================
	// Hit Mark
	//==================================================================================
	private static string[] spritename = new string[] {	"KR_HitMark_Critical"	// HIT_FONT_TYPE.Critical
														, "KR_HitMark_Dodge"	// HIT_FONT_TYPE.Dodge
														, "KR_HitMark_Fail"		// HIT_FONT_TYPE.Fail
														, "Gold"				// HIT_FONT_TYPE.Gold
														, "KR_HitMark_Miss"		// HIT_FONT_TYPE.Miss
														, "KR_HitMark_Resist"	// HIT_FONT_TYPE.Resist
														, "XP"					// HIT_FONT_TYPE.Exp
														, "KR_HitMark_Block"	// HIT_FONT_TYPE.Block
														, "Gem"					// HIT_FONT_TYPE.Gem
														, "KR_HitMark_Pierce"	// HIT_FONT_TYPE.Piercing
														, "KR_HitMark_CriticalDown"	// HIT_FONT_TYPE.Reduce
	};
	/// <summary>
	/// Red variants in the same order as the plain table; Gold, XP and Gem have no red version, so
	/// both tables hold the same names there.
	/// </summary>
	private static string[] spritenameRed = new string[] {	"KR_HitMark_Critical_Red"	// HIT_FONT_TYPE.Critical
														    , "KR_HitMark_Dodge_Red"	// HIT_FONT_TYPE.Dodge
														    , "KR_HitMark_Fail_Red"		// HIT_FONT_TYPE.Fail
														    , "Gold"				// HIT_FONT_TYPE.Gold
														    , "KR_HitMark_Miss_Red"		// HIT_FONT_TYPE.Miss
														    , "KR_HitMark_Resist_Red"	// HIT_FONT_TYPE.Resist
														    , "XP"					// HIT_FONT_TYPE.Exp
														    , "KR_HitMark_Block_Red"	// HIT_FONT_TYPE.Block
														    , "Gem"					// HIT_FONT_TYPE.Gem
														    , "KR_HitMark_Pierce_Red"	// HIT_FONT_TYPE.Piercing
														    , "KR_HitMark_CriticalDown_Red"	// HIT_FONT_TYPE.Reduce
													    	};
	/// <summary>
	/// Lookup order shared by both sprite tables: the sprite at position i belongs to the type at
	/// position i here, not to the enum's numeric value. Damage, Attack and UNKOWN are absent, so
	/// they resolve to an empty sprite name.
	/// </summary>
	private static HIT_FONT_TYPE[] HitFontType2Index = new HIT_FONT_TYPE[] {	HIT_FONT_TYPE.Critical
																	, HIT_FONT_TYPE.Dodge
																	, HIT_FONT_TYPE.Fail
																	, HIT_FONT_TYPE.Gold
																	, HIT_FONT_TYPE.Miss
																	, HIT_FONT_TYPE.Resist
																	, HIT_FONT_TYPE.Exp
																	, HIT_FONT_TYPE.Block
																	, HIT_FONT_TYPE.Gem
																	, HIT_FONT_TYPE.Piercing
																	, HIT_FONT_TYPE.Reduce
																	};

	public enum FONT_COLOR_TYPE {blue = 0, red, white};
	/// <summary>
	/// Attack and UNKOWN have no prefab, and CreateHitMarkObject rejects them.
	/// </summary>
	public enum HIT_FONT_TYPE { 
							UNKOWN, Block, Critical, Dodge, Fail, Miss, Resist	// Sprite
							, Attack
							, Damage	// Number
							, Exp, Gold, Gem	// (Number + Sprite)
							, Piercing, Reduce	// Sprite
							};
	/// <summary>
	/// Instantiates and presets one mark without starting it. The caller still sets font, number
	/// and flags, then calls SetTarget or SetPosition. Returns null for UNKOWN and Attack.
	/// </summary>
	public Unit_HitMark CreateHitMarkObject( HIT_FONT_TYPE eType, bool bRed) {
		
		GameObject prefab;
		switch(eType) {
			case HIT_FONT_TYPE.Damage:
				prefab = prefabHitMark_Number;
				break;
			
			case HIT_FONT_TYPE.Block:
			case HIT_FONT_TYPE.Critical:
			case HIT_FONT_TYPE.Dodge:
			case HIT_FONT_TYPE.Fail:
			case HIT_FONT_TYPE.Miss:
			case HIT_FONT_TYPE.Resist:
			case HIT_FONT_TYPE.Piercing:
			case HIT_FONT_TYPE.Reduce:
				prefab = prefabHitMark_Sprite;
				break;
			
			case HIT_FONT_TYPE.Exp:
			case HIT_FONT_TYPE.Gold:
			case HIT_FONT_TYPE.Gem:
				prefab = prefabHitMark_All;
				break;
		
			default:
				CDebugRule.Error("CreateHitMarkObject() : type : " + eType);
				return null;
		}
		
		GameObject goMark = NGUITools.AddChild( createPosition.gameObject, prefab);
		Unit_HitMark hit = goMark.GetComponent<Unit_HitMark>();
		// Parks the mark far to the side until its Start computes the real screen point. The
		// per-type depth survives later repositioning because CalcSourcePosition keeps the current
		// z.
		goMark.transform.localPosition	= new Vector3(100000.0f, 0.0f, (float)GetZPosition(eType));
		CDebugRule.Assert(string.Empty, hit!=null);
		
		// For Damage this passes an empty name, because Damage is not in the sprite tables.
		hit.SetSprite( GetSpriteName( eType, bRed ) );
		
		HitMark_Animation ani;
		switch(eType) {
		case HIT_FONT_TYPE.Piercing:
		case HIT_FONT_TYPE.Critical:
			ani = hitMarkAni[ 1 ];
			break;
		case HIT_FONT_TYPE.Gold:
		case HIT_FONT_TYPE.Gem:
			ani = hitMarkAni[ 2 ];
			break;
		case HIT_FONT_TYPE.Exp:
		default:
			ani = hitMarkAni[ 0 ];
			break;
		}
		
		// The float values are copied, so editing hitMarkAni afterwards does not change marks that
		// already exist.
		hit.delayTime = ani.delayTime;
		hit.height = ani.height;
		hit.duringTimeMax = ani.duringTimeMax;
		hit.hideTimeMax = ani.hideTimeMax;
		return hit;
	}

	/// <summary>
	/// Creates a sprite mark on the actor idSob. Returns false when there is no hero or when that
	/// actor's object cannot be found, and in the second case destroys the new mark first. Colour
	/// is relative to the hero: defence-type marks turn red on anyone except the hero, while
	/// Critical and Piercing turn red on the hero.
	/// </summary>
	private bool CreateHitMark(TABLE_ID idSob, HIT_FONT_TYPE eType) {
		// null veviry...
		CClientAvatar avatar = SimulationComponent.Hero;
		if ( null == avatar ){
			return false;
		}
		
		// 내것인지 체크..
		bool bTarget = avatar.Self.Identity == idSob;
		bool bRedColor = false;
		bool bUseEvent = true;
		switch(eType) {
			// 대상이 나일경우...
			case HIT_FONT_TYPE.Block:
			case HIT_FONT_TYPE.Dodge:
			case HIT_FONT_TYPE.Fail:
			case HIT_FONT_TYPE.Miss:
			case HIT_FONT_TYPE.Resist:
			case HIT_FONT_TYPE.Reduce:
				// Example: a Miss drawn over the hero (bTarget true) keeps the normal sprite; the
				// same Miss over another actor uses the red one.
				bRedColor = !bTarget;
				break;
			
			// 내가 공격자 일경우..
			case HIT_FONT_TYPE.Critical:
			case HIT_FONT_TYPE.Piercing:
				// Critical and Piercing skip the pop-in coroutine and take the LateUpdate path, so
				// they honour their preset's delayTime and rise linearly.
				bUseEvent = false;
				bRedColor = bTarget;
				break;
		}

		Unit_HitMark newDamage = CreateHitMarkObject( eType, bRedColor );
		switch(eType) {
			case HIT_FONT_TYPE.Block:
			case HIT_FONT_TYPE.Resist:
			case HIT_FONT_TYPE.Reduce:
				// Raises both the start point and the rise by 20. Only the pop-in coroutine reads
				// this flag, and these three types use it because bUseEvent stays true for them.
				newDamage.IsOffsetAdd = true;
				break;
		}

		CSimulationIdentity	identity = new CSimulationIdentity(idSob);
        GameObject actorObj = null;

        // The mark already exists under createPosition, so it is destroyed here rather than left
        // parked off screen.
        if (false == CSnapshotRule.LookUpGameActorObject(identity, ref actorObj)) {
			GameObject.Destroy(newDamage.gameObject);
            return false;
        }

		newDamage.UseHitAni = bUseEvent;
		newDamage.SetTarget(actorObj);
        return true;
	}
	/// <summary>
	/// Acts only when the hero is the source or the target; every other case, including no hero,
	/// returns true without a mark. Miss and Failure are drawn over the source, Dodge and
	/// Resistance over the target. Any other defence type returns true.
	/// </summary>
	public bool OnCombatDefence( ZTOC_COMBAT_DEFENCE sOperand ) {
		// null veviry...
		CClientAvatar avatar = SimulationComponent.Hero;
		if ( null == avatar ){
			return true;
		}

		// 내것이 있는지 확인.
		if ( avatar.Self.Identity != sOperand.idSource && avatar.Self.Identity != sOperand.idTarget ){
			return true;
		}

		switch( sOperand.eDefenceType ) {
			case DEFENCE_TYPE.DEFENCE_MISS: 
				return CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Miss);

			case DEFENCE_TYPE.DEFENCE_DODGE:
				return CreateHitMark(sOperand.idTarget, HIT_FONT_TYPE.Dodge);
			
			case DEFENCE_TYPE.DEFENCE_FAILURE:
				return CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Fail);
			
			case DEFENCE_TYPE.DEFENCE_RESISTANCE:
				return CreateHitMark(sOperand.idTarget, HIT_FONT_TYPE.Resist);
		}
		return true;
	}

	/// <summary>
	/// Ignores its arguments and always returns true; attack events produce no mark.
	/// </summary>
	public bool OnCombatAttack( CClientActor SimulActor, ZTOC_COMBAT_ATTACK sOperand ) {
		return true;
	}

	/// <summary>
	/// Shows the damage number whenever the hero is the attacker or the victim, then stacks
	/// Critical, Piercing, Reduce and Block sprites over the same attacker. Returns false only when
	/// the attacker's object is missing; failures of the extra sprite marks are ignored.
	/// </summary>
	public bool OnCombatDamage( ZTOC_COMBAT_DAMAGE sOperand ) {
		// null veviry...
		CClientAvatar avatar = SimulationComponent.Hero;
		if ( null == avatar ){
			return true;
		}
		
		if ( avatar.Self.Identity == sOperand.idSource || avatar.Self.Identity == sOperand.idTarget ) {
			bool bToMe = avatar.Self.Identity == sOperand.idTarget;
			// bToMe only feeds the sprite lookup, which gives an empty name for Damage, so the
			// font chosen below is what decides the number's colour.
			Unit_HitMark newDamage = CreateHitMarkObject(HIT_FONT_TYPE.Damage, bToMe);
			
			// 대미지 만들기..
			CSimulationIdentity	identity = new CSimulationIdentity(sOperand.idSource);
	        GameObject actorObj = null;

	        if (false == CSnapshotRule.LookUpGameActorObject(identity, ref actorObj)) {
				GameObject.Destroy(newDamage.gameObject);
	            return false;
	        }
			
			FONT_COLOR_TYPE eFontType;
			// Red font when the hero dealt the damage, blue when the hero received it; the outer
			// condition guarantees one of the two.
			if ( avatar.Self.Identity == sOperand.idSource ) {
				eFontType = FONT_COLOR_TYPE.red;
			} else {
				eFontType = FONT_COLOR_TYPE.blue;
			}
			SetNumberFont(newDamage, eFontType);
			
			// Set before SetTarget, because the number's centring offset is applied when the mark
			// starts.
			newDamage.SetNumber((Int32)sOperand.uDamage);
			newDamage.SetTarget(actorObj);
			
			// Critical
			if ( sOperand.bCritical == true ){
				CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Critical);
			}
			
			// Piercing
			if ( sOperand.bPiercing == true ){
				CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Piercing);
			}
			
			// Reduce
			if ( sOperand.bReduce == true ){
				CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Reduce);
			}
			
			// 블럭은 공격자쪽이라서 Source임.
			if ( sOperand.bBlock == true && avatar.Self.Identity == sOperand.idSource ){
				CDebugRule.Log(LOG_TYPE.DEBUG, "OnCombatDamage() :  Block!!!!!");
				CreateHitMark(sOperand.idSource, HIT_FONT_TYPE.Block);
			}
		}
		return true;
	}
	
	public void OnExp(GameObject targetObject, int xp, bool bFollow) {
		OnGold_Direct(Mgr_HitMark.HIT_FONT_TYPE.Exp, targetObject, xp, bFollow, false);
	}
	public void OnGold(GameObject targetObject, int number, bool bFollow) {
		OnGold_Direct(Mgr_HitMark.HIT_FONT_TYPE.Gold, targetObject, number, bFollow, false);
	}
	public void OnGem(GameObject targetObject, int number, bool bFollow) {
		OnGold_Direct(Mgr_HitMark.HIT_FONT_TYPE.Gem, targetObject, number, bFollow, false);
	}
	/// <summary>
	/// Shared path for reward marks: white number and never red. bUseHit picks the coroutine
	/// animation (true) or the LateUpdate one (false), and the three wrappers above pass false.
	/// </summary>
	public void OnGold_Direct(Mgr_HitMark.HIT_FONT_TYPE eHitType, GameObject targetObject, int number, bool bFollow, bool bUseHit) {
		Unit_HitMark eventMark = CreateHitMarkObject(eHitType, false);
		this.SetNumberFont(eventMark, Mgr_HitMark.FONT_COLOR_TYPE.white);
		eventMark.SetNumber( number );
		eventMark.SetFollow( bFollow );
		eventMark.UseHitAni = bUseHit;
		// Following re-projects the target every frame on the LateUpdate path. Otherwise the world
		// point is sampled once here, and the mark stays at that screen point.
		if ( bFollow == true ) {
			eventMark.SetTarget( targetObject );
		} else {
			eventMark.SetPosition( Unit_HitMark.GetTargetPosition( targetObject ) );
		}
	}
	
	/// <summary>
	/// Finds the type's position in HitFontType2Index and reads the same position from the plain or
	/// red table. Example: Dodge sits at position 1, giving KR_HitMark_Dodge or
	/// KR_HitMark_Dodge_Red.
	/// </summary>
	string GetSpriteName(HIT_FONT_TYPE eType, bool bRed) {
		int nIndex = System.Array.IndexOf(HitFontType2Index, eType);
		if ( nIndex == -1 ){
			return string.Empty;
		}
		if ( bRed ) {
			return spritenameRed[nIndex];
		} else {
			return spritename[nIndex];
		}
	}

	/// <summary>
	/// Fixed depth per type, so overlapping marks always layer in the same order: Damage -20, Gold
	/// and Gem -15, Exp -10, Critical, Piercing and Reduce -5, Dodge, Fail, Miss and Resist 0, and
	/// anything else, Block included, 5.
	/// </summary>
	int GetZPosition( HIT_FONT_TYPE eType ) {
		switch( eType ) {
			case HIT_FONT_TYPE.Dodge:
			case HIT_FONT_TYPE.Fail:
			case HIT_FONT_TYPE.Miss:
			case HIT_FONT_TYPE.Resist:
				return 0;
				
			case HIT_FONT_TYPE.Critical:
			case HIT_FONT_TYPE.Piercing:
			case HIT_FONT_TYPE.Reduce:
				return -5;

			case HIT_FONT_TYPE.Exp:
				return -10;
				
			case HIT_FONT_TYPE.Gold:
			case HIT_FONT_TYPE.Gem:
				return -15;
				
			case HIT_FONT_TYPE.Damage:
				return -20;
		}
		return 5;
	}
	
    // 폰트 설정...
	void SetNumberFont(Unit_HitMark hitMark, FONT_COLOR_TYPE eFontType) {
		// A value outside the three known colours leaves the label's font unchanged.
		switch( eFontType ) {
			case FONT_COLOR_TYPE.blue:
				hitMark.SetNumberFont( FontBlue );
				break;
			case FONT_COLOR_TYPE.red:
				hitMark.SetNumberFont( FontRed );
				break;
			case FONT_COLOR_TYPE.white:
				hitMark.SetNumberFont( FontWhite );
				break;
		}
	}
}
