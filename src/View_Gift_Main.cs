/*
 * Gift screen with two modes chosen by the parent's current view index: give up to 30 equipment or
 * unit items for a gift whose tier depends on their summed FP, or pay gems for a fixed gift. Start
 * reads the gift-work table into FP thresholds, the gem and gold price, and the gem gift's item
 * index. RefreshInventory rebuilds the icons, and it and every selection change set m_bCalcFP, so
 * DoCalcFP runs on the next Update to refresh the slider and the previewed gift. OnClick_Gift
 * checks free inventory space, the send flag and the cost or selection, then asks for confirmation
 * whose callback sends the request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Share = ION.Share;
using ION.Share;
using ION.Simulation;
using ION.Rule;

/// <summary>
/// 선물 : 선물 뷰.
/// </summary>
public class View_Gift_Main : MyUIUnit_MultiViewBase
{
	#region Private Fields

	public GameObject prefabMaterialItem;
	public UITable uitable_Material;
	public UIDragObject SampleDragObject;

	public UISlider sliderSuccessRate;
	public UILabel textSuccessDebug;

	public UILabel textGem;
	public UILabel textGold;
	public UILabel textDescription;

	public Unit_IconItem_WithName resultItem;
	public GameObject resultItem_Off;

	public GameObject resultIcon_On;
	public GameObject resultIcon_Off;

	float m_CurrentFP;
	/// <summary>
	/// Holds the Min values of the threshold rows in table order; DoCalcFP uses only the last one
	/// as the full-slider value.
	/// </summary>
	List<float> m_MaxFP = new List<float>();

	int m_nNeedGem;
	int m_nNeedGold;
	uint m_idxGemGifItem;

	ArrayList m_arrayMaterial = new ArrayList();
	ArrayList m_ItemUnits = new ArrayList();	
	
	/// <summary>
	/// Set by selection changes and refreshes, so several changes in one frame lead to a single
	/// DoCalcFP in Update.
	/// </summary>
	bool m_bCalcFP = false;

	// 얻은 선물이 젬선물인가?
	bool IsByGem { get { return 2 == Parent.CurrentViewIndex; } }
	#endregion

	#region MonoBehaviour Methods

	protected override void Start()
	{
		if (IsStarted) return;
		base.Start();

		UIHelper.ClearLabel(textSuccessDebug, true);

		///--- 조건값과 젬가격 추출
		CGiftWorkTable rGiftWorkTable = null;
		if (false == CClientShareComponent.Instance.LookupTable<CGiftWorkTable>(TABLE_TYPE.GIFT_WORK, ref rGiftWorkTable))
		{
			CDebugRule.Error();
			return;
		}
		
		// 추출
		int nSetMax = 0;
		List<CGiftWork>.Enumerator itor = rGiftWorkTable.ListItor;
		while( itor.MoveNext() )
		{
			CGiftWork rGiftUnit = itor.Current;
			// 이펙트 조건값 저장
			if( 0 != rGiftUnit.Min || 0 != rGiftUnit.Max )
			{
				m_MaxFP.Add( rGiftUnit.Min );
				CDebugRule.Log(LOG_TYPE.DEBUG, "rGiftUnit.Min : " + rGiftUnit.Min);
				nSetMax = Math.Max( rGiftUnit.Max, nSetMax );
			}
			// 비용 저장
			else
			{
				m_nNeedGem = rGiftUnit.ExpensePrice.Gem;
				m_nNeedGold = rGiftUnit.ExpensePrice.Gold;
				textGem.text = UIHelper.GetString_PriceGem(rGiftUnit.ExpensePrice.Gem);
				if(null != textGold)
					textGold.text =  UIHelper.GetString_PriceGold(rGiftUnit.ExpensePrice.Gold);
			}
		}

		// 젬 선물의 Item Index
		m_idxGemGifItem = 0;
		// The gem gift is the gift unit for the largest Max among the threshold rows.
		if( false == UITableHelper.instance.LookupGiftUnitData(nSetMax, ref m_idxGemGifItem))
		{
			CDebugRule.Error("error!!! View_Gift_Main() : Gem Gift Item Index");
		}
	}

	#endregion

	#region Override

	public override void Init()
	{
		base.Init();
		RefreshInventory();
	}

	protected override void Update()
	{
		base.Update();
		if( m_bCalcFP )
		{
			DoCalcFP( m_arrayMaterial );
			m_bCalcFP = false;
		}
	}

	public override void RefreshInventory()
	{
		base.RefreshInventory();

		Clear();

		if( false == NGUI_Main.IsTest )
		{
			int count = 0;
			CClientLand rLand = CClientSimulationComponent.Instance.Land;
			AddMaterialItem( rLand.ItemInventory.IterateContent(), ref count, false );
		}
		uitable_Material.repositionNow = true;

		m_bCalcFP = true;
	}

	#endregion

	#region Private methods

	private void AddMaterialItem(IEnumerable<CSimulationObject> rContent, ref int nCount, bool bEquip)
	{
		foreach (CClientItem rItem in rContent)
		{
			switch( rItem.SortType )
			{
				case ITEM_SORT_TYPE.IST_EQUIPMENT:
				case ITEM_SORT_TYPE.IST_UNIT:
					AddItemIcon(m_ItemUnits, uitable_Material, SampleDragObject, rItem, ++nCount, bEquip);
					break;
			}
		}
	}

	void AddItemIcon(ArrayList itemList, UITable table, UIDragObject sampleDragObj, CClientItem rItem, int focusID, bool bEquip)
	{
		GameObject obj = NGUITools.AddChild_FarAway(table.gameObject, prefabMaterialItem);
		Item_ForgeTarget comp = obj.GetComponent<Item_ForgeTarget>();
		comp.SetItem(rItem, bEquip);

		UICheckbox checkbox = obj.GetComponent<UICheckbox>();
		checkbox.eventReceiver = this.gameObject;
		// Toggles call OnSelect_Item on this view's GameObject.
		checkbox.activeMessage = "OnSelect_Item";
		UIDragObject dragObjComp = obj.AddComponent<UIDragObject>();
		dragObjComp.Copy(sampleDragObj);

		itemList.Add(comp);
	}

	void OnSelect_Item()
	{
		if( false == IsStarted )
			return;
		
		UICheckbox current = UICheckbox.current;
		Item_ForgeTarget comp = current.GetComponent<Item_ForgeTarget>();
		
		if (current.isChecked)
		{
			if(m_arrayMaterial.Count >= 30 )
			{
				// At the 30-item cap the box is unchecked again so that it matches the selection
				// list.
				current.ForceReset();
				return;
			}
			m_arrayMaterial.Add(comp.TargetItem);
		}
		else
			m_arrayMaterial.Remove(comp.TargetItem);
		m_bCalcFP = true;
	}
	
	void Clear()
	{
		foreach (Item_ForgeTarget comp in m_ItemUnits)
		{
			GameObject.DestroyImmediate(comp.gameObject);
		}
		m_ItemUnits.Clear();

		ClearMaterial();
	}

	public void ClearMaterial()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "ClearMaterial()");
		foreach (Item_ForgeTarget comp in m_ItemUnits)
		{
			UICheckbox checkbox = comp.GetComponent<UICheckbox>();
			checkbox.ForceReset();
		}
		m_arrayMaterial.Clear();
	}

	void DoCalcFP(ArrayList arrayMaterial)
	{
		// 젬으로 뽑기
		if(IsByGem)
		{
			// Gem mode ignores materials: the slider shows full and the preview is the fixed gem
			// gift.
			UIHelper.ClearLabel(textSuccessDebug);
			sliderSuccessRate.sliderValue = 1f;
			sliderSuccessRate.ForceUpdate();
			SetResultItem( m_idxGemGifItem );
			return;
		}

		// FP 계산
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoCalcFP()");
		m_CurrentFP = 0;
		foreach (CClientItem rMaterial in arrayMaterial)
		{
			Share.CItemData itemData = null;
			if (false == UITableHelper.instance.ItemDataTable.LookupData(rMaterial.ItemIndex, ref itemData))
			{
				CDebugRule.Error();
				return;
			}

			m_CurrentFP += itemData.FP;
			if (rMaterial.Level > 0)
				m_CurrentFP += (itemData.FP * ((float)rMaterial.Level / 6.0f));
		}

		// SLIDER
		textSuccessDebug.text = ((int)m_CurrentFP).ToString();

		// For example, with threshold Mins ending in 100 and materials worth 130 FP, the slider
		// shows 1 and the gift lookup uses 100. With no materials the lookup uses 1, since the
		// value is raised to at least 1.
		float Max = m_MaxFP[m_MaxFP.Count - 1];
		CDebugRule.Assert("Max = 0", Max != 0);
		float fRate = m_CurrentFP / Max;
		fRate = Math.Min(fRate, 1f);

		sliderSuccessRate.sliderValue = fRate;
		sliderSuccessRate.ForceUpdate();

		// 선물 ID
		float nRate = Math.Max(m_CurrentFP, 1f);
		if(nRate > Max)
			nRate = Max;
	
		uint idxGift = 0;
		// If the lookup leaves idxGift at 0, SetResultItem shows the no-gift state.
		UITableHelper.instance.LookupGiftUnitData( (int)nRate, ref idxGift);
		SetResultItem( idxGift );
	}

	void OnClick_Gift()
	{
		// 젬으로 뽑기
		if(IsByGem)
			OnClick_Gift_Gem();

		// 재료로 뽑기
		else
			OnClick_Gift_Item();
	}
	
	void OnClick_Gift_Gem()
	{
		int AnyItemCount = 0;
		// One free inventory slot is required. Otherwise the message is built with AnyItemCount,
		// the inventory maximum and 1 as arguments.
		if (false == UIHelper.IsEnoughInventory(1, ref AnyItemCount))
		{
			Mgr_SystemMessage.SM(UIHelper.STR(410010010u, AnyItemCount, NGUI_Main.Instance.InventoryMaxCount, 1));
			return;
		}

		// Returns without a message while UISavedValue.IsSended_WorkGift, which either send method
		// sets, is still true.
		if(UISavedValue.IsSended_WorkGift)
			return;

		CClientLand rLand = CClientSimulationComponent.Instance.Land;
		
		if (false == rLand.Money.IsEnoughGem(m_nNeedGem))
		{
			// 젬 부족! : 젬을 충전하시겠습니까?
			MessageBoxMgr.MB_NoEnoughGem( View_MB_Shortcut.CALL_TYPE.WorkGift );
			return;
		}

		// Confirming calls DoSendWorkGif_Gem on this object by name, with m_nNeedGem shown as the
		// price.
		MessageBoxMgr.MB_OkCancel_Price(
			UIHelper.UI_STR(300010120u), 
			this.gameObject,
			"DoSendWorkGif_Gem", 
			null, m_nNeedGem, true);
	}

	void OnClick_Gift_Item()
	{
		int AnyItemCount = 0;
		if (false == UIHelper.IsEnoughInventory(1, ref AnyItemCount))
		{
			Mgr_SystemMessage.SM(UIHelper.STR(410010010u, AnyItemCount, NGUI_Main.Instance.InventoryMaxCount, 1));
			return;
		}

		if(UISavedValue.IsSended_WorkGift)
			return;

		if( 0 == m_arrayMaterial.Count )
		{
			MessageBoxMgr.MB_Error(UIHelper.UI_STR(300010130u));
			return;
		}

		// A selection containing any equipment at StepIndex ITEM_HIGH_RANK or higher gets a
		// different warning text; both warnings confirm into DoSendWorkGif_Item.
		if( IsHaveHighRankMaterial() )
		{
			MessageBoxMgr.MB_Warring(UIHelper.UI_STR(300010110u), 
				this.gameObject,
			   	"DoSendWorkGif_Item", 
				null);
		}
		else
		{
			MessageBoxMgr.MB_Warring(UIHelper.UI_STR(300010140u), 
				this.gameObject,
				"DoSendWorkGif_Item", 
				null);
		}
	}

	void DoSendWorkGif_Gem()
	{
		CClientSimulationComponent rComp = CClientSimulationComponent.Instance;
		rComp.SendWorkGift();

		// Set after sending so that later gift clicks return early, and the simple loading image
		// is shown.
		UISavedValue.IsSended_WorkGift = true;
		NGUI_Main.Instance.ShowLoadingImage_Simple();
	}

	void DoSendWorkGif_Item()
	{
		List<uint> rList = new List<uint>();
		foreach (CClientItem rItem in m_arrayMaterial)
		{
			// Only each selected item's Self.Object id is sent.
			rList.Add( rItem.Self.Object );
		}

		CClientSimulationComponent rComp = CClientSimulationComponent.Instance;
		rComp.SendWorkGift( rList );

		UISavedValue.IsSended_WorkGift = true;
		NGUI_Main.Instance.ShowLoadingImage_Simple();
	}

	private bool IsHaveHighRankMaterial()
	{
		for (int i = 0, max = m_arrayMaterial.Count; i < max; ++i )
		{
			var item = m_arrayMaterial[i] as CClientItem;
			if( false == UITableHelper.instance.IsEquipmentItem( item ) )
				continue;
			if( UIHelper.ITEM_HIGH_RANK <= item.StepIndex )
				return true;
		}
		return false;
	}

	private void SetResultItem(uint idxGift)
	{
		// Index 0 means no gift: the off icons show and the result item is hidden. A description
		// appears only for a material gift.
		bool IsExist = 0 != idxGift;
		NGUITools.SetActive(resultIcon_On, IsExist );
		NGUITools.SetActive(resultIcon_Off, !IsExist );
		NGUITools.SetActive(resultItem_Off, !IsExist );
		NGUITools.SetActive( resultItem.gameObject, IsExist );
		resultItem.SetItem(idxGift);

		if( IsExist &&  false == IsByGem )
			textDescription.text = UIHelper.UI_STR(300010019u);
		else
			UIHelper.ClearLabel(textDescription);
	}
	#endregion
}
