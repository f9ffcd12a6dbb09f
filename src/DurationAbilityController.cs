/*
 * Tracks timed abilities on an actor, keyed by a 64-bit id, and turns each into action-control
 * flags on the sibling ActorController plus attached effects and sounds. AddAbility records an id
 * the first time it is seen, applies its status through EnterAbilityStatus, then plays the
 * one-shot and duration effects found by index in AbilityEffectDataTable; CreateEffect keeps the
 * spawned duration effect in a second dictionary under the same id. RemoveAbility drops the record
 * before destroying the effect and releasing the status, so IsAbilityHeld checks during release
 * see only the abilities that remain. OnChangeAbilityStatus subscribers hear of every enter and
 * release, and m_ActorControl is only available after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ActorController))]
public class DurationAbilityController : MonoBehaviour {

	/// <summary>
	/// Record kept per held ability; m_NodeFx and m_IConIndex stay unset until CreateEffect runs
	/// for a duration effect with a non-empty FxName.
	/// </summary>
	public class DurationAbilityEffectInfo {
		public GameObject				m_Caster;
		public uint						m_uAbilityIndex;
		public ION.Rule.DURATION_SORT_TYPE              m_eSortType;
		public ION.Rule.DURANTION_ABILITY_TYPE  m_eAbilityType;
		public NodeFxUnit				m_NodeFx;
		public uint						m_IConIndex;
	}

	private ActorController			m_ActorControl;
	/// <summary>
	/// Caster of the confusion ability; set on each DUR_CONFUSED entry and reset to null when it is
	/// released.
	/// </summary>
	private GameObject				m_AC_CANT_DISTINGGUISH_Caster;
	
	public delegate void ChangeActionAbilityStatus(ION.Rule.DURANTION_ABILITY_TYPE ability, bool bAdd);

	public ChangeActionAbilityStatus OnChangeAbilityStatus;

	private int						m_EffectMaxCount = 1;
	/// <summary>
	/// Held abilities keyed by ability id; a repeated AddAbility for a held id keeps the first
	/// record unchanged.
	/// </summary>
	private Dictionary<ulong, DurationAbilityEffectInfo> 
									m_AllDurationData = new Dictionary<ulong, DurationAbilityEffectInfo>();
	/// <summary>
	/// Spawned duration-effect objects keyed by the same ids; a held ability may have no entry here
	/// if spawning failed, which checkEffect can repair.
	/// </summary>
	private Dictionary<ulong, GameObject>
									m_DurationEffect = new Dictionary<ulong, GameObject>();

	public GameObject AC_CANT_DISTINGGUISH_Caster {
		get { return m_AC_CANT_DISTINGGUISH_Caster; }
		set { m_AC_CANT_DISTINGGUISH_Caster = value; }
	}

	/// <summary>
	/// Live, non-generic view of the held records; it reflects later adds and removals.
	/// </summary>
	public IEnumerable Values {
		get { return m_AllDurationData.Values; }
	}

	/// <summary>
	/// A new id enters its status with bFirstEnter true, while a repeat re-applies flags with
	/// false, so one-time interruptions such as stopping movement are not redone. Effects and
	/// sounds are played on every call, new or repeat.
	/// </summary>
	public void AddAbility(GameObject caster, ulong idAbility, uint index, 
		ION.Rule.DURATION_SORT_TYPE sortType, ION.Rule.DURANTION_ABILITY_TYPE eAbilityType) {
		if (!m_AllDurationData.ContainsKey(idAbility)) { 
			DurationAbilityEffectInfo info = new DurationAbilityEffectInfo();

			info.m_eAbilityType = eAbilityType;
			info.m_eSortType = sortType;
			info.m_uAbilityIndex = index;
			info.m_Caster = caster;

			m_AllDurationData.Add(idAbility, info);
			EnterAbilityStatus(caster, eAbilityType, true);
		}
		else {
			EnterAbilityStatus(caster, eAbilityType, false);
		}

		NodeFxUnit durationEffect = null;
		NodeFxUnit oneshotEffect = null;
		
		// Effects are looked up by index, not by id; a missing row leaves both effects null, so
		// nothing is spawned.
		ION.Share.AbilityEffectDataTable.Data effData = ION.Share.AbilityEffectDataTable.This.FindData(index);
		if(effData != null) {
			durationEffect = effData.m_DurationEffect;
			oneshotEffect = effData.m_OneshotEffect;
		}

		if(oneshotEffect != null) {
			// Sounds only play for the hero actor, and each sound object is parented to this
			// transform so it moves with the actor.
			if(m_ActorControl && m_ActorControl.gameActor.IsHero && oneshotEffect.SoundName.Length > 0) {
				Object soundObj = GameMain.AssetManager.LoadAsset(oneshotEffect.SoundName, typeof(GameObject));
				if(soundObj != null) {
					GameObject playSnd = ION_GameSoundManager.PlaySoundOneshot(soundObj, Vector3.zero);
					ION.Rule.CSnapshotRule.AttachTo(transform, playSnd.transform);
				}
			}
			// The one-shot effect is not stored, so RemoveAbility never destroys it.
			GameMain.ObjectFactory.CreateEffectAttach(oneshotEffect, gameObject);
		}

		if(durationEffect != null) {
			if(m_ActorControl && m_ActorControl.gameActor.IsHero && !string.IsNullOrEmpty(durationEffect.SoundName)) {
				Object soundObj = GameMain.AssetManager.LoadAsset(durationEffect.SoundName, typeof(GameObject));
				if(soundObj != null) {
					GameObject playSnd = ION_GameSoundManager.PlaySoundOneshot(soundObj, Vector3.zero);
					ION.Rule.CSnapshotRule.AttachTo(transform, playSnd.transform);
				}
			}
			// CreateEffect spawns nothing if this id already has an effect, so repeated adds do
			// not stack duration effects.
			CreateEffect(idAbility, index, durationEffect);
		}
	}

	/// <summary>
	/// Reconciles effects with records: a held id with no effect object gets one rebuilt from its
	/// stored m_NodeFx, and an id no longer held has any leftover effect destroyed.
	/// </summary>
	public void checkEffect(ulong idAbility)
	{
		if(m_AllDurationData.ContainsKey(idAbility)){
			if(!m_DurationEffect.ContainsKey(idAbility)){
				GameObject durationEffect = GameMain.ObjectFactory.CreateEffectAttach(m_AllDurationData[idAbility].m_NodeFx, gameObject);
				if(durationEffect != null){
					m_DurationEffect.Add(idAbility, durationEffect);
				}
			}
		}else{
			if(m_DurationEffect.ContainsKey(idAbility)){
				if(m_DurationEffect[idAbility] != null){
					Destroy(m_DurationEffect[idAbility]);
				}
				m_DurationEffect.Remove(idAbility);
			}
		}
	}
	
	/// <summary>
	/// Needs idAbility already in m_AllDurationData, which AddAbility ensures. Returns true only
	/// when a new effect object was spawned and stored. The record and icon are still updated when
	/// an effect already exists, and an empty FxName changes nothing.
	/// </summary>
	private bool CreateEffect(ulong idAbility, uint index, NodeFxUnit fxUnit){
		if(!string.IsNullOrEmpty(fxUnit.FxName)){
			m_AllDurationData[idAbility].m_NodeFx = fxUnit;

			if(fxUnit.IconIndex != 0) {
				m_AllDurationData[idAbility].m_IConIndex = fxUnit.IconIndex;
				m_ActorControl.ActiveDynashotIcon(fxUnit.IconIndex);
			}
			if(!m_DurationEffect.ContainsKey(idAbility)){
				GameObject durationEffect = GameMain.ObjectFactory.CreateEffectAttach(fxUnit, gameObject);
				if(durationEffect != null){
					m_DurationEffect.Add(idAbility, durationEffect);
					return true;
				}
			} 
		}
		return false;
	}
		
	/// <summary>
	/// The icon is hidden only when no remaining record shows the same icon index. For example, if
	/// two abilities share icon 5 and one is removed, the other still holds it and the icon stays.
	/// This relies on RemoveAbility deleting the record first.
	/// </summary>
	private bool DestroyEffect(ulong idAbility, uint index){
		bool isDurationStatusitem = false;
		foreach(KeyValuePair<ulong, DurationAbilityEffectInfo> pair in m_AllDurationData){
			if(pair.Value.m_IConIndex != 0 && pair.Value.m_IConIndex == index){
				isDurationStatusitem = true;
				break;
			}
		}
		if(!isDurationStatusitem) {
			m_ActorControl.DeactiveDynashotIcon(index);
		}
		if(m_DurationEffect.ContainsKey(idAbility)){
			if(m_DurationEffect[idAbility] != null){
				Destroy(m_DurationEffect[idAbility]);
			}
			m_DurationEffect.Remove(idAbility);
			return true;
		}
		return false;
	}

	public void RemoveAbility(ulong idAbility) {
		if(m_AllDurationData.ContainsKey(idAbility)){
			ION.Rule.DURANTION_ABILITY_TYPE ability = m_AllDurationData[idAbility].m_eAbilityType;
			ION.Rule.DURATION_SORT_TYPE sortType    = m_AllDurationData[idAbility].m_eSortType;
			// Values are read out before the record is removed, because the cleanup steps below
			// need them.
			uint idicon 							= m_AllDurationData[idAbility].m_IConIndex;
			// Notice : remove Ability value first.
			m_AllDurationData.Remove(idAbility);
			// after removing effect of Ability
			DestroyEffect(idAbility, idicon);
			// after destroy effect, release realted ability status.
			ReleaseAbilityStatus(ability);
		}
	}

	public void RemoveAllAbility(){
		// Keys are copied first because RemoveAbility edits the dictionary, and enumerating it
		// directly while it changes would throw.
		List<ulong> AbilityList = new List<ulong>(m_AllDurationData.Keys);
		foreach(ulong idAbility in AbilityList){
			RemoveAbility(idAbility);
		}
	}
	
	/// <summary>
	/// bFirstEnter gates one-time interruptions: stopping movement, cancelling a skill and pausing
	/// combat. Flags are set on every entry, and several ability types set none.
	/// </summary>
	private void EnterAbilityStatus(GameObject caster, ION.Rule.DURANTION_ABILITY_TYPE ability, bool bFirstEnter) {
		// OnChangeActionAbilityStatus should be called prior to that each ability make changes.
		if(OnChangeAbilityStatus != null) {
			OnChangeAbilityStatus(ability, true);
		}
		switch(ability){
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_INJURED :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_BLEEDING :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_BLIND :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_LETHARGIC :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_NONRESISTING :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_STUN :
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_ATTACK);
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_SKILL);
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_MOVE);
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_POTION);

			if(bFirstEnter) {
				if(m_ActorControl.IsMove()) {
					m_ActorControl.DoMoveStopRequest(transform.position, transform.eulerAngles.y);
				}
				if(m_ActorControl.IsMagicUsing()) {
					m_ActorControl.DoSkillCancel();
				}
				if(m_ActorControl.IsCombating()) {
					m_ActorControl.DoPauseCombat(true);
				}

            }

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_CONFUSED :
			// Targets are cleared and combat cancelled on every confusion entry, not just the
			// first.
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_CONTROL);
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH);
			AC_CANT_DISTINGGUISH_Caster = caster;
			m_ActorControl.CurrentTarget = null;
			m_ActorControl.ActionTarget = null;
			m_ActorControl.DoCombatCancel();

			if(bFirstEnter) {
            }

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_SLIENT :
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_SKILL);

			if(bFirstEnter) {
            }

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_FROZEN :
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_HOLD :
			m_ActorControl.EnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_MOVE);
			if(bFirstEnter && m_ActorControl.IsMove()) {
				m_ActorControl.DoMoveStopRequest(transform.position, transform.eulerAngles.y);
			}
			break;
		}
	}

	/// <summary>
	/// Runs after the record is gone, so IsAbilityHeld sees only other abilities. For example, with
	/// stun and silence both held, ending stun clears AC_CANT_ATTACK and AC_CANT_USE_POTION but
	/// keeps AC_CANT_USE_SKILL because silence still holds it.
	/// </summary>
	private void ReleaseAbilityStatus(ION.Rule.DURANTION_ABILITY_TYPE ability) {
		if(OnChangeAbilityStatus != null) {
			OnChangeAbilityStatus(ability, false);
		}
		switch(ability){
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_INJURED :
			
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_BLEEDING :
			
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_BLIND :
			
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_LETHARGIC :

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_NONRESISTING :

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_STUN :
			// Release disables a flag only when no other held ability still sets it.
			if(!IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_STUN)) {
				m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_ATTACK);
				if(!IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_SLIENT)) {
					m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_SKILL);
				}
				if(!IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_HOLD)) {
					m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_MOVE);
				}
				m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_POTION);
				// Notice : Control type ability. 
				if(m_ActorControl.IsCombating()) {
					// Combat resumes only once no stun remains, balancing the pause made on the
					// first stun entry.
					m_ActorControl.DoPauseCombat(false);
				}
			}
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_CONFUSED :
			// These flags are cleared without an IsAbilityHeld check, even if another confusion
			// record is still held.
			m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_CONTROL);
			m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH);
			AC_CANT_DISTINGGUISH_Caster = null;
			m_ActorControl.ClearExceptTarget();
			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_SLIENT :
			if(!IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_SLIENT) && !IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_STUN)) {
				m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_USE_SKILL);
			}

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_FROZEN :

			break;
		case ION.Rule.DURANTION_ABILITY_TYPE.DUR_HOLD :
			if(!IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_HOLD) && !IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE.DUR_STUN)) {
				m_ActorControl.DisableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_MOVE);
			}
			break;
		}
	}

	/// <summary>
	/// Linear scan of held records by type; several ids can share one type.
	/// </summary>
	private bool IsAbilityHeld(ION.Rule.DURANTION_ABILITY_TYPE ability) {
		foreach(DurationAbilityEffectInfo info in m_AllDurationData.Values) {
			if(info.m_eAbilityType == ability) {
				return true;
			}
		}
		return false;
	}

	// Use this for initialization
	void Awake() {
		// RequireComponent on the class makes sure an ActorController is on the same object.
		m_ActorControl = GetComponent<ActorController>();
	}

	void Start () {

	}
	// Update is called once per frame
	void Update () {
	
	}
}
