/*
 * Drives the dungeon potion button. A default button is bound to the item index in the static
 * m_SelectedPotion, and an expandable list holds every other potion-type utility item found in the
 * land inventory, each with its count. Update wires the hero's stun notifications once a hero
 * exists, and it reruns Refresh_impl each frame while a requested refresh keeps failing for lack
 * of a hero. Use is blocked while the hero is stunned or dead; IsLock combines both locks, and
 * LockSet mirrors them to the lock mark and the button's error sound. A potion is used by finding
 * a matching land-inventory item and sending an item-use request through the simulation.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class View_Dungeon_PotionButton : MyUIUnitBase
{
	public bool IsLock
	{
		get
		{
			return this.m_bLockByActionState || this.m_bLockByDeath;
		}
	}

	/// <summary>
	/// A second call does nothing; the view starts collapsed with both locks cleared.
	/// </summary>
	protected override void Start()
	{
		if (this.m_bStarted)
		{
			return;
		}
		this.m_bStarted = true;
		base.Start();
		this.ResetView();
		this.m_bLockByActionState = false;
		this.m_bLockByDeath = false;
		this.LockSet();
	}

	private void InitSet()
	{
		if (!NGUI_Main.IsTest && GameMain.ms_Hero != null)
		{
			DurationAbilityController component = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
			component.OnChangeAbilityStatus += new DurationAbilityController.ChangeActionAbilityStatus(this.OnChangeAbilityStatus);
		}
		this.Refresh_impl();
	}

	public override void OnDisconnect()
	{
		base.OnDisconnect();
		if (!NGUI_Main.IsTest && GameMain.ms_Hero != null)
		{
			DurationAbilityController component = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
			// Removal with a new delegate instance works because delegates compare by target and
			// method, which pairs this with the subscription in InitSet.
			component.OnChangeAbilityStatus -= new DurationAbilityController.ChangeActionAbilityStatus(this.OnChangeAbilityStatus);
		}
		// Clearing bInit makes the next Update subscribe again once a hero exists. Only the stun
		// lock is cleared here; the death lock stays until the next refresh reads the hero's
		// condition.
		this.bInit = false;
		this.m_bLockByActionState = false;
		this.LockSet();
	}

	public override void Show()
	{
		base.Show();
		NGUITools.SetActive(this.postionBG, true);
		this.RefreshPotion();
		this.ResetView();
	}

	protected override void Update()
	{
		base.Update();
		if (!this.bInit && GameMain.ms_Hero != null)
		{
			this.bInit = true;
			this.InitSet();
		}
		if (this.m_bRefresh)
		{
			// Refresh_impl returns false while the simulation has no hero, so the flag stays set
			// and the refresh is retried next frame.
			this.m_bRefresh = !this.Refresh_impl();
		}
	}

	public void RefreshPotion()
	{
		this.m_bRefresh = true;
	}

	private bool Refresh_impl()
	{
		// The list is rebuilt before the hero check, so even a failed attempt recreates the icons.
		this.CreatePostion();
		this.LockSet();
		uint num = View_Dungeon_PotionButton.m_SelectedPotion;
		if (!NGUI_Main.IsTest)
		{
			CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
			if (hero == null)
			{
				return false;
			}
			if (hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
			{
				this.m_bLockByDeath = true;
				this.LockSet();
			}
			else if (this.m_bLockByDeath)
			{
				this.m_bLockByDeath = false;
				this.LockSet();
			}
		}
		// The count shown is the land-inventory total for the default index; test mode shows 0.
		this.DefaultIcon.ItemIndex = num;
		if (NGUI_Main.IsTest)
		{
			this.Number.text = "0";
		}
		else
		{
			int itemTotalNumberFromLandInventory = UIHelper.GetItemTotalNumberFromLandInventory(num);
			this.Number.text = itemTotalNumberFromLandInventory.ToString();
		}
		foreach (object obj in this.m_arrayPotionIcons)
		{
			GameObject gameObject = (GameObject)obj;
			Unit_IconItem_WithName component = gameObject.GetComponent<Unit_IconItem_WithName>();
			uint itemIndex = component.ItemIndex;
			int itemTotalNumberFromLandInventory2 = UIHelper.GetItemTotalNumberFromLandInventory(itemIndex);
			component.SetNumber(itemIndex, itemTotalNumberFromLandInventory2);
		}
		this.RefreshDungeonBox();
		return true;
	}

	private void OnClick_UsePotion()
	{
		if (NGUI_Main.IsTest)
		{
			return;
		}
		CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
		if (hero == null || hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
		{
			return;
		}
		// Only the default button refuses at full HP, because list icons go through
		// OnClick_Potion, which has no such check.
		if (hero.Hp.IsFullPoint())
		{
			Mgr_SystemMessage.SM(410010013u);
			return;
		}
		this.DoUsePotion(this.DefaultIcon.ItemIndex);
	}

	private void DoUsePotion(uint idxItem)
	{
		// IsLock is checked first, so a stunned or dead hero gets a message and nothing is sent.
		// An index of 0 is ignored silently.
		if (this.IsLock)
		{
			Mgr_SystemMessage.SM(410010004u);
			return;
		}
		if (idxItem != 0u)
		{
			CClientItem cClientItem = null;
			// When no matching item is found, or in test mode, the player is told which item is
			// missing.
			if (!NGUI_Main.IsTest && UIHelper.LookMinimumItemFromLandInventory(idxItem, ref cClientItem))
			{
				CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
				if (!CClientSimulationComponent.Instance.SendItemUse(hero, cClientItem.Self))
				{
					// A rejected send only logs an error; the sound still plays.
					CDebugRule.Error();
				}
				ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/Potion");
			}
			else
			{
				string text = UIHelper.STR(410010007u, new object[]
				{
					UITableHelper.instance.GetItemName(idxItem)
				});
				Mgr_SystemMessage.SM(text);
			}
		}
	}

	private void LockSet()
	{
		this.LockMgr.IsLock = this.IsLock;
		if (this.buttonScale != null)
		{
			this.buttonScale.IsErrorSound = this.IsLock;
		}
	}

	private void OnChangeAbilityStatus(DURANTION_ABILITY_TYPE ability, bool bAdd)
	{
		switch (ability)
		{
		// Only stun affects this button; other duration abilities are ignored.
		case DURANTION_ABILITY_TYPE.DUR_STUN:
			this.m_bLockByActionState = bAdd;
			this.LockSet();
			break;
		}
	}

	private void OnClick_Potion(GameObject go)
	{
		if (!NGUI_Main.IsTest)
		{
			CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
			if (hero == null || hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
			{
				return;
			}
		}
		Unit_IconItem_WithName component = go.GetComponent<Unit_IconItem_WithName>();
		this.DoUsePotion(component.ItemIndex);
	}

	private void OnClick_Up()
	{
		if (!NGUI_Main.IsTest)
		{
			CClientAvatar hero = CClientSimulationComponent.Instance.Hero;
			if (hero == null || hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
			{
				return;
			}
		}
		// Expanding hides the up button, shows the list and queues a refresh so the counts are
		// current. It is ignored while the hero is dead or absent.
		NGUITools.SetActive(this.UpButton_Object, false);
		NGUITools.SetActive(this.ScrollList_Object, true);
		this.RefreshPotion();
	}

	private void OnClick_Down()
	{
		this.ResetView();
	}

	private void ResetView()
	{
		NGUITools.SetActive(this.UpButton_Object, true);
		NGUITools.SetActive(this.ScrollList_Object, false);
	}

	private void CreatePostion()
	{
		this.Clear();
		ArrayList arrayList = new ArrayList();
		if (!NGUI_Main.IsTest)
		{
			CClientLand land = CClientSimulationComponent.Instance.Land;
			foreach (CClientItem cClientItem in land.ItemInventory.IterateContent())
			{
				// The HP potion index is excluded because the default button already shows it.
				if (cClientItem.ItemIndex != mItemNumer_Hp)
				{
					if (cClientItem.SortType == ITEM_SORT_TYPE.IST_UTILITY)
					{
						CUtilityItem cUtilityItem = null;
						// Only utility items whose table entry is a potion qualify, and each index
						// is added once. IndexOf compares boxed uint values with Equals, so
						// repeated inventory entries of one index are caught.
						if (UITableHelper.instance.UtilityItemTable.LookupData(cClientItem.ItemIndex, ref cUtilityItem) && cUtilityItem.UtilityType == UTILITY_TYPE.UTILITY_POTION && arrayList.IndexOf(cClientItem.ItemIndex) == -1)
						{
							arrayList.Add(cClientItem.ItemIndex);
						}
					}
				}
			}
		}
		IEnumerator enumerator = arrayList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				object obj = enumerator.Current;
				uint num = (uint)obj;
				GameObject gameObject = NGUITools.AddChild(this.Grid_Potion.gameObject, this.prefabPotion);
				// New icons take the grid's active state so they stay hidden while the list is
				// collapsed.
				NGUITools.SetActive(gameObject, NGUITools.GetActive(this.Grid_Potion.gameObject));
				Unit_IconItem_WithName component = gameObject.GetComponent<Unit_IconItem_WithName>();
				component.ItemIndex = num;
				this.m_arrayPotionIcons.Add(gameObject);
				// Clicks on each icon are sent to this object rather than to the icon, and the
				// drag settings are copied from SampleDragObject.
				UIButtonMessage component2 = gameObject.GetComponent<UIButtonMessage>();
				component2.target = base.gameObject;
				UIDragObject uidragObject = gameObject.AddComponent<UIDragObject>();
				uidragObject.Copy(this.SampleDragObject);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
		this.Grid_Potion.RepositionKeepSelf();
	}

	private void Clear()
	{
		foreach (object obj in this.m_arrayPotionIcons)
		{
			GameObject gameObject = (GameObject)obj;
			// DestroyImmediate removes the icons at once, so when CreatePostion rebuilds in the
			// same frame the grid no longer holds the old children.
			UnityEngine.Object.DestroyImmediate(gameObject);
		}
		this.m_arrayPotionIcons.Clear();
	}

	private void OnGridReposition()
	{
		this.SetDragObjectCollider();
		this.downButtonPositionMgr.SetPosition();
	}

	private void SetDragObjectCollider()
	{
		// When the grid reports a small entry count the listed colliders are switched off;
		// otherwise they are switched on. Null slots are skipped.
		if (this.Grid_Potion.IsSmallEntry)
		{
			foreach (Collider collider in this.objectBoxColliders)
			{
				if (collider != null)
				{
					collider.enabled = false;
				}
			}
		}
		else
		{
			foreach (Collider collider2 in this.objectBoxColliders)
			{
				if (collider2 != null)
				{
					collider2.enabled = true;
				}
			}
		}
	}

	private void RefreshDungeonBox()
	{
		int num = 0;
		// The box is hidden by default and shown only when the area's gacha inventory is
		// non-empty.
		NGUITools.SetActive(this.DungeonBoxObject, false);
		if (!NGUI_Main.IsTest)
		{
			CClientArea area = CClientSimulationComponent.Instance.Area;
			num = area.GachaInventory.SizeContent();
			if (num > 0)
			{
				NGUITools.SetActive(this.DungeonBoxObject, true);
				this.text_Number_DungeonBox.text = num.ToString();
				foreach (CClientItem cClientItem in area.GachaInventory.IterateContent())
				{
					CGachaIcon cGachaIcon = null;
					if (UITableHelper.instance.LookupGachaBox(cClientItem.ItemIndex, ref cGachaIcon))
					{
						this.DungeonBoxIcon.SetIconIndex(cGachaIcon.idxIcon, false);
					}
					// The break takes only the first item. If that item's lookup fails, the icon
					// keeps its previous index.
					break;
				}
			}
		}
	}

	private void OnClick_DungeonBox()
	{
		Mgr_SystemMessage.SM(400010021u);
	}

	private const uint mItemNumer_Hp = 30001u;

	private const uint mItemNumer_Revival = 30002u;

	public Unit_IconItem DefaultIcon;

	public UILabel Number;

	public LockMarkMgr LockMgr;

	public UIButtonScale buttonScale;

	public UIGrid Grid_Potion;

	public GameObject prefabPotion;

	public GameObject UpButton_Object;

	public GameObject ScrollList_Object;

	public UIDragObject SampleDragObject;

	public AutoPosition_ByGrid downButtonPositionMgr;

	public GameObject DungeonBoxObject;

	public Unit_IconBase DungeonBoxIcon;

	public UILabel text_Number_DungeonBox;

	public GameObject postionBG;

	private bool m_bLockByActionState;

	private bool m_bLockByDeath;

	private bool bInit;

	private bool m_bRefresh;

	private bool m_bStarted;

	public Collider[] objectBoxColliders = new Collider[0];

	private ArrayList m_arrayPotionIcons = new ArrayList();

	/// <summary>
	/// Static, so every instance shares the default potion. It starts at the HP potion index, and
	/// nothing in this class assigns it again.
	/// </summary>
	private static uint m_SelectedPotion = mItemNumer_Hp;
}
