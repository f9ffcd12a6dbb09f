/*
 * Loads the game's data tables from the shared client component and answers UI questions from
 * them: names, descriptions, prices, icons, goal progress, tutorial hooks and area kinds. Loading
 * runs as three coroutines, for pre-language text, language text and config tables. Init_PreTable
 * starts the first and Init_MainTable starts the other two plus a checker. Each coroutine polls a
 * ready flag on CClientShareComponent, copies table references into private fields and then raises
 * its own flag. The helpers read those cached fields, so they must not run before IsAllReadyTable
 * is true. Other helpers fetch a table from the shared component on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// Scene singleton reached through the static instance property. Its cached table fields are filled
/// in a fixed order: wait for the shared component's flag, look up the tables, then set the
/// matching m_b...End flag.
/// </summary>
public class UITableHelper : MonoBehaviour
{
	/// <summary>
	/// Set by Coroutin_LoadTable_Pre after MESSAGE_TEXT and UI_TEXT have been looked up. Cleared
	/// again at the start of that coroutine and by ReLoadTable.
	/// </summary>
	private bool							m_bPreLoadEnd					= false;
	/// <summary>
	/// Set by Coroutin_LoadTable_Language once all language text tables have been looked up. A
	/// failed lookup is logged but does not stop the flag from being set.
	/// </summary>
	private bool							m_bLanguageLoadEnd				= false;
	/// <summary>
	/// Set by Coroutin_LoadTable_Table after the config tables are cached. ReLoadTable leaves it
	/// unchanged because it does not reload config tables.
	/// </summary>
	private bool							m_bTableLoadEnd					= false;
	
	/// <summary>
	/// Registered by the first Awake and cleared only by that same object's OnDestroy. It is null
	/// before any Awake and after the registered object is destroyed.
	/// </summary>
	private static UITableHelper						s_Instance;
	/// <summary>
	/// Callers get null here until an instance has run Awake. Several helpers below go through this
	/// property rather than this, so they read the registered instance's fields.
	/// </summary>
	public static UITableHelper 						instance{ get{ return s_Instance; } }
	
	/// <summary>
	/// Pass-through to the client share component's static Instance. Every table used here comes
	/// from it, whether cached once by a coroutine or looked up again per call.
	/// </summary>
	public CClientShareComponent	ShareComponent	{ get{ return CClientShareComponent.Instance; } }
	/// <summary>
	/// Looks up SHOP_DATA again on every access instead of returning the cached m_shopDataTable.
	/// This works as soon as the shared component has the table, even before the coroutines finish.
	/// It yields null when the lookup reports false.
	/// </summary>
	public CShopDataTable			ItemShopTable
	{ 
		get		
		{ 
			CShopDataTable	rEntity	= null;
			if ( ShareComponent.LookupTable( TABLE_TYPE.SHOP_DATA, ref rEntity ) == true )
			{ 
				return	rEntity;
			}
			return	null; 
		} 		
	}
	
	/// <summary>
	/// These three flags belong to this helper, not the shared component. They turn true only after
	/// the fields have been copied, which is later than the shared component's own load flags.
	/// </summary>
	public bool IsPreLoadEnd		{ get { return m_bPreLoadEnd;		} }
	public bool IsLanguageLoadEnd	{ get { return m_bLanguageLoadEnd;	} }
	public bool IsTableLoadEnd		{ get { return m_bTableLoadEnd;		} }
	
	/// <summary>
	/// All three must be true. IsPreLoadEnd is raised only by the coroutine that Init_PreTable
	/// starts, so if Init_PreTable is never called this stays false and Coroutin_CheckTable waits
	/// forever.
	/// </summary>
	public bool IsAllReadyTable		{ get { return IsPreLoadEnd && IsTableLoadEnd && IsLanguageLoadEnd;	} }
	
	// Singleton Pattern
	void Awake()
	{
		// A second instance logs an error and leaves the first one registered.
		if ( s_Instance != null )
		{
			CDebugRule.Error("You can only have one instance of this singleton object in existence.");
		}
		else
		{
			s_Instance = this;
		}
	}
	
	/// <summary>
	/// Unity calls this when the component is destroyed; coroutines started on this object stop
	/// with it.
	/// </summary>
	void OnDestroy()
	{
		// Only the registered instance clears the static reference; a rejected second one leaves it.
		if ( s_Instance == this )
		{
			s_Instance = null;
		}
	}

	/// <summary>
	/// Starts only the pre-language stage, which caches the message and UI text tables. It can run
	/// before the main tables so that early screens can show messages.
	/// </summary>
	public void Init_PreTable()
	{
		StartCoroutine( Coroutin_LoadTable_Pre() );
	}

	/// <summary>
	/// The three coroutines run at the same time on this MonoBehaviour. The checker does nothing
	/// until the language and table coroutines have both finished and the pre stage has too.
	/// Calling this twice would start duplicate coroutines that write the same fields.
	/// </summary>
	public void Init_MainTable()
	{
		StartCoroutine( Coroutin_LoadTable_Language() );
		StartCoroutine( Coroutin_LoadTable_Table() );
		StartCoroutine( Coroutin_CheckTable() );
	}
	
	/// <summary>
	/// Reloads only the pre-language and language text trees; the config tables stay cached. The
	/// steps keep their order for a reason: flags are cleared first, then the cached trees are
	/// deleted, then async loads start, then this helper's coroutines restart to pick up the new
	/// table objects.
	/// </summary>
	public void ReLoadTable()
	{
		// Clearing these before the reload makes the restarted wait loops block until the new
		// trees arrive. Otherwise they would pass at once on the old true flags and cache the
		// tables that are about to be deleted.
		ShareComponent.PreLanguageLoadEnd = false;
		ShareComponent.LanguageLoadEnd    = false;
		
		ShareComponent.DeleteTableByFile( "Table/PreLanguageTree" );
		ShareComponent.DeleteTableByFile( "Table/LanguageTree" );

		StartCoroutine( ShareComponent.LoadPreLanguageAsync( "Table/PreLanguageTree" ) );
		StartCoroutine( ShareComponent.LoadLanguageAsync( "Table/LanguageTree" ) );

		// Setting these false makes IsAllReadyTable report false while text is reloading. Callers
		// polling it therefore wait instead of using fields that are being replaced.
		m_bPreLoadEnd      = false; 
		m_bLanguageLoadEnd = false;
		
		// These restarts re-run the LookupTable calls, so the cached text fields point at the
		// freshly loaded tables.
		StartCoroutine( Coroutin_LoadTable_Pre() );
		StartCoroutine( Coroutin_LoadTable_Language() );
	}
	
	/// <summary>
	/// First loading stage. It caches the message text and UI text tables used by GetMessageText,
	/// GetUIMessageText and GetRank2Color.
	/// </summary>
	IEnumerator Coroutin_LoadTable_Pre()
	{
		m_bPreLoadEnd = false;

		// In test mode this helper starts the load itself. Otherwise some other code must start
		// LoadPreLanguageAsync, or the wait loop below never ends.
		if( GUIControllerBase.IsTest )
		{
			StartCoroutine( ShareComponent.LoadPreLanguageAsync( "Table/PreLanguageTree" ) );
		}
		
		// yield return null resumes the coroutine on the next frame, so this checks the shared
		// flag once per frame without blocking the game.
		while( ShareComponent.PreLanguageLoadEnd == false )
		{			
			yield return null;
		}

		// A missing table is logged but loading goes on, and the ready flag is still raised at the
		// end. A later text lookup can then fail on that table's field.
		if ( ShareComponent.LookupTable( TABLE_TYPE.MESSAGE_TEXT, ref m_messageTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.UI_TEXT, ref m_uiTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		m_bPreLoadEnd = true;
	}
	
	/// <summary>
	/// Waits for all three stages, then runs the editor-only consistency check in CheckTable. It
	/// runs once per Init_MainTable call.
	/// </summary>
	IEnumerator Coroutin_CheckTable()
	{
		while( IsAllReadyTable == false )
		{			
			yield return null;
		}

		CheckTable();
	}
	
	/// <summary>
	/// Second loading stage. It caches the text tables behind name, description, tip, skill, area,
	/// dungeon, socket and bad-word lookups. The wait and log-and-continue pattern is the same as
	/// in the pre stage.
	/// </summary>
	IEnumerator Coroutin_LoadTable_Language()
	{
		m_bLanguageLoadEnd = false;

		// The test-mode shortcut starts loading the language tree; otherwise loading depends on
		// whoever else starts LoadLanguageAsync.
		if( GUIControllerBase.IsTest )
		{
			StartCoroutine( ShareComponent.LoadLanguageAsync( "Table/LanguageTree" ) );
		}
		
		while( ShareComponent.LanguageLoadEnd == false )
		{			
			yield return null;
		}

		if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_TEXT, ref m_itemTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.ACTOR_TEXT, ref m_actorTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.STATIC_TEXT, ref m_staticTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.TIP_TEXT, ref m_tipTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.JASO_TEXT, ref m_JasoTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.RECRUIT_TEXT, ref m_RecruitTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.WORK_TEXT, ref m_WorkTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.MISSION_TEXT, ref m_MissionTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.GOAL_TEXT, ref m_GoalTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.SKILL_TEXT, ref m_SkillTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_TEXT, ref m_AreaTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_TEXT, ref m_DungeonTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.BAD_WORD, ref m_BadWordTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.SOCKET_TEXT, ref m_SocketTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		// Raised after the last lookup regardless of earlier failures, so a true flag means the
		// stage ran, not that every field is set.
		m_bLanguageLoadEnd = true;
	}	
	
	/// <summary>
	/// Third loading stage. It caches the config data tables (items, units, works, skills,
	/// missions, goals, upgrades and others) from the config tree.
	/// </summary>
	IEnumerator Coroutin_LoadTable_Table()
	{
		m_bTableLoadEnd = false;

		// Test mode loads the config tree from here; in normal runs the shared component's
		// TableLoadEnd must be set by another caller.
		if( GUIControllerBase.IsTest )
		{
			StartCoroutine( ShareComponent.LoadTableAsync( "Table/ConfigTree" ) );
		}
		
		while( ShareComponent.TableLoadEnd == false )
		{			
			yield return null;
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_DATA, ref m_itemDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.WORK_DATA, ref m_workDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		// This is the same table ItemShopTable fetches again on every access; this field backs
		// ShopDataTable instead.
		if ( ShareComponent.LookupTable( TABLE_TYPE.SHOP_DATA, ref m_shopDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.HOUSE_UNIT, ref m_HouseUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.FIELD_UNIT, ref m_FieldUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.ARENA_UNIT, ref m_ArenaUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_UNIT, ref m_DungeonUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.RECRUIT_UNIT, ref m_RecruitUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.FARMING_UNIT, ref m_FarmingUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.FARMING_WORK, ref m_FarmingWorkTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.PRODUCE_UNIT, ref m_ProduceUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.PRODUCE_WORK, ref m_ProduceWorkTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.WORK_REWARD, ref m_WorkRewardTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.TRAINING_UNIT, ref m_TrainingUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.TRAINING_WORK, ref m_TrainingWorkTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.AVATAR_DATA, ref m_AvatarDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.MISSION_REWARD, ref m_MissionRewardTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.GOAL_ICON, ref m_GoalIconTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.SKILL_DATA, ref m_SkillDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.UNIT_ITEM, ref m_UnitItemTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.SKILL_UNIT, ref m_SkillUnitTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.EQUIPMENT_ITEM, ref m_EquipmentItemTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.MATERIAL_ITEM, ref m_MaterialItemTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.MISSION_DATA, ref m_MissionDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.GOAL_DATA, ref m_GoalDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.ICON_LIST, ref m_IconListTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.AVATAR_UPGRADE, ref m_AvatarUpgradeTable ) == false )
		{
			CDebugRule.Error();
		}

		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_AREA, ref m_DungeonAreaTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.MONEY_ITEM, ref m_MoneyItemTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.PRODUCT_DATA, ref m_ProductDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.UTILITY_ITEM, ref m_UtilityItemTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_LINK, ref m_ItemLinkTable ) == false )
		{
			CDebugRule.Error();
		}
				
		if ( ShareComponent.LookupTable( TABLE_TYPE.EQUIPMENT_ABILITY, ref m_EquipmentAbilityTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.TUTORIAL_DATA, ref m_TutorialDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.TICKET_ICON, ref m_ticketIconTable ) == false )
		{
			CDebugRule.Error();
		}

		if ( ShareComponent.LookupTable( TABLE_TYPE.SOCKET_LINK, ref m_SocketLinkTable ) == false )
		{
			CDebugRule.Error();
		}

		if ( ShareComponent.LookupTable( TABLE_TYPE.UPGRADE_WORK, ref m_UpgradeWorkTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.UPGRADE_MENU, ref m_UpgradeMenuTable ) == false )
		{
			CDebugRule.Error();
		}
		
		if ( ShareComponent.LookupTable( TABLE_TYPE.EXTRACT_WORK, ref m_ExtractWorkTable ) == false )
		{
			CDebugRule.Error();
		}
				
		// After this, IsTableLoadEnd is true and the table-data helpers below can be used.
		m_bTableLoadEnd = true;
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Cached table references. Each stays null until its loading coroutine reaches the matching
	/// LookupTable, so helpers that dereference them directly need IsAllReadyTable first.
	/// </summary>
	private	CItemDataTable						m_itemDataTable							= null;
	private	CItemTextTable						m_itemTextTable							= null;
	
	public	CItemDataTable						ItemDataTable							{ get { return m_itemDataTable; } }
	public	CItemTextTable						ItemTextTable							{ get { return m_itemTextTable; } }
	
	/// <summary>
	/// Reads the unit's sort type from the cached unit item table. An unknown unit index is logged
	/// and returns UST_UNKNOWN instead of throwing.
	/// </summary>
	public	UNIT_SORT_TYPE	GetUnitType( uint idxUnit )
	{
		CUnitItem		rEntity = null;
		if ( m_UnitItemTable.LookupData( idxUnit, ref rEntity ) == false )
		{
			CDebugRule.Error("GetUnitType() idxUnit:" + idxUnit);
			return UNIT_SORT_TYPE.UST_UNKNOWN;
		}
		
		return rEntity.SortType;
	}
	
	/// <summary>
	/// Further cached tables filled by the language and table coroutines; the public properties
	/// below expose each one read-only.
	/// </summary>
	private	CActorTextTable						m_actorTextTable						= null;
	private	CWorkDataTable						m_workDataTable							= null;
	private	CShopDataTable						m_shopDataTable							= null;
	private	CHouseUnitTable						m_HouseUnitTable						= null;
	private	CFieldUnitTable						m_FieldUnitTable						= null;
	private	CArenaUnitTable						m_ArenaUnitTable						= null;
	private	CDungeonUnitTable					m_DungeonUnitTable						= null;
	private	CRecruitUnitTable					m_RecruitUnitTable						= null;
	private	CRecruitTextTable					m_RecruitTextTable						= null;
	private	CFarmingUnitTable					m_FarmingUnitTable						= null;
	private	CFarmingWorkTable					m_FarmingWorkTable						= null;
	private	CWorkRewardTable					m_WorkRewardTable						= null;
	private	CWorkTextTable						m_WorkTextTable							= null;
	private	CTrainingUnitTable					m_TrainingUnitTable						= null;
	private	CTrainingWorkTable					m_TrainingWorkTable						= null;
	private	CAvatarDataTable					m_AvatarDataTable						= null;
	private	CMissionTextTable					m_MissionTextTable						= null;
	private	CMissionRewardTable					m_MissionRewardTable					= null;
	private	CGoalTextTable						m_GoalTextTable							= null;
	private	CGoalIconTable						m_GoalIconTable							= null;
	private	CSkillDataTable						m_SkillDataTable						= null;
	private	CSkillTextTable						m_SkillTextTable						= null;
	private	CAreaTextTable						m_AreaTextTable							= null;
	
	private	CProduceUnitTable					m_ProduceUnitTable						= null;
	private	CProduceWorkTable					m_ProduceWorkTable						= null;
	
	private	CUnitItemTable						m_UnitItemTable							= null;
	private	CSkillUnitTable						m_SkillUnitTable						= null;
	private	CEquipmentItemTable					m_EquipmentItemTable					= null;
	private	CMaterialItemTable					m_MaterialItemTable						= null;
	private	CMissionDataTable					m_MissionDataTable						= null;
	private	CGoalDataTable						m_GoalDataTable							= null;
	
	private	CIconListTable						m_IconListTable							= null;
	private	CAvatarUpgradeTable					m_AvatarUpgradeTable					= null;

	/// <summary>
	/// The message table and the UI text table share the CMessageTextTable type but come from
	/// different TABLE_TYPE entries. GetMessageText and GetUIMessageText each read their own table.
	/// </summary>
	private	CMessageTextTable					m_messageTextTable						= null;									//!< MESSAGE TEXT
	private	CMessageTextTable					m_uiTextTable							= null;									//!< MESSAGE TEXT
	private	CBadWordTable						m_BadWordTable							= null;
	private	CStaticTextTable					m_staticTextTable						= null;
	private	CTipTextTable						m_tipTextTable							= null;
	private	CJasoTextTable						m_JasoTextTable							= null;	
	private	CDungeonTextTable					m_DungeonTextTable						= null;
	private	CDungeonAreaTable					m_DungeonAreaTable						= null;
	
	private	CMoneyItemTable						m_MoneyItemTable						= null;
	private	CProductDataTable					m_ProductDataTable						= null;
	private	CUtilityItemTable					m_UtilityItemTable						= null;
	private	CItemLinkTable						m_ItemLinkTable							= null;
	private	CEquipmentAbilityTable				m_EquipmentAbilityTable					= null;
	private	CTutorialDataTable					m_TutorialDataTable						= null;
	private CTicketIconTable					m_ticketIconTable						= null;
	private	CSocketLinkTable					m_SocketLinkTable						= null;
	private	CSocketTextTable					m_SocketTextTable						= null;

	private CUpgradeWorkTable					m_UpgradeWorkTable						= null;
	private CUpgradeMenuTable					m_UpgradeMenuTable						= null;
	private CExtractWorkTable					m_ExtractWorkTable						= null;
	
	public	CActorTextTable						ActorTextTable							{ get { return m_actorTextTable;						} }
	public	CWorkDataTable						WorkDataTable							{ get { return m_workDataTable;							} }
	public	CShopDataTable						ShopDataTable							{ get { return m_shopDataTable;							} }
	public	CHouseUnitTable						HouseUnitTable							{ get { return m_HouseUnitTable;						} }
	public	CFieldUnitTable						FieldUnitTable							{ get { return m_FieldUnitTable;						} }
	public	CArenaUnitTable						ArenaUnitTable							{ get { return m_ArenaUnitTable;						} }
	public	CDungeonUnitTable					DungeonUnitTable						{ get { return m_DungeonUnitTable;						} }
	public	CRecruitUnitTable					RecruitUnitTable						{ get { return m_RecruitUnitTable;						} }
	public	CRecruitTextTable					RecruitTextTable						{ get { return m_RecruitTextTable;						} }
	public	CFarmingUnitTable					FarmingUnitTable						{ get { return m_FarmingUnitTable;						} }
	public	CFarmingWorkTable					FarmingWorkTable						{ get { return m_FarmingWorkTable;						} }
	
	public	CProduceUnitTable					ProduceUnitTable						{ get { return m_ProduceUnitTable;						} }
	public	CProduceWorkTable					ProduceWorkTable						{ get { return m_ProduceWorkTable;						} }
	
	public	CWorkRewardTable					WorkRewardTable							{ get { return m_WorkRewardTable;						} }
	public	CWorkTextTable						WorkTextTable							{ get { return m_WorkTextTable;							} }
	public	CTrainingUnitTable					TrainingUnitTable						{ get { return m_TrainingUnitTable;						} }
	public	CTrainingWorkTable					TrainingWorkTable						{ get { return m_TrainingWorkTable;						} }
	public	CAvatarDataTable					AvatarDataTable							{ get { return m_AvatarDataTable;						} }
	public	CMissionTextTable					MissionTextTable						{ get { return m_MissionTextTable;						} }
	public	CGoalTextTable						GoalTextTable							{ get { return m_GoalTextTable;							} }
	public	CMissionRewardTable					MissionRewardTable						{ get { return m_MissionRewardTable;					} }
	public	CGoalIconTable						GoalIconTable							{ get { return m_GoalIconTable;							} }
	public	CSkillDataTable						SkillDataTable							{ get { return m_SkillDataTable;						} }
	public	CSkillTextTable						SkillTextTable							{ get { return m_SkillTextTable;						} }
	public	CAreaTextTable						AreaTextTable							{ get { return m_AreaTextTable;							} }
	
	public	CMessageTextTable					MessageTextTable						{ get { return m_messageTextTable;						} }
	public	CMessageTextTable					UITextTable								{ get { return m_uiTextTable;							} }
	public	CBadWordTable						BadWordTable							{ get { return m_BadWordTable;							} }	
	public	CStaticTextTable					StaticTextTable							{ get { return m_staticTextTable; 						} }
	public	CTipTextTable						TipTextTable							{ get { return m_tipTextTable;							} }
	public	CJasoTextTable						JasoTextTable							{ get { return m_JasoTextTable;							} }
	
	public	CUnitItemTable						UnitItemTable							{ get { return m_UnitItemTable;							} }
	public	CSkillUnitTable						SkillUnitTable							{ get { return m_SkillUnitTable;						} }
	public	CEquipmentItemTable					EquipmentItemTable						{ get { return m_EquipmentItemTable;					} }
	public	CMaterialItemTable					MaterialItemTable						{ get { return m_MaterialItemTable;						} }
	public	CMissionDataTable					MissionDataTable						{ get { return m_MissionDataTable;						} }
	public	CGoalDataTable						GoalDataTable							{ get { return m_GoalDataTable;							} }
	public	CIconListTable						IconListTable							{ get { return m_IconListTable;							} }
	public	CAvatarUpgradeTable					AvatarUpgradeTable						{ get { return m_AvatarUpgradeTable;					} }
	public	CDungeonTextTable					DungeonTextTable						{ get { return m_DungeonTextTable;						} }
	public	CDungeonAreaTable					DungeonAreaTable						{ get { return m_DungeonAreaTable;						} }
	public	CMoneyItemTable						MoneyItemTable							{ get { return m_MoneyItemTable;						} }
	public	CProductDataTable					ProductDataTable						{ get { return m_ProductDataTable;						} }
	public	CUtilityItemTable					UtilityItemTable						{ get { return m_UtilityItemTable;						} }
	public	CItemLinkTable						ItemLinkTable							{ get { return m_ItemLinkTable;							} }
	public	CEquipmentAbilityTable				EquipmentAbilityTable					{ get { return m_EquipmentAbilityTable;					} }
	public	CTutorialDataTable					TutorialDataTable						{ get { return m_TutorialDataTable;						} }
	public	CTicketIconTable					TicketIconTable							{ get { return m_ticketIconTable;						} }
	public	CSocketLinkTable					SocketLinkTable							{ get { return m_SocketLinkTable;						} }
	public	CSocketTextTable					SocketTextTable							{ get { return m_SocketTextTable;						} }
	
	public	CUpgradeWorkTable					UpgradeWorkTable						{ get { return m_UpgradeWorkTable;						} }
	public	CUpgradeMenuTable					UpgradeMenuTable						{ get { return m_UpgradeMenuTable;						} }
	public	CExtractWorkTable					ExtractWorkTable						{ get { return m_ExtractWorkTable;						} }
	
	/// <summary>
	/// Returns the actor text name for a kind index. A missing entry is logged and gives a fixed
	/// placeholder string, so callers always receive non-null text.
	/// </summary>
	public	string GetNpcName( uint idxKind )
	{
		CActorText		rEntity = null;
		if ( m_actorTextTable.LookupData( idxKind, ref rEntity ) == false )
		{
			CDebugRule.Error("GetNpcName() idxKind:" + idxKind);			
			return "Unkown";
		}
		
		return rEntity.Name;
	}
	
	public bool LookupProductItemAndCount( uint idxWork, ref uint rProduceItemIndex, ref int nCount )
	{
		CWorkData		rEntity = null;
		if ( m_workDataTable.LookupData( idxWork, ref rEntity ) == false )
		{
			CDebugRule.Error("GetProductItem() idxWork:" + idxWork);			
			return false;
		}
		
		return true;
	}
	
	public	bool IsWorkableNpc( uint idxNpc )
	{
		return false;
	}

	/// <summary>
	/// Falls back to the index digits when no static text exists. For example, a missing 1234 shows
	/// as "1234", which makes gaps visible on screen.
	/// </summary>
	public	string GetStaticText( uint idxMessage )
	{
		CStaticText	rEntity = null;
		if( m_staticTextTable.LookupData( idxMessage, ref rEntity ) == true )
		{
			return rEntity.Text;
		}
		
		return idxMessage.ToString();		
	}

	/// <summary>
	/// Missing UI text is shown with a "UI : " prefix, for example "UI : 42" for index 42. This
	/// tells it apart from fallbacks out of the message table.
	/// </summary>
	public	string GetUIMessageText( uint idxMessage )
	{
		CMessageText rEntity	= null;
		if ( m_uiTextTable.LookupData( idxMessage, ref rEntity ) == true )
		{
			return rEntity.Text;
		}
		
		return "UI : " + idxMessage.ToString();
	}
	
	/// <summary>
	/// Plain message lookup; it is also the source of the rank color format strings in
	/// GetRank2Color. The fallback is the bare index.
	/// </summary>
	public	string GetMessageText( uint idxMessage )
	{
		CMessageText rEntity	= null;
		if ( m_messageTextTable.LookupData( idxMessage , ref rEntity ) == true )
		{
			return	rEntity.Text;
		}
		
		return idxMessage.ToString();
	}
	
	/// <summary>
	/// Reads the sort type from the item data table and returns IST_UNKNOWN for indexes that have
	/// no row. IsNumberItem and IsEquipmentItem build on it.
	/// </summary>
	public ITEM_SORT_TYPE GetItemSortType( uint idxItem )
	{
		CItemData rItem = null;
		if ( ItemDataTable.LookupData( idxItem, ref rItem ) == true )
		{
			return rItem.SortType;
		}
		
		return ITEM_SORT_TYPE.IST_UNKNOWN;
	}
	
	/// <summary>
	/// Only material and utility items count as numbered; equipment, unknown and all other sort
	/// types return false.
	/// </summary>
	public	bool IsNumberItem( uint idxItem )
	{
		ITEM_SORT_TYPE	eSortType	= GetItemSortType( idxItem );
		switch ( eSortType )
		{
		case ITEM_SORT_TYPE.IST_MATERIAL:
		case ITEM_SORT_TYPE.IST_UTILITY:
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Uses the sort type carried by the client item itself, with no table lookup, unlike the index
	/// overload below.
	/// </summary>
	public	bool IsEquipmentItem( CClientItem rItem )
	{
		return rItem.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT;
	}
	
	public	bool IsEquipmentItem( uint idxItem )
	{
		ITEM_SORT_TYPE	eSortType = GetItemSortType( idxItem );
		return eSortType == ITEM_SORT_TYPE.IST_EQUIPMENT;
	}
	
	/// <summary>
	/// Returns the equipment's level limit. Non-equipment or unknown indexes yield 0, meaning no
	/// requirement.
	/// </summary>
	public	int GetItemLevel( uint idxItem )
	{
		CEquipmentItem rEquipmentItem = null;
		if ( EquipmentItemTable.LookupData( idxItem, ref rEquipmentItem ) == true )
		{
			return	rEquipmentItem.LimitLevel;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Puts the grade letter from GradeToString into a fixed message format through UIHelper.STR.
	/// An item with no equipment row still produces text, with grade letter "N".
	/// </summary>
	public	string GetItemGradeDescription( uint idxItem )
	{
		GRADE_TYPE 		gradeType			= GRADE_TYPE.GRADE_UNKNOWN;
		CEquipmentItem	rEquipmentItem		= null;
		if ( EquipmentItemTable.LookupData( idxItem, ref rEquipmentItem ) == true )
		{
			gradeType = rEquipmentItem.GradeType;
		}
		
		return UIHelper.STR( 410700001U, GradeToString( gradeType ) );
	}
	
	/// <summary>
	/// Unlike GetItemGradeDescription, this reports a missing equipment row by returning false. In
	/// that case gradeType keeps the caller's value.
	/// </summary>
	public	bool LookupItemGrade( uint idxItem, ref GRADE_TYPE gradeType )
	{
		CEquipmentItem	rEquipmentItem		= null;
		if ( EquipmentItemTable.LookupData( idxItem, ref rEquipmentItem ) == true )
		{
			gradeType	= rEquipmentItem.GradeType;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Unit names live in the item text table keyed by the unit index; a missing entry returns the
	/// index as text.
	/// </summary>
	public	string	GetUnitName( uint idxUnit )
	{
		CItemText	rEntity = null;
		if ( ItemTextTable.LookupData( idxUnit, ref rEntity ) == true )
		{
			return	rEntity.Name;
		}

		return	idxUnit.ToString();
	}
	
	/// <summary>
	/// Shortcut with level 0 and IRT_NORMAL. As a result, the rank color comes from the item text's
	/// Step value.
	/// </summary>
	public	string	GetItemName( uint idxItem )
	{
		return GetItemName( idxItem, 0, ITEM_RANK_TYPE.IRT_NORMAL );
	}
		
	/// <summary>
	/// Appends the count only for more than one. For example "Potion" with 5 becomes "Potion(5)",
	/// while 1 or 0 leaves the name alone. The name already carries the rank color formatting.
	/// </summary>
	public	string	GetItemName( uint idxItem, int nNumber )
	{
		string	rItemName = GetItemName( idxItem );
		if ( nNumber > 1 )
		{
			return string.Format( "{0}({1})", rItemName, nNumber );
		}
		
		return rItemName;
	}

	public	string	GetItemName( CClientItem rItem )
	{
		return GetItemName( rItem.ItemIndex, rItem.Level, rItem.RankType );
	}
	
	public	string	GetItemName( CItemBundle itemBundle )
	{
		return GetItemName( itemBundle.ItemIndex, itemBundle.Level, itemBundle.RankType );
	}

	/// <summary>
	/// Builds the display name in two steps: an enhancement prefix, then rank coloring. Level 3 on
	/// "Sword" gives "+3 Sword", and level 0 or below adds no prefix. IRT_NORMAL is treated as "not
	/// given", so the rank is taken from the item text's Step value. The rank's format string, from
	/// GetRank2Color, receives the name as {0}.
	/// </summary>
	public	string	GetItemName( uint idxItem, int level, ITEM_RANK_TYPE eRankType )
	{
		CItemText	rItemText = null;
		if ( ItemTextTable.LookupData( idxItem, ref rItemText ) == false )
		{
			return	idxItem.ToString();
		}
		
		string	rItemName = rItemText.Name;
		if ( level > 0 )
		{
			rItemName = string.Format("+{0} {1}", level, rItemName );
		}
		
		if ( eRankType == ITEM_RANK_TYPE.IRT_NORMAL )
		{
			eRankType = (ITEM_RANK_TYPE)rItemText.Step;
		}
		
		// The rank value indexes a 7-entry array in GetRank2Color, so Step or rank values outside
		// 0 to 6 throw there.
		string	rRank2Color = GetRank2Color( (int)eRankType );
		return string.Format(rRank2Color, rItemName );
	}
	
	/// <summary>
	/// Returns the item text description and, for weapons, armor and helmets, fills its
	/// placeholders from the equipment ability row. Weapons supply nKAP and nKMP as {0} and {1};
	/// armor and helmets supply nKDP as {0}. Non-equipment items, other slot types and any failed
	/// inner lookup fall through to the unformatted description.
	/// </summary>
	public	string			GetItemDescription( uint idxItem )
	{	
		CItemText	rEntity = null;
		if ( ItemTextTable.LookupData( idxItem, ref rEntity ) == true )
		{
			CItemData			rItemData			= null;
			if( ItemDataTable.LookupData( idxItem, ref rItemData ) == true && rItemData.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT )
			{
				CEquipmentItem	rEquipmentItem		= null;
				if ( EquipmentItemTable.LookupData( idxItem, ref rEquipmentItem ) == true )
				{
					CItemLink			rItemLink	= null;
					// The item link row is only checked for existence here; its contents are not
					// read. A missing link skips formatting and logs.
					if ( ItemLinkTable.LookupData( idxItem, ref rItemLink ) == true )
					{
						if ( rEquipmentItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON )
						{
							// The ability row is found through an index derived from the item
							// index by CItemFactor.AbilityIndex, not through the item index
							// itself.
							uint					idxAbility			= CItemFactor.AbilityIndex( idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT );
							CEquipmentAbility		rEquipmentAbility	= null;
							if ( EquipmentAbilityTable.LookupData( idxAbility, ref rEquipmentAbility ) == true )
							{
								return	string.Format( rEntity.Description, rEquipmentAbility.nKAP, rEquipmentAbility.nKMP );
							}
							else
							{
								CDebugRule.Error("EquipmentAbilityTable : idxItem : " +  idxItem );	
							}
						}
						else if ( rEquipmentItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR
						|| 		rEquipmentItem.SlotType == EQUIP_TYPE.EQUIP_HELMET )
						{
							uint					idxAbility			= CItemFactor.AbilityIndex( idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT );
							CEquipmentAbility		rEquipmentAbility	= null;
							if ( EquipmentAbilityTable.LookupData( idxAbility, ref rEquipmentAbility ) == true )
							{
								return	string.Format( rEntity.Description, rEquipmentAbility.nKDP );							
							}
							else
							{
								CDebugRule.Error("EquipmentAbilityTable : idxItem : " +  idxItem );	
							}
						}
					}
					else
					{
						CDebugRule.Error("ItemLinkTable : idxItem : " +  idxItem );	
					}	
				}
				else
				{
					CDebugRule.Error();
				}
			}
			
			return	rEntity.Description;
		}
		
		return	idxItem.ToString();
	}
	
	/// <summary>
	/// Same placeholder scheme as the index overload, but the values come from the client item's
	/// own CalcKAP, CalcKMP and CalcKDP. Item level and sockets can therefore be reflected, and no
	/// ability table lookup is needed.
	/// </summary>
	public	string			GetItemDescription_Long( CClientItem rItem )
	{
		CItemText	rEntity = null;
		if ( ItemTextTable.LookupData( rItem.ItemIndex, ref rEntity ) == true )
		{
			if ( rItem.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT )
			{
				if ( rItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON )
				{
					return	string.Format( rEntity.Description, rItem.CalcKAP (), rItem.CalcKMP () );
				}
				else if ( rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR
				|| 	rItem.SlotType == EQUIP_TYPE.EQUIP_HELMET )
				{
					return	string.Format( rEntity.Description, rItem.CalcKDP () );							
				}
			}

			return	rEntity.Description;
		}
		
		return	rItem.ItemIndex.ToString();
	}

	/// <summary>
	/// Reads the second description field through the registered instance. A missing entry logs and
	/// gives an empty string rather than the index.
	/// </summary>
	public	string			GetItemDescription2( uint idxItem )
	{
		CItemText	rItemText	= null;
		if ( instance.ItemTextTable.LookupData( idxItem, ref rItemText ) == false )
		{
			CDebugRule.Error();
			return	string.Empty;	
		}
		
		return	rItemText.Description2;
	}
	
	/// <summary>
	/// Converts the client item into a bundle with index, level and number, then copies its socket
	/// list so the bundle overload can add socket bonuses to each stat.
	/// </summary>
	public	string			GetItemDescription( CClientItem rItem )
	{
		CItemBundle		rItemBundle = new CItemBundle( rItem.ItemIndex, rItem.Level, rItem.Number );
		CDebugRule.Assert( "UITableHelper::GetItemDescription(rItemBundle != null)", rItemBundle != null );
		
		rItemBundle.SocketList.AddRange( rItem.SocketList );
		string	rSocketDescription = GetItemDescription( rItemBundle );
		return rSocketDescription;
	}
	
	/// <summary>
	/// Builds a multi-line stat summary for equipment and colors it with a fixed color tag. Missing
	/// item data gives an empty string. Non-equipment, a missing equipment row and unlisted slot
	/// types all fall back to the plain index-based description.
	/// </summary>
	public	string			GetItemDescription( CItemBundle rItem )
	{
		string			strMessage		= string.Empty;
		
		CItemData		rItemData		= null;
		if( instance.ItemDataTable.LookupData( rItem.ItemIndex, ref rItemData ) == false )
		{
			CDebugRule.Error();
			return strMessage;
		}
		
		if( rItemData.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT )
		{
			return	GetItemDescription( rItem.ItemIndex );
		}
		
		CEquipmentItem	rEquipmentItem	= null;
		if ( instance.EquipmentItemTable.LookupData( rItem.ItemIndex, ref rEquipmentItem ) == false )
		{
			CDebugRule.Error();
			return	GetItemDescription( rItem.ItemIndex );
		}
		
		switch( rEquipmentItem.SlotType )
		{
		// Helmets, armor and weapons share one routine. Eight stats are each totalled as base item
		// value plus every socket's contribution, and a stat gets a line only when its total is
		// positive.
		case EQUIP_TYPE.EQUIP_HELMET:				// 헬멧방어구
		case EQUIP_TYPE.EQUIP_ARMOR:				// 갑옷방어구
		case EQUIP_TYPE.EQUIP_WEAPON:				// 주무기
			{
				bool	bAddString	= false;
				// Only KAP, KMP and KDP use the item level; the later stats take only the item
				// index. For example, base KAP 10 plus sockets adding 2 and 3 gives a total of 15
				// for the first line.
				int		nCalc		= CItemFactor.CalcKAP( rItem.ItemIndex, rItem.Level );
				// Empty socket slots are summed as well; the zero index goes to CSocketFactor like
				// any other.
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKAP( aSocket );
				}
				
				if( nCalc > 0 )
				{
					strMessage	+= UIHelper.STR( 400010001U, nCalc );
					bAddString	= true;
				}
				
				nCalc		= CItemFactor.CalcKMP( rItem.ItemIndex, rItem.Level );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKMP( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						// The verbatim literal adds a backslash followed by n, not a newline
						// character. The separator is written only when an earlier stat line
						// exists, so the text never starts with it.
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010002U, nCalc );
					bAddString	= true;
				}
				
				nCalc		= CItemFactor.CalcKDP( rItem.ItemIndex, rItem.Level );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKDP( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010003U, nCalc );
					bAddString	= true;
				}
				
				nCalc		= CItemFactor.CalcKH( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKH( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010023U, nCalc );
					bAddString	= true;
				}

				nCalc		= CItemFactor.CalcKAR( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKAR( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010011U, nCalc );
					bAddString	= true;
				}

				nCalc		= CItemFactor.CalcKER( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKER( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010012U, nCalc );
					bAddString	= true;
				}

				nCalc		= CItemFactor.CalcKCR( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKCR( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010013U, nCalc );
					bAddString	= true;
				}

				nCalc		= CItemFactor.CalcKB( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKB( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010014U, nCalc );
					bAddString	= true;
				}

				nCalc		= CItemFactor.CalcKSD( rItem.ItemIndex );
				foreach ( uint aSocket in rItem.SocketList )
				{
					nCalc += CSocketFactor.CalcKSD( aSocket );
				}
				
				if( nCalc > 0 )
				{
					if( bAddString == true )
					{
						strMessage	+= @"\n";
					}
					
					strMessage	+= UIHelper.STR( 400010015U, nCalc );
					bAddString	= true;
				}
			}
			break;
			
		// Shields always get both lines, even with zero values. They use base values only, with no
		// level and no socket bonuses.
		case EQUIP_TYPE.EQUIP_SHIELD:				// 방패방어구
			strMessage	+= UIHelper.STR( 400010014U, CItemFactor.CalcKB( rItem.ItemIndex ) );
			strMessage	+= @"\n";
			strMessage	+= UIHelper.STR( 400010015U, CItemFactor.CalcKSD( rItem.ItemIndex ) );
			break;
			
		default:
			return	GetItemDescription( rItem.ItemIndex );
		}
		
		// Only the equipment branches get here; the fallback returns above leave their text
		// uncolored.
		return UIString.Color.Func_AddColor( strMessage, "[D2B464]" );
	}
	
	/// <summary>
	/// Two-step lookup: the skill's unit row, then the entry for the given level. A missing skill
	/// or level yields 0.
	/// </summary>
	public	uint	GetWorkIndexBySkill( uint idxSkill, int uLevel )
	{
		CSkillUnit		rSkillUnit	= null;
		if ( SkillUnitTable.LookupData( idxSkill, ref rSkillUnit ) == true )
		{
			uint	rIndex	= 0;
			if ( rSkillUnit.LookupData( uLevel, ref rIndex ) == true )
			{
				return rIndex;
			}
		}
		return 0;
	}
	
	
	/// <summary>
	/// Reads the required avatar level from the skill work table, which is fetched from the shared
	/// component on each call. rNeedAvatarLevel is written only on success.
	/// </summary>
	public	bool	LookupNeedAvatarLevelBySkillWork( uint idxSkillUpgradeWork, ref int rNeedAvatarLevel )
	{
		CSkillWorkTable	rSkillWorkTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.SKILL_WORK, ref rSkillWorkTable ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		CSkillWork		rSkillWork		= null;
		if ( rSkillWorkTable.LookupData( idxSkillUpgradeWork , ref rSkillWork ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		rNeedAvatarLevel	= rSkillWork.Level;
		return 	true;
	}
	
	/// <summary>
	/// True when the avatar upgrade table has no row for this kind, meaning no further upgrade is
	/// listed.
	/// </summary>
	public	bool	IsFinishAvatarUpgrade( uint idxKind )
	{
		CAvatarUpgrade	rEntity = null;
		return !instance.AvatarUpgradeTable.LookupData( idxKind, ref rEntity );		
	}
	
	/// <summary>
	/// Reports the cost of entering an area. The area's sort type selects the dungeon, field or
	/// arena work table, and that table is keyed by the same area index.
	/// </summary>
	public	bool LookupEnergyForGotoArea (
		uint							idxArea,
		ref AREA_SORT_TYPE				eSortType,
		ref int							uEp,		// 소모 피로도
		ref int							uGold,		// 해당 던전에 들어가기 위한 비용 : Gold
		ref int							uGem,	// 해당 던전에 들어가기 위한 비용 : Gem
		ref CItemBundle					itemBundle
	)
	{
		// Area Table을 읽어 들인다.
		CAreaDataTable	rAreaDataTable	= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_DATA, ref rAreaDataTable ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		CAreaData		rAreaData		= null;
		if ( rAreaDataTable.LookupData( idxArea, ref rAreaData ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		// The sort type is written before the branch lookups, so the caller sees it even when a
		// later lookup fails.
		eSortType	= rAreaData.SortType;
		switch( eSortType )
		{
		case AREA_SORT_TYPE.RST_DUNGEON:
			{
				CDungeonWorkTable	rDungeonWorkTable	= null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_WORK, ref rDungeonWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CDungeonWork		rDungeonWork		= null;
				if ( rDungeonWorkTable.LookupData( idxArea, ref rDungeonWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				uEp						= rDungeonWork.Ep;
				// Gold and gem are set only when a navigate price exists. Otherwise the caller's
				// initial values stay, so callers should start them at 0.
				if ( rDungeonWork.NavigatePrice != null )
				{
					uGold					= rDungeonWork.NavigatePrice.Gold;
					uGem				= rDungeonWork.NavigatePrice.Gem;
				}
				
				// The bundle reference is copied as given, so it may be null when the work row has
				// none.
				itemBundle = rDungeonWork.ItemBundle;
			}
			break;
		case AREA_SORT_TYPE.RST_FIELD:
			{
				CFieldWorkTable		rFieldWorkTable		= null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.FIELD_WORK, ref rFieldWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CFieldWork			rFieldWork			= null;
				if ( rFieldWorkTable.LookupData( idxArea, ref rFieldWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				uEp						= rFieldWork.Ep;
				if ( rFieldWork.NavigatePrice != null )
				{
					uGold					= rFieldWork.NavigatePrice.Gold;
					uGem				= rFieldWork.NavigatePrice.Gem;
				}
				
				itemBundle	= rFieldWork.ItemBundle;
			}
			break;
		case AREA_SORT_TYPE.RST_ARENA:
			{
				CArenaWorkTable		rArenaWorkTable		= null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.ARENA_WORK, ref rArenaWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CArenaWork			rArenaWork			= null;
				if ( rArenaWorkTable.LookupData( idxArea, ref rArenaWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				uEp						= rArenaWork.Ep;
				if ( rArenaWork.NavigatePrice != null )
				{
					uGold					= rArenaWork.NavigatePrice.Gold;
					uGem					= rArenaWork.NavigatePrice.Gem;
				}
				
				itemBundle = rArenaWork.ItemBundle;
			}
			break;
		default:
			// Any other area kind is logged by name and reported as a failure.
			return CDebugRule.ErrorReturn( rAreaData.SortType.ToString(), false );
		}
		
		return true;
	}
	
	/// <summary>
	/// Combines the goal description with its progress text, for example "Collect herbs (2/5)". A
	/// missing goal text logs and returns an empty string.
	/// </summary>
	public	string GetGoalText( CClientGoal rGoal )
	{
		uint				idxGoal			= rGoal.GoalIndex;		
		CGoalText			rGoalText		= null;
		if ( instance.GoalTextTable.LookupData( idxGoal, ref rGoalText ) == false )
		{
			CDebugRule.Error( "GoalTextTable Error : idxGoal : " + idxGoal );
			return string.Empty;
		}

		string				strCountText	= string.Empty;
		string				rGoalCountText	= GetGoalCountText( idxGoal, rGoal.Step, rGoal.IsComplete );
		if ( string.IsNullOrEmpty( rGoalCountText ) == false )
		{
			// The goal description is printed only when a count text exists; an empty count leaves
			// the whole result empty.
			strCountText = string.Format("{0} ({1})", rGoalText.Description, rGoalCountText );
		}
		
		return strCountText;
	}
	
	/// <summary>
	/// Returns a completion word when forced, otherwise a "step/target" count from the sub-table
	/// for the goal's type. Step 2 with a target Number of 5 gives "2/5".
	/// </summary>
	public	string GetGoalCountText ( uint idxGoal, int nStep, bool bForceComplete )
	{
		if ( bForceComplete == true )
		{
			return UIHelper.STR( 400060014U ); // 완료
		}
		
		string			strCountText		= string.Empty;
		CGoalData		rGoalData			= null;
		if ( instance.GoalDataTable.LookupData( idxGoal, ref rGoalData ) == true )
		{
			switch ( rGoalData.GoalType )
			{
			case GOAL_TYPE.GOAL_ITEM_GAIN:
				{
					CItemGoalTable	rItemGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_GOAL, ref rItemGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CItemGainGoal	rItemGainGoal		= null;
					// The sub-table is keyed by goal index. If no matching record exists the count
					// text stays empty, and GetGoalText then returns empty for this goal.
					if ( rItemGoalTable.LookupItemGain( idxGoal, ref rItemGainGoal ) == true )
					{
						strCountText = string.Format("{0}/{1}", nStep, rItemGainGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_ITEM_UNSEAL:
				{
					CItemGoalTable		rItemGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_GOAL, ref rItemGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CItemUnsealGoal	rItemUnsealGoal		= null;
					if ( rItemGoalTable.LookupItemUnseal( idxGoal, ref rItemUnsealGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rItemUnsealGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_ITEM_BUY:
				{
					CItemGoalTable		rItemGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.ITEM_GOAL, ref rItemGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CItemTradeGoal		rItemTradeGoal		= null;
					if ( rItemGoalTable.LookupItemBuy( idxGoal, ref rItemTradeGoal ) == true )
					{
						strCountText = string.Format("{0}/{1}", nStep, rItemTradeGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_WORK_HARVEST:
				{
					CWorkGoalTable		rWorkGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.WORK_GOAL, ref rWorkGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CWorkHarvestGoal	rWorkHarvestGoal	= null;
					if ( rWorkGoalTable.LookupWorkHarvest( idxGoal, ref rWorkHarvestGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rWorkHarvestGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_WORK_END:
				{
					CWorkGoalTable		rWorkGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.WORK_GOAL, ref rWorkGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CWorkEndGoal		rWorkEndGoal		= null;
					if ( rWorkGoalTable.LookupWorkEnd( idxGoal, ref rWorkEndGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rWorkEndGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_UNIT_GAIN:
				{
					CUnitGoalTable		rUnitGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.UNIT_GOAL, ref rUnitGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CUnitGainGoal		rUnitGainGoal		= null;
					if ( rUnitGoalTable.LookupUnitGain( idxGoal, ref rUnitGainGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rUnitGainGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_UNIT_SETUP:
				{
					CUnitGoalTable		rUnitGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.UNIT_GOAL, ref rUnitGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CUnitSetupGoal		rUnitSetupGoal		= null;
					if ( rUnitGoalTable.LookupUnitSetup( idxGoal, ref rUnitSetupGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rUnitSetupGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_MOB_HITTING:
				{
					CDutyGoalTable		rDutyGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.DUTY_GOAL, ref rDutyGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CMobHittingGoal		rMobHittingGoal		= null;
					if ( rDutyGoalTable.LookupMobHitting( idxGoal, ref rMobHittingGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rMobHittingGoal.Number );
					}				
				}
				break;

			case GOAL_TYPE.GOAL_MOB_HUNTING:
				{
					CDutyGoalTable		rDutyGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.DUTY_GOAL, ref rDutyGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CMobHuntingGoal		rMobHuntingGoal		= null;
					if ( rDutyGoalTable.LookupMobHunting( idxGoal, ref rMobHuntingGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rMobHuntingGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_AREA_HUNTING:
				{
					CDutyGoalTable		rDutyGoalTable		= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.DUTY_GOAL, ref rDutyGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CAreaHuntingGoal	rAreaHuntingGoal	= null;
					if ( rDutyGoalTable.LookupAreaHunting( idxGoal, ref rAreaHuntingGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rAreaHuntingGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_FRIEND_INVITE:
				{
					CCommunityGoalTable	rCommunityGoalTable	= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.COMMUNITY_GOAL, ref rCommunityGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CFriendInviteGoal	rFriendInviteGoal	= null;
					if ( rCommunityGoalTable.LookupFriendInvite( idxGoal, ref rFriendInviteGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rFriendInviteGoal.Number );
					}				
				}
				break;
				
			case GOAL_TYPE.GOAL_FRIEND_ADD:
				{
					CCommunityGoalTable	rCommunityGoalTable	= null;
					if ( ShareComponent.LookupTable( TABLE_TYPE.COMMUNITY_GOAL, ref rCommunityGoalTable ) == false )
					{
						CDebugRule.Error();
					}
					
					CFriendAddGoal		rFriendAddGoal		= null;
					if ( rCommunityGoalTable.LookupFriendAdd( idxGoal, ref rFriendAddGoal ) == true )
					{
						strCountText	= string.Format("{0}/{1}", nStep, rFriendAddGoal.Number );
					}				
				}
				break;
				
			// Goal types with no counted target get a status word instead of an n/m count.
			default:
				if ( bForceComplete == true )
				{
					strCountText = UIHelper.STR( 400060014U ); // 완료
				}
				else
				{
					strCountText = UIHelper.STR( 400060013U ); // 미완료
				}
				break;
			}
		}
		
		// Empty when the goal has no goal data row or its sub-record is missing.
		return strCountText;
	}
	
	/// <summary>
	/// Items without text, or with an empty sound path, use the default UI click sound path.
	/// </summary>
	public	string	GetItemSound( uint idxItem )
	{
		CItemText rItemText = null;
		if ( ItemTextTable.LookupData( idxItem, ref rItemText ) == true )
		{
			if( string.IsNullOrEmpty( rItemText.SoundPath ) == false )
			{
				return rItemText.SoundPath;
			}
		}
		
		return	"Sound/FX/UI/Click";
	}
	
	/// <summary>
	/// Delegates the random choice to the tip table. A null pick gives an empty string, which
	/// callers can treat as "no tip".
	/// </summary>
	public	string	GetTipRandom()
	{
		CTipText	rEntity = m_tipTextTable.RandomTip;
		if ( rEntity != null )
		{
			return	rEntity.Tip;
		}
		
		return	string.Empty;
	}
	
	/// <summary>
	/// Returns the unit's role from the cached unit item table, or URT_UNKNOWN without logging when
	/// the index is absent.
	/// </summary>
	public	UNIT_ROLE_TYPE		GetUnitRoleType( uint idxItem )
	{
		CUnitItem	rEntity	= null;
		if ( UnitItemTable.LookupData( idxItem, ref rEntity ) == false )
		{
			return UNIT_ROLE_TYPE.URT_UNKNOWN;
		}
		
		return rEntity.RoleType;
	}
	
	/// <summary>
	/// Fills price, level and energy requirements from the table that matches the work kind.
	/// Training and skill set all three; recovery sets only price and energy, so needLv keeps the
	/// caller's value. Unlisted kinds return false without logging.
	/// </summary>
	public	bool LookupAvatarWorkPrice( UIHelper.AVATAR_WORK_TYPE eWorkType, uint idxWork, ref int needLv, ref int needEp, ref CMoneyBundle priceData )
	{
		switch ( eWorkType )
		{
		case UIHelper.AVATAR_WORK_TYPE.Training:
			{
				CTrainingWorkTable	rAvatarWorkTable = null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.TRAINING_WORK, ref rAvatarWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CTrainingWork		rAvatarWork	= null;
				if ( rAvatarWorkTable.LookupData( idxWork, ref rAvatarWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				priceData	= rAvatarWork.BuyPrice;
				needLv		= rAvatarWork.Level;
				needEp		= rAvatarWork.Ep;
			}
			return true;
		case UIHelper.AVATAR_WORK_TYPE.Skill:
			{
				CSkillWorkTable		rSkillWorkTable = null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.SKILL_WORK, ref rSkillWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CSkillWork			rSkillWork		= null;
				if ( rSkillWorkTable.LookupData( idxWork, ref rSkillWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				priceData	= rSkillWork.BuyPrice;
				needLv		= rSkillWork.Level;
				needEp		= rSkillWork.Ep;
			}
			return true;
		case UIHelper.AVATAR_WORK_TYPE.Recovery:
			{
				CRecoveryWorkTable	rRecoveryWorkTable = null;
				if ( ShareComponent.LookupTable( TABLE_TYPE.RECOVERY_WORK, ref rRecoveryWorkTable ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				CRecoveryWork		rRecoveryWork		= null;
				if ( rRecoveryWorkTable.LookupData( idxWork, ref rRecoveryWork ) == false )
				{
					return CDebugRule.ErrorReturn( false );
				}
				
				priceData	= rRecoveryWork.BuyPrice;
				needEp		= rRecoveryWork.Ep;
			}
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Mission names fall back to the index digits when the mission text is missing.
	/// </summary>
	public	string	GetMissionName( uint idxMission )
	{
		CMissionText		rMissionText	= null;
		if ( MissionTextTable.LookupData( idxMission, ref rMissionText ) == true )
		{
			return	rMissionText.Name;
		}
		
		return	idxMission.ToString();
	}
	
	/// <summary>
	/// Avatar kinds map to a figure index in the avatar data table; a missing kind logs and returns
	/// 0.
	/// </summary>
	public	uint	GetFigureIndex( uint idxKind )
	{
		CAvatarData		rEntity = null;
		if ( AvatarDataTable.LookupData( idxKind, ref rEntity ) == false )
		{
			CDebugRule.Error("GetFigureIndex() idxKind : " + idxKind );			
			return	0;
		}
		
		return	rEntity.FigureIndex;
	}
	
	/// <summary>
	/// Recruit text carries its own figure index; a missing entry returns 0 without logging.
	/// </summary>
	public	uint	GetRecruitFigureIndex( uint idxKind )
	{
		CRecruitText		rEntity = null;
		if ( RecruitTextTable.LookupData( idxKind, ref rEntity ) == true )
		{
			return	rEntity.idxFigure;
		}
		
		return	0;
	}
	
	/// <summary>
	/// Fetches the mob data table from the shared component on each call. A missing mob gives 0.
	/// </summary>
	public	uint	GetFigureIndex_Mob ( uint idxKind )
	{
		CMobDataTable		rMobDataTable	= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.MOB_DATA, ref rMobDataTable ) == false )
		{
			CDebugRule.Error();
		}
		
		CMobData			rEntity			= null;
		if ( rMobDataTable.LookupData( idxKind, ref rEntity ) == true )
		{
			return rEntity.FigureIndex;
		}
		
		return	0;
	}

	public	string	GetActorName ( uint idxKind )
	{
		return	GetActorName ( idxKind, 0 );
	}
	
	/// <summary>
	/// Appends the avatar's level in color-tagged markup, for example the name followed by
	/// "(Lv.12)".
	/// </summary>
	public	string GetActorNameLevel_White ( CClientAvatar rAvatar )
	{
		return string.Format ( "{0} [CECAC4](Lv.{1})[-]", GetActorName ( rAvatar.KindIndex ), rAvatar.Level );
	}
	
	/// <summary>
	/// With idxItem 0 the plain actor name is returned. Otherwise the item text's Look value is put
	/// in front. A missing actor gives an empty string, and a missing item text gives the plain
	/// name.
	/// </summary>
	public	string	GetActorName ( uint idxKind, uint idxItem )
	{
		CActorText		rActorText		= null;
		if ( ActorTextTable.LookupData ( idxKind, ref rActorText ) == false )
		{
			return string.Empty;
		}
	
		if ( idxItem == 0 )
		{
			return	rActorText.Name;
		}

		CItemText		rItemText		= null;
		if ( ItemTextTable.LookupData ( idxItem, ref rItemText ) == false )
		{
			return rActorText.Name;
		}

		// The localization option is read on each call. Japanese joins Look and name with no
		// space, for example "RedKnight"; other languages use a space, as in "Red Knight".
		LOCALIZATION_TYPE	eLocalization	= CClientOption.Instance.LocalizationType;
		switch(eLocalization)
		{
		case LOCALIZATION_TYPE.JP:
			{
				return string.Format ( "{0}{1}", rItemText.Look, rActorText.Name );
			}
		}

		return string.Format ( "{0} {1}", rItemText.Look, rActorText.Name );
	}
	
	/// <summary>
	/// Missing skill text yields an empty string, not the index.
	/// </summary>
	public string GetSkillName ( uint idxSkill ) 
	{
		CSkillText			rEntity			= null;
		if ( SkillTextTable.LookupData( idxSkill, ref rEntity ) == true )
		{
			return rEntity.Name;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Walks dungeon text, then room text, to reach the room's stage count. A failed step logs and
	/// returns 0, which callers can read as "no stages".
	/// </summary>
	public	uint	GetDungeonStageMax ( CDungeonArea rDungeonArea )
	{
		CDungeonText	rDungeonText	= null;
		if ( DungeonTextTable.LookupData ( rDungeonArea.DungeonIndex, ref rDungeonText ) == false )
		{
			CDebugRule.ErrorReturn( false );
			return 0;
		}

		CDungeonRoomText	rDungeonRoomText	= null;
		if ( rDungeonText.LookupData ( rDungeonArea.RoomIndex, ref rDungeonRoomText ) == false )
		{
			CDebugRule.ErrorReturn( false );
			return 0;
		}

		return rDungeonRoomText.StageMax;
	}
	
	public	bool	LookupDungeonStageText ( CDungeonArea rDungeonArea, uint idxStage, ref CDungeonStageText rStageText )
	{
		return LookupDungeonStageText ( rDungeonArea.DungeonIndex, rDungeonArea.RoomIndex, idxStage, ref rStageText );		
	}

	/// <summary>
	/// Three-level descent: dungeon text, then room text, then stage text. rStageText is filled
	/// only on success.
	/// </summary>
	public	bool	LookupDungeonStageText ( uint idxDungeon, uint idxRoom, uint idxStage, ref CDungeonStageText rStageText )
	{
		CDungeonText	rDungeonText	= null;
		if ( DungeonTextTable.LookupData ( idxDungeon, ref rDungeonText ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		CDungeonRoomText	rDungeonRoomText	= null;
		if ( rDungeonText.LookupData ( idxRoom, ref rDungeonRoomText ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		if ( rDungeonRoomText.LookupData ( idxStage, ref rStageText ) == false ) 
		{
			return CDebugRule.ErrorReturn( false );
		}
		
		return true;
	}
	
	/// <summary>
	/// Maps grades A to D to their letter; GRADE_UNKNOWN and any other value give "N".
	/// </summary>
	public	string	GradeToString ( GRADE_TYPE type )
	{
		switch ( type )
		{
		case GRADE_TYPE.GRADE_A :			return "A";
		case GRADE_TYPE.GRADE_B :			return "B";
		case GRADE_TYPE.GRADE_C :			return "C";
		case GRADE_TYPE.GRADE_D :			return "D";
		default:							return "N";
		}		
	}

	/// <summary>
	/// Uses the item's own number, so a stack of four sells for four times the unit price.
	/// </summary>
	public	int		GetItemPrice( CClientItem rItem )
	{
		return GetItemPrice ( rItem.ItemIndex, rItem.Number );
	}
	
	/// <summary>
	/// Reads the separate gold price table, not the item data sell price that GetItemPrice uses.
	/// </summary>
	public	int		GetItemGoldPrice ( uint idxItem )
	{
		CGoldPriceTable		rGoldPriceTable	= null;
		if ( ShareComponent.LookupTable ( TABLE_TYPE.GOLD_PRICE, ref rGoldPriceTable ) == false )
		{			
			return	CDebugRule.ErrorReturn( 0 );
		}
		
		CGoldPrice			rGoldPrice		= null;
		if ( rGoldPriceTable.LookupData ( idxItem, ref rGoldPrice ) == false )
		{
			return	CDebugRule.ErrorReturn( 0 );			
		}
		
		return	rGoldPrice.Gold;
	}
	
	/// <summary>
	/// Multiplies the unit sell price only for counts above 1. For example 30 gold times 4 gives
	/// 120, while a count of 0 or below still returns the single-unit price. Unknown items return
	/// 0.
	/// </summary>
	public	int		GetItemPrice( uint idxItem, int number )
	{
		CItemData	rItemData	= null;
		if ( instance.ItemDataTable.LookupData( idxItem, ref rItemData ) == true )
		{
			if ( 1 < number )
			{
				return rItemData.SellPrice.Gold * number;			
			}
			
			return rItemData.SellPrice.Gold;
		}

		return 0;
	}
	
	/// <summary>
	/// Direct pass-through to the cached tutorial table, so IsTableLoadEnd must be true before it
	/// is called.
	/// </summary>
	public	bool	LookupTutorialData( uint idxTutorial, ref CTutorialData rTutorialData )
	{
		return	m_TutorialDataTable.LookupData( idxTutorial, ref rTutorialData );
	}
	
	/// <summary>
	/// Each tutorial hook here answers true only when the table links a tutorial to the trigger and
	/// UIHelper reports that tutorial as not yet completed. A tutorial that is already done is
	/// treated as no hook.
	/// </summary>
	public	bool	LookupMissionCompleteToTutorial( uint idxMission, ref uint idxTutorial )
	{
		if ( m_TutorialDataTable.LookupMissionCompleteToTutorial( 0, idxMission, ref idxTutorial ) == true )
		{	// mission과 연관된 튜토리얼이 있으면
			if ( UIHelper.IsCompleteTutorial( idxTutorial ) == false )
			{	// 아직 튜토리얼을 완료 하지 않았다면 true
				return true;
			}
		}
		return false;
	}
	
	public	bool	LookupMissionBeginToTutorial( uint idxMission, ref uint idxTutorial )
	{
		if ( m_TutorialDataTable.LookupMissionBeginToTutorial( 0, idxMission, ref idxTutorial ) == true )
		{	// mission과 연관된 튜토리얼이 있으면
			if ( UIHelper.IsCompleteTutorial( idxTutorial ) == false )
			{	// 아직 튜토리얼을 완료 하지 않았다면 true
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Triggered when an area is entered; it follows the same rule as the mission hooks above.
	/// </summary>
	public	bool	LookupTutorial_EnterArea( uint idxArea, ref uint idxTutorial )
	{
		if ( m_TutorialDataTable.Lookup_EnterArea( 0, idxArea, ref idxTutorial ) == true )
		{
			if ( UIHelper.IsCompleteTutorial( idxTutorial ) == false )
			{
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Triggered when a UI screen opens; unlike the other hooks, the table lookup takes only the UI
	/// id and the output.
	/// </summary>
	public	bool	LookupTutorial_OpenUI( UI_UNIT_ID idUI, ref uint idxTutorial )
	{
		if ( m_TutorialDataTable.Lookup_OpenUI( idUI, ref idxTutorial ) == true )
		{
			if ( UIHelper.IsCompleteTutorial( idxTutorial ) == false )
			{
				return true;
			}
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Fetches the ad text table on each call and lets it pick a random entry.
	/// </summary>
	public	bool	LookupRandomADDataText( ref CADDataText rADDataText )
	{
		CADDataTextTable	rADDataTextTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AD_DATA_TEXT, ref rADDataTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		return rADDataTextTable.LookupRandomData( ref rADDataText );
	}
	
	/// <summary>
	/// Gacha type for a gacha index. A missing table or row logs and returns GACHA_UNKNOWN, which
	/// LookupGachaBox(uint) treats as "no box".
	/// </summary>
	public	GACHA_TYPE	GetGachaBoxType( uint idxGacha )
	{
		CGachaItemTable		rGachaItemTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.GACHA_ITEM, ref rGachaItemTable ) == false )
		{
			CDebugRule.Error();
			return	GACHA_TYPE.GACHA_UNKNOWN;
		}
		
		CGachaItem			rEntity			= null;
		if ( rGachaItemTable.LookupData( idxGacha, ref rEntity ) == false )
		{
			CDebugRule.Error( "idxGacha : " + idxGacha );
			return	GACHA_TYPE.GACHA_UNKNOWN;
		}
		
		return	rEntity.GachaType;
	}
	
	/// <summary>
	/// Missing area text gives "Area_" plus the index, for example "Area_7".
	/// </summary>
	public	string	GetAreaName( uint idxArea )
	{
		CAreaText		rAreaText	= null;
		if( instance.AreaTextTable.LookupData( idxArea, ref rAreaText ) == true )
		{
			return	rAreaText.Name;
		}
		
		return "Area_" + idxArea;
	}
		
	/// <summary>
	/// Icon index from item data; 0 stands for no icon when the item is unknown.
	/// </summary>
	public	uint	GetItemIcon( uint idxItem )
	{
		CItemData		rItemData	= null;
		if ( instance.ItemDataTable.LookupData( idxItem, ref rItemData ) == true )
		{
			return rItemData.IconIndex;
		}
		return	0;
	}
	
	/// <summary>
	/// Series index of an equipment item; non-equipment gives 0, which GetSeriesName would then
	/// look up as an index.
	/// </summary>
	public	uint	GetSeriesIndex( uint idxItem )
	{
		CEquipmentItem		rEquipmentItem = null;
		if ( EquipmentItemTable.LookupData( idxItem, ref rEquipmentItem ) == true )
		{
			return rEquipmentItem.SeriesIndex;
		}
		
		return	0;
	}
	
	/// <summary>
	/// Series names come from a table fetched on each call; a missing name falls back to the index
	/// digits.
	/// </summary>
	public	string		GetSeriesName( uint idxSeries )
	{
		CSeriesTextTable		rSeriesTextTable	= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.SERIES_TEXT, ref rSeriesTextTable ) == false )
		{
			CDebugRule.Error();
		}
		
		CSeriesText				rSeriesText			= null;
		if ( rSeriesTextTable.LookupData( idxSeries, ref rSeriesText ) == true )
		{
			return	rSeriesText.Name;
		}
		
		return	idxSeries.ToString();
	}
	
	/// <summary>
	/// Joins the rank-colored descriptions of every filled socket, separated by the same
	/// backslash-n sequence used elsewhere. For example, sockets 5, 0 and 7 give the text for 5,
	/// the separator, then the text for 7. Zero entries are skipped.
	/// </summary>
	public	string GetItemSocketDescription( CClientItem rItem, bool bEmptyText )
	{
		string				rDescription		= string.Empty;
		CSocketTextTable	rSocketTextTable	= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.SOCKET_TEXT, ref rSocketTextTable ) == false )
		{
			CDebugRule.Error();
			return	rDescription;
		}
		
		CSocketText			rSocketText			= null;
		bool				bAddString			= false;
		foreach( uint idxSocket in rItem.SocketList )
		{
			if ( idxSocket == 0 )
			{	// 소켓이 아무것도 끼워져 있지 않으면
				continue;	// NEXT;
			}
			
			if ( bAddString == true )
			{
				rDescription	+= @"\n";	// 첫줄 이전에는 <return>을 출력하지 않는다.
			}
			
			// Reset before the lookup so that a failed lookup returns the text built so far. That
			// text ends with a separator when an earlier socket was written.
			bAddString	= false;
			if ( rSocketTextTable.LookupData( idxSocket, ref rSocketText ) == false )
			{
				CDebugRule.Error( "rSocketTextTable error ==> idxSocket : " + idxSocket );
				return rDescription;
			}
			
			// The socket's step index picks the rank format string, whose {0} receives the
			// description.
			string		rRank2Color	= GetRank2Color( (int) rSocketText.StepIndex );
			rDescription	+= string.Format( rRank2Color, rSocketText.Description );
			bAddString	= true;
		}

		// This is reached with bAddString false when the socket list is empty or holds only zeros.
		if ( bAddString == false && bEmptyText == true )
		{	// 소켓 문구 출력이 없는 상황이고, 널 문구 출력이 켜져 있으면
			rDescription	= UIHelper.STR( 400010025U );
		}
		
		return	rDescription;		
	}
	
	/// <summary>
	/// Treats the item index as a gacha index, then looks up the icon for its gacha type. Unknown
	/// types return false.
	/// </summary>
	public	bool LookupGachaBox( uint idxItem, ref CGachaIcon rGachaIcon )
	{
		GACHA_TYPE			eGachaType		= GetGachaBoxType( idxItem );
		if ( eGachaType != GACHA_TYPE.GACHA_UNKNOWN )
		{
			return LookupGachaBox( eGachaType, ref rGachaIcon );
		}
		
		return false;
	}
	
	public	bool LookupGachaBox( GACHA_TYPE eGachaType, ref CGachaIcon rGachaIcon )
	{
		CGachaIconTable		rGachaIconTable	= null;
		if( ShareComponent.LookupTable( TABLE_TYPE.GACHA_ICON, ref rGachaIconTable ) == false )
		{
			CDebugRule.ErrorReturn( false );
		}
		
		// Gacha icons are keyed by gacha type rather than by item index.
		return rGachaIconTable.LookupData( eGachaType, ref rGachaIcon );
	}
	
	/// <summary>
	/// Editor-only consistency check run by Coroutin_CheckTable. Every gold, silver or jewel gacha
	/// item must have a matching icon row. Each failing item logs its type, so one missing icon can
	/// be logged once per item of that type.
	/// </summary>
	public	void CheckTable()
	{
		if ( Application.isEditor == true )
		{	// 에디터에서만 동작
			CGachaItemTable		rGachaItemTable = null;
			if ( ShareComponent.LookupTable( TABLE_TYPE.GACHA_ITEM, ref rGachaItemTable ) == false )
			{
				CDebugRule.Error();
			}
			
			CGachaIcon			rEntity			= null;
			foreach ( CGachaItem rGachaItem in rGachaItemTable.Values )
			{
				switch( rGachaItem.GachaType )
				{
				case GACHA_TYPE.GACHA_GOLD:
				case GACHA_TYPE.GACHA_SILVER:
				case GACHA_TYPE.GACHA_JEWEL:
					{
						if ( LookupGachaBox( rGachaItem.GachaType, ref rEntity ) == false )
						{
							CDebugRule.Error( "GachaBox Error : " + rGachaItem.GachaType );
						}
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the product row for the market UIHelper reports. A market with no row returns false
	/// without logging.
	/// </summary>
	public	bool LookupProductData( ref CURRENCY_TYPE eCurrencyType, ref CProductData rProductData )
	{
		CProductDataTable	rProductDataTable	= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.PRODUCT_DATA, ref rProductDataTable ) == false )
		{	// 에러
			CDebugRule.ErrorReturn( false );
		}
		
		MARKET_TYPE			eMarketType			= UIHelper.GetMarketType();
		if ( rProductDataTable.LookupData( eMarketType, ref rProductData ) == false )
		{
			return false;
		}
		
		// The currency is set only for the three listed Android markets; any other market leaves
		// the caller's currency unchanged.
		switch( eMarketType )
		{
		case MARKET_TYPE.AND_KAKAO:
		case MARKET_TYPE.AND_OLLEH:
		case MARKET_TYPE.AND_TSTORE:
			{
				eCurrencyType		= CURRENCY_TYPE.KRW;
			}
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Joins the ability's description lines with the backslash-n sequence. A missing table gives
	/// an empty string, and a missing entry gives the index digits.
	/// </summary>
	public	string	GetAbilityDescripiotn( uint idxAbility )
	{
		string					rDescription			= string.Empty;
		CAbilityTextTable		rAbilityTextTable		= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.ABILITY_TEXT, ref rAbilityTextTable ) == false )
		{
			CDebugRule.Error( "Table Error : ABILITY_TEXT" );
			return	rDescription;
		}
		
		CAbilityText			rAbilityText			= null;
		if ( rAbilityTextTable.LookupData( idxAbility, ref rAbilityText ) == false )
		{
			rDescription	+= idxAbility.ToString();
			CDebugRule.Error( "rAbilityTextTable error : idxAbility : " + idxAbility );
			return	rDescription;
		}
		
		// Here a true bAddString marks the first line, the opposite of its meaning in other
		// methods. For example, lines "A" and "B" give "A", the separator, then "B", and an empty
		// list gives an empty string.
		bool		bAddString	= true;
		foreach( string rAbility in rAbilityText.Descriptions )
		{
			if ( bAddString == false )
			{
				rDescription	+= @"\n";	// 첫줄 이전에는 <return>을 출력하지 않는다.
			}
			
			rDescription	+= rAbility;
			bAddString	= false;
		}
		
		return	rDescription;
	}
	
	/// <summary>
	/// An item can be upgraded when the upgrade work table has a row keyed by its index.
	/// </summary>
	public	bool	IsCanUpgradeItem( uint idxItem )
	{
		CUpgradeWork		rEntity			= null;
		return UpgradeWorkTable.LookupData( idxItem, ref rEntity );
	}
	
	/// <summary>
	/// The upgrade row's item index is the result of the upgrade; idxTarget is written only when a
	/// row exists.
	/// </summary>
	public	bool	LookupUpgradeTargetItem( uint idxItem, ref uint idxTarget )
	{
		CUpgradeWork		rEntity			= null;
		if ( UpgradeWorkTable.LookupData( idxItem, ref rEntity ) == false )
		{
			return false;
		}
		
		idxTarget	= rEntity.ItemIndex;
		return true;
	}
	
	/// <summary>
	/// A missing dungeon mission table counts as no mission, with no logging.
	/// </summary>
	public	bool	IsAreaHaveMission( uint idxArea )
	{
		CDungeonMissionTable		rTable		= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_MISSION, ref rTable ) == false )
		{
			return	false;
		}
		
		CDungeonMission				rEntity		= null;
		return rTable.LookupData( idxArea, ref rEntity );
	}
	
	/// <summary>
	/// True only for dungeon missions in an area that has a mission list and a mission currently in
	/// progress. The final check asks the table whether idxMission has been completed relative to
	/// that current mission.
	/// </summary>
	public	bool IsAlreadyCompleteMission( uint idxArea, uint idxMission )
	{
		CMissionData			rMissionData		= null;
		if ( MissionDataTable.LookupData( idxMission, ref rMissionData ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		if ( rMissionData.MissionType != MISSION_TYPE.MISSION_DUNGEON )
		{	// 던전에서 생성되는 미션이 아니면
			return	false;	// 엄격하게 체크한다.
		}
		
		CDungeonMissionTable	rTable		= null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_MISSION, ref rTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		CDungeonMission			rDungeon	= null;
		if ( rTable.LookupData( idxArea, ref rDungeon ) == false )
		{	// 해당 던전에서 나오는 미션이 아니면
			CDebugRule.Error();
			return	false;	// 나오는 미션이 없다.
		}
		
		CClientMission		rMission		= null;
		// With no current mission in the area, nothing counts as completed yet.
		if ( UIHelper.LookupCurrentMission( idxArea, ref rMission ) == false )
		{
			return	false;	// 진행중인 미션이 없다.
		}
		
		return	rTable.IsCompletedMission( idxArea, rMission.MissionIndex, idxMission );
	}
	
	/// <summary>
	/// The dungeon area table is tried first, then a reverse lookup in the dungeon text table,
	/// which also yields a room index that is not used here. 0 means the area belongs to no known
	/// dungeon.
	/// </summary>
	public	uint	GetDungeonIndexByAreaIndex( uint idxArea )
	{
		CDungeonArea			rDungeonArea	= null;
		if ( instance.DungeonAreaTable.LookupData( idxArea, ref rDungeonArea ) == true )
		{
			return	rDungeonArea.DungeonIndex;
		}

		uint			idxDungeon		= 0;
		uint			idxRoom			= 0;
		if ( DungeonTextTable.LookupDungeonIndex( idxArea, ref idxDungeon, ref idxRoom ) == true )
		{
			return	idxDungeon;
		}
		
		return	0;
	}
	
	/// <summary>
	/// True when the scenario table has a row for the area; the row itself is discarded.
	/// </summary>
	public	bool	IsHaveDungeonScenario ( uint idxArea )
	{
		CDungeonScenario	rDungeonScenario	= null;
		return LookupDungeonScenario ( idxArea, ref rDungeonScenario );
	}
	
	public	bool	LookupDungeonScenario( uint idxArea, ref CDungeonScenario rDungeonScenario )
	{
		CDungeonScenarioTable	rDungeonScenarioTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.DUNGEON_SCENARIO, ref rDungeonScenarioTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}

		return	rDungeonScenarioTable.LookupData( idxArea, ref rDungeonScenario );
	}
	
	/// <summary>
	/// A dungeon with avatar capacity 0 or 1 counts as single. Non-dungeon areas and lookup
	/// failures give false.
	/// </summary>
	public	bool IsSingleDungeon( uint idxArea )
	{
		CAreaDataTable	rAreaDataTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_DATA, ref rAreaDataTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}

		CAreaData	rAreaData	= null;
		if ( rAreaDataTable.LookupData( idxArea, ref rAreaData ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		return ( rAreaData.SortType == AREA_SORT_TYPE.RST_DUNGEON && rAreaData.AvatarCapcity <= 1 );
	}
	
	/// <summary>
	/// The complement of IsSingleDungeon for dungeons, for example capacity 4. For non-dungeon
	/// areas both methods return false.
	/// </summary>
	public	bool IsMultiDungeon( uint idxArea )
	{
		CAreaDataTable	rAreaDataTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_DATA, ref rAreaDataTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}

		CAreaData	rAreaData	= null;
		if ( rAreaDataTable.LookupData( idxArea, ref rAreaData ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		return ( rAreaData.SortType == AREA_SORT_TYPE.RST_DUNGEON && rAreaData.AvatarCapcity > 1 );
	}
	
	/// <summary>
	/// Arena check by area sort type; a failed lookup is logged and reported as false.
	/// </summary>
	public bool IsArena ( uint idxArea )
	{
		CAreaDataTable	rAreaDataTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_DATA, ref rAreaDataTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}

		CAreaData	rAreaData	= null;
		if ( rAreaDataTable.LookupData( idxArea, ref rAreaData ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		return ( rAreaData.SortType == AREA_SORT_TYPE.RST_ARENA );
	}
	
	/// <summary>
	/// Dungeon areas take the boss icon of their room, found through dungeon and room indexes. All
	/// other areas take the icon index from area text.
	/// </summary>
	public	bool	LookupAreaIcon ( uint idxArea, ref uint rIconIndex )
	{
		CAreaDataTable	rAreaDataTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.AREA_DATA, ref rAreaDataTable ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}

		CAreaData	rAreaData	= null;
		if ( rAreaDataTable.LookupData( idxArea, ref rAreaData ) == false )
		{
			return CDebugRule.ErrorReturn( false );
		}

		if ( rAreaData.SortType == AREA_SORT_TYPE.RST_DUNGEON )
		{
			CDungeonArea		rDungeonArea	= null;
			if ( DungeonAreaTable.LookupData ( idxArea, ref rDungeonArea ) == false )
			{
				CDebugRule.Error();
				return false;
			}
			
			CDungeonRoomText	rDungeonRoomText	= null;
			CDungeonTextTable	in_DungeonTextTable = instance.DungeonTextTable;
			if ( in_DungeonTextTable.LookupData ( rDungeonArea.DungeonIndex, rDungeonArea.RoomIndex, ref rDungeonRoomText ) == false )
			{
				CDebugRule.Error();
				return	false;
			}
			
			// The boss icon value is cast to uint for the shared icon index output.
			rIconIndex = (uint) rDungeonRoomText.BossIcon;
			return true;
		}
		
		CAreaText		rAreaText		= null;
		if ( AreaTextTable.LookupData ( idxArea, ref rAreaText ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		rIconIndex	= rAreaText.idxIcon;
		return	true;
	}
	
	//! 등급 인덱스를 문자열로 바꾼다.
	public	string GetRank2Color(int nRank)
	{
		if (m_Rank2Color == null)
		{
			// Filled on first use from the message table, so the message text must already be
			// loaded. The array is static and shared by every instance.
			m_Rank2Color = new string[7];
			m_Rank2Color[0] = GetMessageText (400000001);
			for (int i = 1; i < 7; i++ )
			{
				m_Rank2Color[i] = GetMessageText ((uint)(400000001 + i - 1));
			}
		}
		return m_Rank2Color[nRank];
	}	
	/// <summary>
	/// Lazily built cache of the rank format strings; null until GetRank2Color first runs.
	/// </summary>
	static string[] m_Rank2Color;

	// 소켓 장착 가능 장비 체크
	public bool IsCanHaveSocketOption(uint idxItem)
	{
		CEquipmentItem rEquipItem = null;
		if (EquipmentItemTable.LookupData (idxItem, ref rEquipItem) == false)
			return false;
		
		// 장비이어야 하나 (!소비 & !재료 & !유틸 == 장비)
		if (GetItemSortType(idxItem) == ITEM_SORT_TYPE.IST_EQUIPMENT)
			if (rEquipItem.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY)
				return true;

		return false;
	}

	/// <summary>
	/// The gift table is keyed by a running total count. idxGift is set only when a row exists for
	/// that exact total.
	/// </summary>
	public bool LookupGiftUnitData( int nTotal, ref uint idxGift )
	{
		CGiftUnitTable	rGiftUnitTable = null;
		if ( ShareComponent.LookupTable( TABLE_TYPE.GIFT_UNIT, ref rGiftUnitTable ) == false )
		{
			CDebugRule.Error();
			return	false;
		}
		
		CGiftUnit	rGiftUnit	= null;
		if ( rGiftUnitTable.LookupData( nTotal, ref rGiftUnit ) == true )
		{
			idxGift	= rGiftUnit.ItemIndex;
			return true;
		}
		
		return false;
	}

}
