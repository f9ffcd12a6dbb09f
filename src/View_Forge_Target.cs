/*
 * Lists weapon and armor equipment as a radio group of checkboxes, first each avatar's equipped
 * slots and then the land's item inventory, so the player can pick one forge target. Checking an
 * icon stores its id and shows its long description. OK or a double check passes that id to
 * View_Forge_Main.SetTarget and opens view 0. Rebuilding the list also clears the chosen id and
 * the main view's target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Enum = ION.Rule;
using Share = ION.Share;
using ION.Rule;
using ION.Simulation;

/// <summary>
/// 강화대상 선택 뷰.
/// </summary>
public class View_Forge_Target : MyUIUnit_MultiViewBase
{
	#region Private Fields

	public GameObject prefabGridItem;
	public UIGrid Grid_Item;
	public UIDragObject SampleDragObject;

	public LabelMoverMgr descriptionMgr;

	private View_Forge_Main m_viewMain;
	private CSimulationIdentity m_idTarget;
	private ArrayList m_ItemUnits = new ArrayList();
	#endregion

	#region MonoBehaviour Methods

	protected override void Start()
	{
		if (IsStarted) return;
		base.Start();
		CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Target::Start()");

		m_viewMain = m_ParentMultiView.GetView(0) as View_Forge_Main;
		// This must run before Init's rebuild, because ClearTargetItem calls
		// m_viewMain.ResetTarget.
		CDebugRule.Assert( "View_Forge_Target::m_viewMain = null", m_viewMain != null );
	}

	#endregion

	#region Override

	public override void Init()
	{
		base.Init();
		CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Target::Init()");
		Refresh_impl(false);
	}

	private void Refresh_impl(bool bChangeTab)
	{
		base.Refresh();

		Clear();

		if( false == NGUI_Main.IsTest )
		{
			int count = 0;
			CClientLand rLand = CClientSimulationComponent.Instance.Land;
			foreach (CClientAvatar avatar in rLand.AvatarInventory.IterateContent())
			{
				// Equipped items are added with bEquip true and inventory items after them with
				// false; nCount keeps counting across both.
				AddGridItem_EquipmentItem(avatar.SlotInventory.IterateContent(), ref count, true);
			}			
			AddGridItem_EquipmentItem (rLand.ItemInventory.IterateContent (), ref count, false);
		}
		Grid_Item.repositionNow = true;
	}

	void AddGridItem_EquipmentItem(IEnumerable<CSimulationObject> rContent,  ref int nCount, bool bEquip)
	{
		foreach (CClientItem rItem in rContent)
		{
			if( Enum.ITEM_SORT_TYPE.IST_EQUIPMENT != rItem.SortType )
				continue;
			switch (rItem.SlotType)
			{
				case Enum.EQUIP_TYPE.EQUIP_ARMOR:
				case Enum.EQUIP_TYPE.EQUIP_WEAPON:
				AddItemIcon(m_ItemUnits, Grid_Item, SampleDragObject, rItem, ++nCount, bEquip);
					break;
				default:
					break;
			}
		}
	}

	void AddItemIcon(ArrayList itemList,
	                 UIGrid grid,
	                 UIDragObject sampleDragObj,
	                 CClientItem rItem,
	                 int focusID,
	                 bool bEquip)
	{
		GameObject obj = NGUITools.AddChild(grid.gameObject, prefabGridItem);
		Vector3 scale = obj.transform.localPosition;
		scale.z = 10000;
		obj.transform.localPosition = scale;

		Item_ForgeTarget comp = obj.GetComponent<Item_ForgeTarget>();
		comp.SetItem(rItem, bEquip);

		UICheckbox checkbox = obj.GetComponent<UICheckbox>();
		checkbox.eventReceiver = this.gameObject;
		// Makes every icon under the grid part of one radio group, so checking one unchecks the
		// others and only one target stays checked.
		checkbox.radioButtonRoot = Grid_Item.transform;

		UIDragObject dragObjComp = obj.AddComponent<UIDragObject>();
		dragObjComp.Copy(sampleDragObj);

		// Stores the GameObject rather than the component, which is what Clear expects when it
		// destroys the list.
		itemList.Add(obj);
	}
	
	void OnSelect_Item()
	{
		UICheckbox current = UICheckbox.current;
		// Uncheck events, such as the previous icon being cleared by the radio group, are ignored;
		// m_idTarget keeps the last checked item.
		if( current.isChecked )
		{
			Item_ForgeTarget comp = current.GetComponent<Item_ForgeTarget>();
			SetTarget(comp.TargetItem);
		}
	}

	void SetTarget(CClientItem rItem)
	{
		m_idTarget = rItem.Self;
		SetItemDescription(rItem);
	}

	void OnDoubleCheck_Item(GameObject go)
	{
		OnClick_Ok();
	}

	void SetItemDescription(CClientItem rItem)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "SetItemDescription() ");
		if( NGUI_Main.IsTest || rItem == null )
		{
			descriptionMgr.Clear();
			return;
		}
		string text = UITableHelper.instance.GetItemDescription_Long(rItem);
		// Flattens the multi-line description into one comma-separated line before handing it to
		// the label mover.
		text = text.Replace("\n", ", ");
		descriptionMgr.SetText(text);
	}

	void Clear()
	{
		foreach (GameObject obj in m_ItemUnits)
		{
			GameObject.DestroyImmediate(obj);
		}
		m_ItemUnits.Clear();

		this.ClearTargetItem();
	}

	private void ClearTargetItem()
	{
		descriptionMgr.Clear();
		m_idTarget = null;
		m_viewMain.ResetTarget();
	}

	void OnClick_Ok()
	{
		// Passes null if no icon has been checked since the last rebuild.
		m_viewMain.SetTarget( m_idTarget );
		m_ParentMultiView.OpenView( 0, false );
	}

	#endregion
}
