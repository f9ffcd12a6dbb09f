/*
 * Builds a production dialog for a facility and lets the user pick one of its works to produce. It
 * reads the unit type from the facility in UserData, or uses a fixed default in test mode, and
 * looks up that unit's work list. It groups the works by the icon of their reward item and shows
 * one entry per group in the product grid. When the product grid settles on an entry, that group's
 * works fill the series grid, and settling there selects a work. Selecting a work updates the lock
 * state, the reward display, the material list and the on/off produce button. The produce click
 * checks the lock, any running work, level, energy and materials again, then hands the work to the
 * town page controller and closes the parent dialog.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;
using UnityEngine;

public class View_ProduceList_Item : View_PrefabBase
{
	/* Establish (MonoBehaviour methods) */
	
	protected override void Start()
	{
		// Start can be reached more than once, so this guard keeps base.Start and the capture of
		// the reset positions to a single run.
		if (true == IsStarted)
			return ;
	
		base.Start();
		
        CDebugRule.Assert(string.Empty, null != Grid_Product);
		
		// The captured positions are restored by Clear_ProduceList and ClearSeries, so each
		// rebuilt grid starts from its layout position and not from wherever scrolling left it.
		m_gridResetPos_Produce = Grid_Product.transform.localPosition;
		
		m_gridResetPos_Series = Grid_Series.transform.localPosition;
	}
	
	/* Establish (public methods) */
	public override void Show()
    {
        base.Show();
		
        // InitProduceList already ends with CreateLeftPosition, so this call rebuilds the same
        // entries. If InitProduceList returned early on a lookup failure, this call still builds
        // from whatever groups were filled before the failure.
        InitProduceList();
		
		CreateLeftPosition();
    }
    public override void Refresh()
    {
        base.Refresh();
    }
	
	/* Establish (private methods) */

	private void InitProduceList()
	{	
        // The grouping lists are emptied before the table is cleared because
        // m_listWorkIndexForSorting holds the same list objects.
        foreach (DictionaryEntry n in m_mapRewardItemToWorkIndex)
        {
            ArrayList list = (ArrayList)n.Value;
            list.Clear();
        }
        m_mapRewardItemToWorkIndex.Clear();
        m_listWorkIndexForSorting.Clear();

        // This default is kept only when NGUI_Main.IsTest is true; otherwise the facility's
        // UnitIndex replaces it.
        uint unitType = 40003; //   임시아이템 (버섯) 생성이 선택된 상태로 기본.

        if (false == NGUI_Main.IsTest)
        {
            GameObject obj = (GameObject)this.UserData;
            GameFacility sbUnit = null;

            // UserData must be the facility's GameObject. When it is null, the groups stay empty
            // after the clear above.
            if (null == obj)
            {
                CDebugRule.Error();
                return;
            }

            sbUnit = obj.GetComponent<GameFacility>();

            unitType = sbUnit.UnitIndex;
        }

        /* Title Text {{ */

        TextTitle.text = UITableHelper.instance.GetItemName(unitType);

        /* }} Title Text */

        /* Setting Product-List {{ */

        CProduceUnit cProduceUnit = null;

        // The produce unit table maps the unit type to its list of work indexes; if the lookup
        // fails, nothing is grouped.
        if (false == UITableHelper.instance.ProduceUnitTable.LookupData(unitType, ref cProduceUnit))
        {
            CDebugRule.Error();
            return;
        }

        foreach (uint target in cProduceUnit.WorkList)
        {
            CWorkReward cWorkReward = null;

            // A missing reward entry stops the loop partway, so groups already added stay and
            // later works are not shown.
            if (false == UITableHelper.instance.WorkRewardTable.LookupData(target, ref cWorkReward))
            {
                CDebugRule.Error();
                return;
            }

            uint item = cWorkReward.ItemBundle.ItemIndex;
            
            uint icon = UITableHelper.instance.GetItemIcon(item);
            
            ArrayList work;
            
            // Groups are keyed by icon, not by item, so different reward items that share an icon
            // fall into one group. For example, works A and B with reward items 1 and 2 that both
            // use icon 7 give one group [A, B] and one product entry.
            if (false == m_mapRewardItemToWorkIndex.ContainsKey(icon))
            {
                work = new ArrayList();
                
                m_mapRewardItemToWorkIndex.Add(icon, work);
                
                m_listWorkIndexForSorting.Add(work);
            }
            else
            {
                work = m_mapRewardItemToWorkIndex[icon] as ArrayList;
            }

            // Entries are added in WorkList order, which becomes their order in the series grid.
            CWorkIndexWithNumber workInfo = new CWorkIndexWithNumber(item, cWorkReward.ItemBundle.Number, target);

            work.Add(workInfo);
        }

		CreateLeftPosition();
        /* }} Setting Product-List */
    }
	
	private void CreateLeftPosition()
	{
		Clear_ProduceList();
		
		int index = 0;
		
		foreach (ArrayList n in m_listWorkIndexForSorting)
		{
			// A group is only created just before its first entry is added, so n[0] always exists;
			// the first item of the group labels the whole entry.
			CWorkIndexWithNumber info0 = n[0] as CWorkIndexWithNumber;
			
			uint target = info0.idxItem;
			
			GameObject obj = NGUITools.AddChild(Grid_Product.gameObject, PrefabProduct) as GameObject;
			
			ProduceList_Item_Name itemName = obj.GetComponent<ProduceList_Item_Name>();
			
			itemName.SetProduceItem(target);
			
            /* GridDragDropMgr {{ */

            UIDragObject dragObject = obj.AddComponent<UIDragObject>();
            
            // The drag settings come from the sample object assigned in the inspector.
            dragObject.Copy(SampleDragObject);
            
            UIButton_GridFocus uIButton_GridFocus = obj.GetComponent<UIButton_GridFocus>();
            
            uIButton_GridFocus.targetGrid = Grid_Product;
            
            // IDs are 1-based to match the 1-based focus indexes that DoSelectProduceIcon
            // range-checks.
            uIButton_GridFocus.ID = index + 1;
            /* }} GridDragDropMgr */
			
            m_ProduceList.Add(obj);

            index++;
		}
		
        // Layout is deferred to the grid through this flag rather than done here.
        Grid_Product.repositionNow = true;
	}
	
	private void Clear_ProduceList()
	{
		// DestroyImmediate removes the old entries at once, so the child counts read in
		// OnGridReposition no longer include them.
		foreach (GameObject n in m_ProduceList)
			Object.DestroyImmediate(n);
		
		m_ProduceList.Clear();
		
		Grid_Product.transform.localPosition = m_gridResetPos_Produce;
	}
	
	private void OnClick_Close()
	{
		ParentDlg.Close();
	}

    /** Work/제조 button (On) */
    private void OnClick_Produce()
    {
        /* Work Command {{ */

        if (TargetWorkIndex == 0)
        {
            Mgr_SystemMessage.SM(142);
            return;
        }
        
        uint targetWork = TargetWorkIndex;
        GameObject goTarget = (GameObject)this.UserData;
        GameFacility gfTarget = goTarget.GetComponent<GameFacility>();

        // A facility without a simulation object, or one whose Self is empty, ends the click
        // without any message.
        if (null == gfTarget || null == gfTarget.SimulObject || true == gfTarget.SimulObject.Self.IsEmpty())
        {
            return;
        }

        CClientUnit rTarget = (CClientUnit)gfTarget.SimulObject;
        // CanWork_Produce shows its own message on most failures, so nothing more is shown here.
        if (false == CanWork_Produce(targetWork, rTarget))
            return;

        /* }} Work Command */

        /* Opning/Closing {{ */

        if (true == UIHelper.IsCanWork(goTarget))
        {
            GUIController_TownPage controller = GUIController_TownPage.This;

            controller.DoWork(TargetWorkIndex, goTarget, Mgr_Gaugebar.Type.workingProduce);

            ParentDlg.Close();
            /* }} Opning/Closing */

        }

    }

	private bool CanWork_Produce(uint idxWork, CClientUnit rUnit)
	{		
		// m_bLock is set by SetWork when the land level is below the work level; this check
		// refuses silently, before the level check below could show error 21.
		if (true == m_bLock)
		{	
			return false;
		}

        // A unit that already has a work cannot take another, and the refusal is silent.
        if (true == UIHelper.IsExistWork(rUnit))
        {
            return false;
        }
		
		CProduceWorkTable rTable	= null;
		
		if (!ShareComponent.LookupTable<CProduceWorkTable>(TABLE_TYPE.PRODUCE_WORK, ref rTable))
		{
			CDebugRule.Error();
			return false;
		}
		
		CProduceWork rWork	= null;
		
		if (!rTable.LookupData(idxWork, ref rWork))
		{
			CDebugRule.Error();
			return false;
		}

        CClientLand rLand = SimulationComponent.Land;

        CDebugRule.Assert(string.Empty, null != rLand);

        // The checks run in order: level, then energy, then each material. The first failure shows
        // its message and stops, so each click shows at most one message.
        if (rWork.Level > rLand.Level)
        {
            MessageBoxMgr.MB_Error(21);
            return false;
        }

        if (false == rLand.Ep.IsEnoughPoint(rWork.Ep))
        {
            MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.MakePotion);
            return false;
        }
		
		foreach (CItemBundle temp in rWork.ItemList)
		{
            if (false == rLand.ItemInventory.IsEnoughItem(temp))
			{
                CItemText itemText = null;
                string strName = null;

                // The material name comes from the item text table and falls back to the item
                // number, so the message always names the missing item.
                if (true == UITableHelper.instance.ItemTextTable.LookupData(temp.ItemIndex, ref itemText))
                {
                    strName = itemText.Name;
                }
                else
                {
                    strName = temp.ItemIndex.ToString();
                }

                string strMsg = UIHelper.STR(100039, strName);

				MessageBoxMgr.MB_Error(strMsg);
			
				return false;
			}
		}
		
		return true;
	}
	
	private void DoSelectProduceIcon(int index)
	{
		// The index is 1-based. For example, focus 1 maps to m_ProduceList[0], while 0 or any
		// value above Count takes the else branch.
		if (0 < index && index <= m_ProduceList.Count)
        {
            GameObject obj = (GameObject)m_ProduceList[index - 1];
            
            ProduceList_Item_Name itemName = obj.GetComponent<ProduceList_Item_Name>();

            uint item = itemName.TargetItemIndex;
            
            uint icon = UITableHelper.instance.GetItemIcon(item);
            
            // The icon is recomputed from the entry's label item, which is the first item of its
            // group, so it finds the group built in InitProduceList.
            ArrayList work = m_mapRewardItemToWorkIndex[icon] as ArrayList;

            SetSeries(work);

            /* Sound. */
            if (false == NGUI_Main.IsTest)
            {
                string targetSound = UITableHelper.instance.GetItemSound(itemName.TargetItemIndex);
                ION_GameSoundManager.PlaySoundOneshot_ForUI(targetSound);
            }
        }
        else
        {
            // Only the target work is cleared; the series and material lists keep their last
            // contents.
            targetItemCard.WorkIndex = 0;
        }
	}
	
	private void SetSeries(ArrayList works)
	{
		ClearSeries();
		
		int index = 0;
		
		foreach (CWorkIndexWithNumber n in works)
		{
			GameObject obj = NGUITools.AddChild(Grid_Series.gameObject, PrefabSeries) as GameObject;
			
            ProduceList_Item_Series series = obj.GetComponent<ProduceList_Item_Series>();
			
            uint seriesIndex = UITableHelper.instance.GetSeriesIndex(n.idxItem);

            // A series index of 0 fails the assert, and the message names the reward item.
            CDebugRule.Assert(string.Format("GetSeriesIndex() Error, idxItem : {0}", n.idxItem), 0 != seriesIndex);

            series.Set(n.idxWork, seriesIndex);

            UIDragObject dragObject = obj.AddComponent<UIDragObject>();

            dragObject.Copy(SampleDragObject_Serise);

            UIButton_GridFocus uIButton_GridFocus = obj.GetComponent<UIButton_GridFocus>();

            uIButton_GridFocus.targetGrid = Grid_Series;

            // These 1-based IDs match the range check in OnGridLerpFinish_Series.
            uIButton_GridFocus.ID = index + 1;

            m_SeriesList.Add(obj);

            index++;
		}

        Grid_Series.repositionNow = true;
    }

    private void SetWork(uint idxWork)
    {
        // The item card is set first, so TargetWorkIndex points at this work even if a lookup
        // below returns early.
        targetItemCard.WorkIndex = idxWork;

        workButtonDescription.SetProductWork(idxWork);

        CProduceWorkTable rTable = null;

        if (!ShareComponent.LookupTable<CProduceWorkTable>(TABLE_TYPE.PRODUCE_WORK, ref rTable))
        {
            CDebugRule.Error();
            return;
        }

        CProduceWork rWork = null;

        if (!rTable.LookupData(idxWork, ref rWork))
        {
            CDebugRule.Error();
            return;
        }

        CClientLand rLand = SimulationComponent.Land;

        // The work is locked while the land level is lower than the work level. For example, land
        // level 3 and work level 5 lock it and show the required level, 5.
        if (rLand.Level < rWork.Level)
        {
            Text_LockLevel.text = UIHelper.STR(400010004, rWork.Level);
            m_bLock = true;
        }
        else 
        {
            m_bLock = false;
        }
        NGUITools.SetActive(LockObject, m_bLock);

        // 보상 수량
        CWorkReward cWorkReward = null;

        // A failure here returns before the button state and the material list are updated, so
        // they keep their earlier state.
        if (false == UITableHelper.instance.WorkRewardTable.LookupData(idxWork, ref cWorkReward))
        {
            CDebugRule.Error();
            return;
        }

        rewardDescription.SetCount(cWorkReward.ItemBundle.Number);

        rewardDescription.SetExp(cWorkReward.Xp);

        // Energy is not checked here, so the on button can show while CanWork_Produce still
        // refuses for lack of energy.
        bool bCanProduce = true;

        foreach (CItemBundle bundle in rWork.ItemList)
        {
            if (false == rLand.ItemInventory.IsEnoughItem(bundle))
            {
                bCanProduce = false;
                break;
            }
        }

        // Exactly one of the two produce buttons is active at a time.
        bool bIsOn = (bCanProduce && false == m_bLock);
        NGUITools.SetActive(Btn_Produce_On, bIsOn);
        NGUITools.SetActive(Btn_Produce_Off, false == bIsOn);

        SetMaterialList(idxWork);
    }

    private void SetMaterialList(uint idxWork)
    {
        Clear_MaterialList();

        CProduceWork cProduceWork = null;

        // When the work is missing from the table, the material grid is left empty after the
        // clear.
        if (UITableHelper.instance.ProduceWorkTable.LookupData(idxWork, ref cProduceWork))
        {
            foreach (CItemBundle item in cProduceWork.ItemList)
            {
                GameObject obj = NGUITools.AddChild(Grid_Material.gameObject, PrefabMaterial) as GameObject;

                MaterialList_Item material = obj.GetComponent<MaterialList_Item>();
                // Each material row shows the count held in the land inventory next to the count
                // the work needs.
                int nNumber_Inventory = UIHelper.GetItemTotalNumberFromLandInventory(item.ItemIndex);
                int nNumber_Item = item.Number;

                material.SetMaterial(item.ItemIndex, nNumber_Inventory, nNumber_Item);

                UIDragObject dragObject = obj.AddComponent<UIDragObject>();

                dragObject.Copy(SampleDragObject_Material);

                m_MaterialList.Add(obj);
            }

            Grid_Material.repositionNow = true;
        }
    }
	
	private void OnGridLerpFinish(int nFocusIndex)
	{
		DoSelectProduceIcon(nFocusIndex);
	}
	
	private void OnGridReposition()
	{
		// A pending focus index is applied once and then reset. Otherwise the grid focuses the
		// second entry when it has two or more, the first when it has one, and none when it is
		// empty; for example, 3 children get focus 2.
		if (0 != m_nFocusIndex)
        {
            Grid_Product.SetFocusIndex(m_nFocusIndex);
            
			m_nFocusIndex = 0;
        }
        else
        {
            if (Grid_Product.transform.childCount >= 2)
                Grid_Product.SetFocusIndex(2);
            else if (Grid_Product.transform.childCount >= 1)
                Grid_Product.SetFocusIndex(1);
        }
	}

    private void Clear_MaterialList()
    {
        foreach (GameObject n in m_MaterialList)
            Object.DestroyImmediate(n);

        m_MaterialList.Clear();
    }

    #region - Series -
    private void OnGridLerpFinish_Series(int nFocusIndex)
    {
        // Out-of-range indexes are ignored, so the selected work stays unchanged.
        if (0 < nFocusIndex && nFocusIndex <= m_SeriesList.Count)
        {
            GameObject obj = (GameObject)m_SeriesList[nFocusIndex - 1];

            ProduceList_Item_Series itemSeries = obj.GetComponent<ProduceList_Item_Series>();

            SetWork(itemSeries.WorkIndex);
        }
    }

    private void OnGridReposition_Series()
    {
        // This uses the same default focus rule as the product grid: the second entry when there
        // are at least two, else the first.
        if (Grid_Series.transform.childCount >= 2)
            Grid_Series.SetFocusIndex(2);
        else if (Grid_Series.transform.childCount >= 1)
            Grid_Series.SetFocusIndex(1);
    }
    private void ClearSeries()
    {
        foreach (GameObject n in m_SeriesList)
            Object.DestroyImmediate(n);

        m_SeriesList.Clear();

        // Resetting the position here makes a new series list start unscrolled.
        Grid_Series.transform.localPosition = m_gridResetPos_Series;
    }

    #endregion - Series -

    /* Internal declarations */
	
	public 	class CWorkIndexWithNumber
	{
		/// <summary>
		/// idxItem is the reward item, nNumber the reward amount and idxWork the work that produces
		/// it.
		/// </summary>
		public uint	idxItem;
		
		public int nNumber;

        public uint idxWork;
		
		public CWorkIndexWithNumber(uint i, int n, uint w)
		{
			idxItem		= i;
			
			nNumber		= n;
			
            idxWork     = w;
		}
	}
		
	/// <summary>
	/// Maps an icon to an ArrayList of CWorkIndexWithNumber entries.
	/// </summary>
	private Hashtable		m_mapRewardItemToWorkIndex = new Hashtable();
	/// <summary>
	/// Holds the same lists in first-seen order; Hashtable enumeration order is not insertion
	/// order, so this list drives the grid order.
	/// </summary>
	private ArrayList 	    m_listWorkIndexForSorting = new ArrayList();
	/// <summary>
	/// The entry at position i has grid ID i + 1.
	/// </summary>
	private ArrayList		m_ProduceList = new ArrayList();
	private ArrayList       m_MaterialList = new ArrayList();
    private ArrayList       m_SeriesList = new ArrayList();

	/// <summary>
	/// Set only by SetWork; it blocks CanWork_Produce.
	/// </summary>
	private bool            m_bLock = false;
	
	private int				m_nFocusIndex	= 0;

    private Vector3         m_gridResetPos_Produce;

    private Vector3         m_gridResetPos_Series;
	
	/* Component Prefabs */
	public UILabel 			TextTitle;
	
	public GameObject 		PrefabProduct;
	
	public UIGrid			Grid_Product;
	public GameObject 		LockObject;
    public UILabel          Text_LockLevel;
	
	public Product_ItemCard	targetItemCard;

    public UIGrid Grid_Series;
    public GameObject PrefabSeries;

	public UIGrid       	Grid_Material;
	public GameObject		PrefabMaterial;
	
	public CSetButtonDescription	workButtonDescription;
	
	public CSetReward	rewardDescription;
	
	public UIDragObject		SampleDragObject;
    public UIDragObject SampleDragObject_Serise;
	public UIDragObject		SampleDragObject_Material;
	
	public GameObject Btn_Produce_On;
	public GameObject Btn_Produce_Off;
	
	/// <summary>
	/// A value of 0 means no work is chosen.
	/// </summary>
	public uint TargetWorkIndex
	{
		get { return targetItemCard.WorkIndex; }
	}
    protected CClientShareComponent		ShareComponent
    {
        get { return CClientShareComponent.Instance; }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }
}
