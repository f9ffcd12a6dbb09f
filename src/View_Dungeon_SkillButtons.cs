/*
 * Builds the dungeon skill bar from the hero's skill inventory and keeps each button's lock state
 * in step with the hero. Update runs InitSet once the unit is connected and a hero exists, or at
 * once in test mode. InitSet subscribes to duration-ability changes, installs this object's
 * handlers as the hero controller's reserve, release and use callbacks, and creates the buttons.
 * Clicking a skill picks a target if needed and reserves the action; the controller then calls
 * back to lock that button and to unlock it when the skill is used or released. OnDisconnect
 * undoes the wiring and clears bInit so the next connection repeats it.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class View_Dungeon_SkillButtons : MyUIUnitBase
{
	private void InitSet()
	{
		if (!NGUI_Main.IsTest && GameMain.ms_Hero != null)
		{
			DurationAbilityController component = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
			component.OnChangeAbilityStatus += new DurationAbilityController.ChangeActionAbilityStatus(this.OnChangeAbilityStatus);
			// Plain assignment replaces any handlers already set on the controller instead of
			// adding to them.
			CDebugRule.Assert(string.Empty, ActorController_Hero.Controller != null);
			ActorController_Hero.Controller.OnSKillReserved_Delegate = new ActorController_Hero.DelegateSKillReserved(this.OnSkillReserved);
			ActorController_Hero.Controller.OnReservedSkillRelease_Delegate = new ActorController_Hero.DelegateReservedSkillRelease(this.OnReservedSkillRelease);
			ActorController_Hero.Controller.OnReservedSkillUse_Delegate = new ActorController_Hero.DelegateReservedSkillUse(this.OnSkillReservedUse);
		}
		this.CreateSkillButton();
	}

	public override void OnDisconnect()
	{
		base.OnDisconnect();
		this.bInit = false;
		if (!NGUI_Main.IsTest && GameMain.ms_Hero != null)
		{
			DurationAbilityController component = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
			component.OnChangeAbilityStatus -= new DurationAbilityController.ChangeActionAbilityStatus(this.OnChangeAbilityStatus);
			if (ActorController_Hero.Controller != null)
			{
				ActorController_Hero.Controller.OnSKillReserved_Delegate = null;
				ActorController_Hero.Controller.OnReservedSkillRelease_Delegate = null;
				ActorController_Hero.Controller.OnReservedSkillUse_Delegate = null;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!this.bInit && base.IsConnect && (GameMain.ms_Hero != null || NGUI_Main.IsTest))
		{
			this.bInit = true;
			this.InitSet();
		}
		// Counts down the cooldown that keeps the locked-skill message from appearing more than
		// once every 4 seconds.
		if (this.m_fSkillErrorMessageTime > 0f)
		{
			this.m_fSkillErrorMessageTime -= Time.deltaTime;
		}
	}

	public static int SortBySkillIndex(CClientSkill a, CClientSkill b)
	{
		// Comparison for sorting by SkillIndex: negative, zero or positive by the difference cast
		// to int.
		return (int)(a.SkillIndex - b.SkillIndex);
	}

	private bool CreateSkillButton()
	{
		foreach (object obj in this.m_SkillButtons)
		{
			GameObject gameObject = (GameObject)obj;
			UnityEngine.Object.DestroyImmediate(gameObject);
		}
		this.m_SkillButtons.Clear();
		// num counts buttons starting from 1, so after the loops it is one more than the number
		// created.
		int num = 1;
		if (NGUI_Main.IsTest)
		{
			CSkillData cskillData = null;
			foreach (uint num2 in UITableHelper.instance.SkillDataTable.Keys)
			{
				// Test mode skips table skills whose IconIndex is 0 and stops after two buttons,
				// when num reaches 3.
				if (UITableHelper.instance.SkillDataTable.LookupData(num2, ref cskillData) && cskillData.IconIndex == 0u)
				{
					continue;
				}
				GameObject gameObject2 = NGUITools.AddChild(this.SkillGrid.gameObject, this.PrefabSkillButton);
				SkillButton component = gameObject2.GetComponent<SkillButton>();
				component.SkillIcon.SetSkill(num2, false);
				UIButtonMessage component2 = gameObject2.GetComponent<UIButtonMessage>();
				component2.target = base.gameObject;
				num++;
				this.m_SkillButtons.Add(gameObject2);
				if (num >= 3)
				{
					break;
				}
			}
		}
		else
		{
			CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
			if (hero == null)
			{
				return false;
			}
			ArrayList arrayList = new ArrayList();
			// For a magic-offense hero, the first inventory skill that matches the default skill
			// index and level is left off the bar. flag2 makes sure only one such entry is
			// skipped.
			bool flag = hero.OffenseType == OFFENSE_TYPE.OFFENSE_MAGIC;
			bool flag2 = true;
			foreach (CClientSkill cClientSkill in hero.SkillInventory.IterateContent())
			{
				if (flag && flag2 && cClientSkill.SkillIndex == hero.GetDefaultSkill() && hero.GetDefaultSkillILevel() == cClientSkill.Level)
				{
					flag2 = false;
				}
				else
				{
					arrayList.Add(cClientSkill);
				}
			}
			arrayList.Sort(new UIHelper.SkillComparer());
			IEnumerator enumerator3 = arrayList.GetEnumerator();
			try
			{
				while (enumerator3.MoveNext())
				{
					object obj2 = enumerator3.Current;
					CClientSkill cClientSkill2 = (CClientSkill)obj2;
					GameObject gameObject3 = NGUITools.AddChild(this.SkillGrid.gameObject, this.PrefabSkillButton);
					// Button objects are named by their 1-based position in sorted order.
					gameObject3.name = num.ToString();
					SkillButton component3 = gameObject3.GetComponent<SkillButton>();
					component3.SkillIcon.SetSkill(cClientSkill2.SkillIndex, false);
					component3.SKILL_ID = cClientSkill2.Self;
					UIButtonMessage component4 = gameObject3.GetComponent<UIButtonMessage>();
					component4.target = base.gameObject;
					this.m_SkillButtons.Add(gameObject3);
					num++;
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator3 as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
		}
		this.SkillGrid.repositionNow = true;
		// Width is num cells, one more than the button count. For example, 4 buttons give num 5,
		// which with cellWidth 100 is 500. If that is within the panel's clip width, clipRange.z,
		// dragging and the listed colliders are disabled; otherwise they are enabled.
		float num3 = (float)num * this.SkillGrid.cellWidth;
		if (num3 <= this.MainPanel.clipRange.z)
		{
			UIDragObject[] componentsInChildren = base.GetComponentsInChildren<UIDragObject>();
			foreach (UIDragObject uidragObject in componentsInChildren)
			{
				uidragObject.enabled = false;
			}
			foreach (BoxCollider boxCollider in this.colliders)
			{
				boxCollider.enabled = false;
			}
		}
		else
		{
			UIDragObject[] componentsInChildren2 = base.GetComponentsInChildren<UIDragObject>();
			foreach (UIDragObject uidragObject2 in componentsInChildren2)
			{
				uidragObject2.enabled = true;
			}
			foreach (BoxCollider boxCollider2 in this.colliders)
			{
				boxCollider2.enabled = true;
			}
		}
		return true;
	}

	private void OnClick_Skill(GameObject skillObject)
	{
		// Closes the actor status bar before handling the click.
		DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_ActorStatusBar);
		SkillButton component = skillObject.GetComponent<SkillButton>();
		CSimulationIdentity sKILL_ID = component.SKILL_ID;
		if (GameMain.ms_Hero != null)
		{
			ActorController_Hero component2 = GameMain.ms_Hero.GetComponent<ActorController_Hero>();
			// A locked button shows the message at most once per 4 seconds and reserves nothing.
			if (component.IsLock)
			{
				if (this.m_fSkillErrorMessageTime <= 0f)
				{
					Mgr_SystemMessage.SM(410010005u);
					this.m_fSkillErrorMessageTime = 4f;
				}
				return;
			}
			CClientSkill cClientSkill = null;
			if (CClientSimulationComponent.Instance.Hero.SkillInventory.LookupContent<CClientSkill>(sKILL_ID, out cClientSkill))
			{
				// With no target, or a dead one, a live enemy is chosen, except for skills
				// SkillAgent treats as auto-select, which keep the current target.
				if (GameMain.ms_Hero.GetComponent<TargetAgent>().CurrentTarget == null)
				{
					if (!SkillAgent.IsAutoSelectSkill(cClientSkill.SkillIndex))
					{
						GameMain.ms_Hero.GetComponent<TargetAgent>().CurrentTarget = component2.FindLiveEnemy();
					}
				}
				else if (GameMain.ms_Hero.GetComponent<TargetAgent>().CurrentTarget.GetComponent<GameActor>().isDie && !SkillAgent.IsAutoSelectSkill(cClientSkill.SkillIndex))
				{
					GameMain.ms_Hero.GetComponent<TargetAgent>().CurrentTarget = component2.FindLiveEnemy();
				}
				// The action uses the controller's CurrentTarget and is only reserved; the button
				// locks when the controller calls OnSkillReserved back.
				CAction cAction = new CAction(ref cClientSkill, component2.CurrentTarget);
				component2.DoReserveAction(ref cAction);
			}
		}
	}

	private void OnChangeAbilityStatus(DURANTION_ABILITY_TYPE ability, bool bAdd)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "<<<<<<< View_Dungeon_SkillButtons::OnChangeAbilityStatus() >>>>>>>>>>>>>");
		switch (ability)
		{
		case DURANTION_ABILITY_TYPE.DUR_STUN:
		// Stun, confusion and silence lock or unlock every button together, with bAdd telling
		// which.
		case DURANTION_ABILITY_TYPE.DUR_CONFUSED:
		case DURANTION_ABILITY_TYPE.DUR_SLIENT:
			foreach (object obj in this.m_SkillButtons)
			{
				GameObject gameObject = (GameObject)obj;
				SkillButton component = gameObject.GetComponent<SkillButton>();
				component.SetLockByActionStatus(bAdd);
			}
			break;
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		if (GameMain.ms_Hero != null)
		{
			GameActor component = GameMain.ms_Hero.GetComponent<GameActor>();
			foreach (object obj in this.m_SkillButtons)
			{
				GameObject gameObject = (GameObject)obj;
				SkillButton component2 = gameObject.GetComponent<SkillButton>();
				// The death lock of every button follows the hero actor's isDie.
				component2.SetLockByDeath(component.isDie);
			}
		}
	}

	private void OnSkillReservedUse(CSimulationIdentity Self)
	{
		foreach (object obj in this.m_SkillButtons)
		{
			GameObject gameObject = (GameObject)obj;
			SkillButton component = gameObject.GetComponent<SkillButton>();
			// Only the first button whose identity matches is updated.
			if (Self.IsSame(component.SKILL_ID))
			{
				component.SetLockByReserved(false);
				component.SkillUse();
				break;
			}
		}
	}

	private void OnSkillReserved(CSimulationIdentity Self)
	{
		foreach (object obj in this.m_SkillButtons)
		{
			GameObject gameObject = (GameObject)obj;
			SkillButton component = gameObject.GetComponent<SkillButton>();
			if (Self.IsSame(component.SKILL_ID))
			{
				component.SetLockByReserved(true);
				break;
			}
		}
	}

	private void OnReservedSkillRelease()
	{
		foreach (object obj in this.m_SkillButtons)
		{
			GameObject gameObject = (GameObject)obj;
			SkillButton component = gameObject.GetComponent<SkillButton>();
			// A release clears the reserved lock on every button, not just one.
			component.SetLockByReserved(false);
		}
	}

	public UIPanel MainPanel;

	public UIGrid SkillGrid;

	public GameObject PrefabSkillButton;

	public BoxCollider[] colliders = new BoxCollider[0];

	private ArrayList m_SkillButtons = new ArrayList();

	private bool bInit;

	private float m_fSkillErrorMessageTime;
}
