/*
 * Lets the player pick up to 30 inventory items as forge materials for the target chosen in
 * View_Forge_Main and shows the expected success rate. Refresh destroys the old icons and the
 * selection, rebuilds the grid from the land's item inventory, then redraws the gauge. Each
 * checkbox toggle runs OnSelect_Item, which updates the selection and redraws. GetSuccessRate
 * divides the selected materials' summed FP by the forge table's FP for the target, and the rate
 * picks one of six gauge sprites and messages. OnClick_Ok copies the selection into the main
 * view's Materials and opens view 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Enum = ION.Rule;
using Share = ION.Share;
using ION.Rule;
using ION.Simulation;

/// <summary>
/// 강화재료 선택 뷰.
/// </summary>
public class View_Forge_Material : MyUIUnit_MultiViewBase
{
	#region Static

	private static string[] gaugeColors = new string[]
	{
		"RefineGaugebar01",
		"RefineGaugebar02",
		"RefineGaugebar03",
		"RefineGaugebar04",
		"RefineGaugebar05",
		"RefineGaugebar06"
	};

	private static uint[] rateMessages = new uint[]
	{
		170000004u,
		170000005u,
		170000006u,
		170000007u,
		170000008u,
		170000009u,
	};

	#endregion

	#region Prooperties

	protected Share.CClientShareComponent ShareComponent
	{
		get { return Share.CClientShareComponent.Instance; }
	}
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	#endregion

	#region Private Fields

	public GameObject prefabGridItem;
	public UIGrid Grid_Item;
	public UIDragObject SampleDragObject;

	public UISlider sliderSuccessRate;
	public UILabel textSuccessRate;
	public UILabel textSuccessDebug;
	public UILabel textTitle;

	private float m_MaxFP;
	private float m_CurrentFP;

	private View_Forge_Main m_viewMain;

	private ArrayList m_arrayMaterial = new ArrayList();
	private ArrayList m_ItemUnits = new ArrayList();

	#endregion

	#region MonoBehaviour Methods

	protected override void Start()
	{
		if (IsStarted) return;
		base.Start();
		CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Material::Start()");

		UIHelper.ClearLabel(textSuccessDebug);

		// View 0 of the parent multi-view must be View_Forge_Main, because Clear and OnClick_Ok
		// hand the materials over through it.
		m_viewMain = m_ParentMultiView.GetView(0) as View_Forge_Main;
		CDebugRule.Assert( "View_Forge_Material::m_viewMain = null", m_viewMain != null );
	}

	#endregion

	#region Override

	public override void Init()
	{
		base.Init();
		CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Material::Init()");
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		Clear();

		if( false == NGUI_Main.IsTest )
		{
			int count = 0;
			CClientLand rLand = SimulationComponent.Land;
			AddGridItem(rLand.ItemInventory.IterateContent(), ref count, false);			
		}
		// Asks the grid to lay out the rebuilt icons. Clear uses DestroyImmediate, so the old
		// icons are already gone rather than waiting for the end of the frame.
		Grid_Item.repositionNow = true;

		// Clear has just emptied the selection, so this resets the gauge and the count text to an
		// empty selection.
		SetSuccessRate( m_arrayMaterial ); 
	}

	#endregion

	#region Private methods

	private void AddGridItem(IEnumerable<CSimulationObject> rContent, ref int nCount, bool bEquip)
	{
		foreach (CClientItem rItem in rContent)
		{
			// Utility and material sort types are left out of the grid; every other item except
			// the current forge target becomes an icon.
			switch (rItem.SortType)
			{
				case Enum.ITEM_SORT_TYPE.IST_UTILITY:
				case Enum.ITEM_SORT_TYPE.IST_MATERIAL:
					break;

				default:
					if ( null != View_Forge_Main.TargetItemID )
					{
						if (View_Forge_Main.TargetItemID.IsSame(rItem.Self))
							continue;
					}
					AddItemIcon(m_ItemUnits, Grid_Item, SampleDragObject, rItem, ++nCount, bEquip);
					break;
			}
		}
	}

	private void AddItemIcon(ArrayList itemList, UIGrid grid, UIDragObject sampleDragObj, CClientItem rItem, int focusID, bool bEquip)
	{
		GameObject obj = NGUITools.AddChild(grid.gameObject, prefabGridItem);
		Item_ForgeTarget comp = obj.GetComponent<Item_ForgeTarget>();
		comp.SetItem(rItem, bEquip);

		UICheckbox checkbox = obj.GetComponent<UICheckbox>();
		checkbox.eventReceiver = this.gameObject;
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
			// The selection is capped at 30, the same maximum that GetCurrentCountText shows.
			if(m_arrayMaterial.Count >= 30 )
				return;
			m_arrayMaterial.Add(comp.TargetItem);
		}
		else
			m_arrayMaterial.Remove(comp.TargetItem);

		SetSuccessRate(m_arrayMaterial);
	}

	private void Clear()
	{
		foreach (Item_ForgeTarget comp in m_ItemUnits)
		{
			GameObject.DestroyImmediate(comp.gameObject);
		}
		m_ItemUnits.Clear();

		// Dropping the grid icons also empties the main view's material list and the selection,
		// since those items are no longer on screen (and a forge may have used them).
		m_viewMain.Materials.Clear();
		m_arrayMaterial.Clear();
	}

	public void ClearMaterial()
	{
		foreach (Item_ForgeTarget comp in m_ItemUnits)
		{
			UICheckbox checkbox = comp.GetComponent<UICheckbox>();
			checkbox.ForceReset();
		}
		m_arrayMaterial.Clear();
	}

	/// <summary>
	/// 성공 확률을 계산해 슬라이더로 표시한다.
	/// </summary>
	/// <param name="arrayMaterial"></param>
	private void SetSuccessRate( ArrayList arrayMaterial )
	{
		float rate = GetSuccessRate( arrayMaterial );

		UISprite sprite = sliderSuccessRate.foreground.GetComponent<UISprite>();
		CDebugRule.Assert("SetSuccessRate() : sprite != null", sprite != null );
		sprite.spriteName = GetGetColor(rate);

		// For rates above 1 the slider stays at full, while the gauge sprite and the text still
		// use the uncapped rate up to 3.
		sliderSuccessRate.sliderValue = rate > 1 ? 1 : rate;
		sliderSuccessRate.ForceUpdate();

		textSuccessRate.text = GetSucessRateText(rate);

		if( Application.isEditor )
			textSuccessDebug.text = GetSucessRateDebugText();
		textTitle.text = GetCurrentCountText( arrayMaterial );
	}

	void OnClick_Ok()
	{
		// 강화 화면에 선택한 아이템 목록을 전달해준다.
		m_viewMain.Materials.Clear();
		m_viewMain.Materials.AddRange( m_arrayMaterial );
		m_ParentMultiView.OpenView( 0, false );
	}

	/// <summary>
	/// 재료들의 성공확률이 어느정도인지 얻어낸다.
	/// </summary>
	/// <param name="arrayMaterial">선택된 재료들</param>
	/// <returns>성공 확률. 1 = 100%, 2 = 200%, 3= 300%.</returns>
	public float GetSuccessRate( ArrayList arrayMaterial )
	{
		// Runs Start first if needed, so the view's setup is done even when this public method is
		// called before the view has started.
		if(false == IsStarted )
			Start();

		float rate = 0;

		if( null == View_Forge_Main.TargetItemID )
			return 0f;

		CClientItem item = UIHelper.FindItemByID(View_Forge_Main.TargetItemID);
		CDebugRule.Assert("View_Forge_Material::GetSuccessRate()", item != null );

		GRADE_TYPE gradeItem = GRADE_TYPE.GRADE_UNKNOWN;
		// The forge table is always looked up at refine step 1 for the target's grade; its Fp is
		// the amount of FP that gives a rate of 1.
		uint refineStep = 1;
		if (!UITableHelper.instance.LookupItemGrade( item.ItemIndex, ref gradeItem))
		{
			return CDebugRule.ErrorReturn( rate );	
		}

		
		Share.CForgeUnitTable forgeTable = null;
		if( false == ShareComponent.LookupTable(TABLE_TYPE.FORGE_UNIT, ref forgeTable) )
		{
			return CDebugRule.ErrorReturn( rate );	
		}
		
		Share.CForgeUnit forgeUnit = null;
		if( false == forgeTable.LookupData(gradeItem, refineStep, ref forgeUnit))
		{
			return CDebugRule.ErrorReturn( rate );
		}
		
		CDebugRule.Assert("forgeUnit.Fp = 0 idxItem:" + item.ItemIndex, (forgeUnit.Fp != 0));
		m_MaxFP = (float)forgeUnit.Fp;
		m_CurrentFP = 0f;
		foreach (CClientItem rMaterial in arrayMaterial)
		{
			Share.CItemData itemData = null;
			if (false == UITableHelper.instance.ItemDataTable.LookupData(rMaterial.ItemIndex, ref itemData))
			{
				return CDebugRule.ErrorReturn(rate);
			}

			m_CurrentFP += itemData.FP;
			if (rMaterial.Level > 0)
				m_CurrentFP += (itemData.FP * ((float)rMaterial.Level / 6.0f));

		}

		// For example, a table Fp of 100 with materials worth 40 and 45 gives 0.85; a total of 350
		// gives 3.5, which is capped at 3.
		rate = m_CurrentFP / m_MaxFP;
		if (rate > 3)
			rate = 3;
		return rate;
	}

	/// <summary>
	/// 성공 확률에 따라 인덱스를 구한다.
	/// </summary>
	/// <param name="fRate">0 ~ 3</param>
	/// <returns>인덱스. 0 ~ 5</returns>
	public int GetRateIndex(float fRate)
	{
		// Truncates the rate to a whole percent and picks one of six bands: up to 50, under 100,
		// up to 150, up to 200, up to 250, and above that. A rate of 0.85 gives 85 and index 1;
		// 0.999 gives 99 and index 1.
		int rate = (int)(fRate * 100);
		if (rate <= 50)	{ return 0; }
		if (rate < 100) { return 1; }
		if (rate <= 150){ return 2; }
		if (rate <= 200){ return 3; }
		if (rate <= 250){ return 4; }
		return 5;
	}

	/// <summary>
	/// 성공 확률에 따라 게이지의 색을 바꾼다.
	/// </summary>
	/// <param name="fRate">0 ~ 3</param>
	/// <returns>색  이름</returns>
	public string GetGetColor(float fRate)
	{
		int rateIndex = GetRateIndex(fRate);
		return gaugeColors[rateIndex];
	}

	public string GetSucessRateText(float fRate)
	{
		// The shown percentage stops at 100, while the message chosen by the band still varies up
		// to rate 3, so a rate of 2.4 shows 100 with message index 4.
		int rate = fRate > 1 ? 100 : (int)(fRate * 100);
		int rateIndex = GetRateIndex(fRate);
		return(UIHelper.UI_STR(rateMessages[rateIndex], rate));
	}

	public string GetSucessRateDebugText()
	{
		// Shows the accumulated FP against the table's Fp from the last GetSuccessRate call, both
		// truncated to integers.
		return string.Format("{0}/{1}", (int)m_CurrentFP, (int)m_MaxFP);
	}

	public string GetCurrentCountText(ArrayList arrayMaterial)
	{
		return UIHelper.UI_STR(170000001u, arrayMaterial.Count, 30 );
	}

	#endregion
}
