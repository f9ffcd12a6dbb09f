/*
 * Builds a production dialog for a facility in which works are grouped by their exact reward item
 * index, with one product grid entry per item. Instead of a second grid, the Up and Down buttons
 * step through the works of the selected item, and each step shows that work's reward amount,
 * materials and produce button state. A shortcut work index taken from UIHelper can preselect the
 * entry whose group contains that work; it is consumed and reset on every build. The produce click
 * checks the lock, any running work, level, energy and materials again, then hands the work to the
 * town page controller and closes the parent dialog.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;
using UnityEngine;

public class View_ProduceList_Posion : View_PrefabBase
{
	/* Establish (MonoBehaviour methods) */
	
	protected override void Start()
	{
		// This guard keeps base.Start and the capture of the reset position to a single run.
		if (true == IsStarted)
			return ;
	
		base.Start();
		
        CDebugRule.Assert(string.Empty, null != Grid_Product);
		
		m_gridResetPos = Grid_Product.transform.localPosition;
	}
	
	/* Establish (public methods) */
	public override void Show()
    {
        base.Show();
		
        // InitProduceList already ran CreateLeftPosition and cleared the shortcut, so the next
        // call never matches it and selects the first entry directly. m_nFocusIndex from the first
        // pass stays set until OnGridReposition applies it.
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
        foreach (DictionaryEntry n in m_mapRewardItemToWorkIndex)
        {
            ArrayList list = (ArrayList)n.Value;
            list.Clear();
        }
        m_mapRewardItemToWorkIndex.Clear();
        m_arrayWorkListForSort.Clear();
        // Resetting the item to 0 makes the next SetTarget treat any item as new and start at step
        // 1.
        m_currentRewardItemIndex = 0;

        uint unitType = 40003;  // 임시아이템 (버섯) 생성이 선택된 상태로 기본.

        if (false == NGUI_Main.IsTest)
        {
            GameObject obj = (GameObject)this.UserData;
            GameFacility sbUnit = null;

            // UserData must be the facility's GameObject; when it is null, the groups stay empty.
            if (null == obj)
            {
                CDebugRule.Error();
                return;
            }

            sbUnit = obj.GetComponent<GameFacility>();
            unitType = sbUnit.UnitIndex;
        }

        /*  Title Text Setting {{ */

        // unitIndex에 해당하는 Description를 가져옴
        TextTitle.text = UITableHelper.instance.GetItemName(unitType);

        /* }} Title Text Setting */
        
        
        /*  Setting Product-List {{ */
        
        // CProduceUnitTable에서 unitIndex에 해당하는 ProduceUnit 조회
        CProduceUnit cProduceUnit = null;
        
        if (false == UITableHelper.instance.ProduceUnitTable.LookupData(unitType, ref cProduceUnit))
        {
            CDebugRule.Error();
            return;
        }

        foreach (uint idxNode in cProduceUnit.WorkList)
        {
            CWorkReward cWorkReward = null;

            // A missing reward entry stops the loop, so only the groups filled so far are shown.
            if (false == UITableHelper.instance.WorkRewardTable.LookupData(idxNode, ref cWorkReward))
            {
                CDebugRule.Error();
                return;
            }
            
            // 포션(보상 아이템) 그리드 인덱스
            uint item = cWorkReward.ItemBundle.ItemIndex;

            ArrayList works;

            // Groups are keyed by exact item. For example, works 11 and 12 both rewarding item
            // 500, with amounts 1 and 5, give group 500 = [(1,11), (5,12)]; step 1 shows 1 and
            // step 2 shows 5.
            if (false == m_mapRewardItemToWorkIndex.ContainsKey(item))
            {
                works = new ArrayList();

                m_mapRewardItemToWorkIndex.Add(item, works);
                
                m_arrayWorkListForSort.Add(item);
            }
            else
            {
                works = (ArrayList)m_mapRewardItemToWorkIndex[item];
            }


            // Entries are added in WorkList order, and step n picks entry n - 1, so the table
            // order defines what Up and Down move through.
            CWorkIndexWithNumber workInfo = new CWorkIndexWithNumber(cWorkReward.ItemBundle.Number, idxNode);
            
            works.Add(workInfo);
        }

        /* }} Setting Product-List */
        
        CreateLeftPosition();
	}
	
	private void CreateLeftPosition()
	{
		Clear_ProduceList();

        // A shortcut value of 0 means no preselection.
        uint idxWork = (uint)UIHelper.ShortcutData_TabIndex;
		
        int index = 0;
		
        bool bSelected = false;

        foreach (uint temp in m_arrayWorkListForSort)
        {
			GameObject obj = NGUITools.AddChild(Grid_Product.gameObject, PrefabProduct) as GameObject;
			
			ProduceList_Item_Name itemName = obj.GetComponent<ProduceList_Item_Name>();

            itemName.SetProduceItem(temp);

            /* GridDragDropMgr {{ */

            UIDragObject dragObject = obj.AddComponent<UIDragObject>();

            dragObject.Copy(SampleDragObject);

            UIButton_GridFocus uIButton_GridFocus = obj.GetComponent<UIButton_GridFocus>();

            uIButton_GridFocus.targetGrid = Grid_Product;

            uIButton_GridFocus.ID = index + 1;
            /* }} GridDragDropMgr */

            m_ProduceList.Add(obj);

            // The focus index is the 1-based position of the group holding the shortcut work. The
            // break only leaves the inner loop, so a later group holding the same work overwrites
            // it.
            if (0 != idxWork)
            {
                ArrayList works = (ArrayList)m_mapRewardItemToWorkIndex[temp];

                for( int i = 0; i < works.Count; i++) 
                {
                    CWorkIndexWithNumber index_data = works[i] as CWorkIndexWithNumber;

                    if( index_data.idxWork == idxWork) 
                    {
                        m_nFocusIndex = index + 1;
                        bSelected = true;
                        break;
                    }
                }
            }

            index++;
		}

        // When there is no match, the first entry is selected at step 1 right away, without
        // waiting for a grid focus callback.
        if ((false == bSelected) && (0 < m_ProduceList.Count)) 
        {
            GameObject obj = (GameObject)m_ProduceList[0];

            ProduceList_Item_Name itemName = obj.GetComponent<ProduceList_Item_Name>();
     
            SetTarget(itemName.TargetItemIndex, 1);
        }

        // The shortcut is cleared so that later builds do not preselect the same work again.
        UIHelper.ShortcutData_TabIndex = 0;

        Grid_Product.repositionNow = true;
	}
	
	private void Clear_ProduceList()
	{
		foreach (GameObject n in m_ProduceList)
			Object.DestroyImmediate(n);
		
		m_ProduceList.Clear();
		
		// Restores the position captured in Start so the rebuilt grid starts unscrolled.
		Grid_Product.transform.localPosition = m_gridResetPos;
	}
	
	private void OnClick_Close()
	{
		ParentDlg.Close();
	}
    /** Work button ({{@Posion-Shortcut}}) */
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

        if(null == gfTarget || null == gfTarget.SimulObject || true == gfTarget.SimulObject.Self.IsEmpty())
        {
            return ;
        }

        CClientUnit rTarget = (CClientUnit)gfTarget.SimulObject;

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
		// The lock comes from SetWork and refuses silently.
		if (true == m_bLock)
		{	
			return false;
		}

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
        // its message and stops.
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

                // The material name falls back to the item number when no text entry exists.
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
	
	private void DoSelectItem(int index)
	{
		// The index is 1-based; 0 or any value above Count clears the target work and leaves the
		// materials as they were.
		if (0 < index && index <= m_ProduceList.Count)
        {
            GameObject obj = (GameObject)m_ProduceList[index - 1];

            ProduceList_Item_Name itemName = obj.GetComponent<ProduceList_Item_Name>();

            SetTarget(itemName.TargetItemIndex, 1);

            // Sound.
            if (false == NGUI_Main.IsTest)
            {
                string targetSound = UITableHelper.instance.GetItemSound(itemName.TargetItemIndex);

                ION_GameSoundManager.PlaySoundOneshot_ForUI(targetSound);
            }
        }
        else
        {
            targetItemCard.WorkIndex = 0;
        }
	}
    private void SetTarget(uint idxItem, int nCount)
    {
        // Reselecting the current item keeps the chosen amount step, so it survives repeated
        // focus callbacks, while its materials and work are refreshed.
        if (m_currentRewardItemIndex != idxItem)
        {
            m_currentRewardItemIndex = idxItem;
            SetNumber(nCount);
        }
        else
        {
            SetNumber(m_currentNumber_Count);
        }
    }

    private void SetNumber(int nCount)
    {
        // Precondition: m_currentRewardItemIndex must be a key set by SetTarget, because the
        // Hashtable indexer returns null for a missing key.
        ArrayList works = (ArrayList)m_mapRewardItemToWorkIndex[m_currentRewardItemIndex];

        // Out-of-range steps are ignored. For example, with 3 works at step 3, Up asks for 4,
        // which is above 3, so nothing changes; Down at step 1 asks for 0 and is ignored the same
        // way.
        if (1 > nCount || works.Count < nCount)
            return;

        m_currentNumber_Count = nCount;

        // Step n uses entry n - 1 and shows that work's reward amount.
        CWorkIndexWithNumber worknformation = (CWorkIndexWithNumber)works[nCount - 1];
        Text_Number.text = worknformation.nNumber + "";

        // SetOnOff gets true for Up while a higher step exists and true for Down while the step is
        // above 1. For example, 3 works at step 3 give Up false and Down true.
        bool bDisableUp = (works.Count > nCount);
        bool bDisableDown = (1 < nCount);
        btn_Up.SetOnOff(bDisableUp);
        btn_Down.SetOnOff(bDisableDown);

        // The material list is rebuilt before SetWork, so it still updates if SetWork returns
        // early.
        SetMaterialList(worknformation);

        SetWork(worknformation.idxWork);
    }

    private void SetWork(uint idxWork)
    {
        // The card is set first, so TargetWorkIndex follows the step even if a lookup below fails.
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

        // The work is locked while the land level is lower than the work level, and the label
        // shows the required level.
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

        // A failure here returns before the produce buttons are updated.
        if (false == UITableHelper.instance.WorkRewardTable.LookupData(idxWork, ref cWorkReward))
        {
            CDebugRule.Error();
            return;
        }

        rewardDescription.SetCount(cWorkReward.ItemBundle.Number);

        rewardDescription.SetExp(cWorkReward.Xp);

        // Energy is not checked here, so the on button can show while CanWork_Produce refuses for
        // lack of energy.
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
    }
    private void SetMaterialList(CWorkIndexWithNumber workWithNumber)
    {
        Clear_MaterialList();

        uint idxWork = workWithNumber.idxWork;

        CProduceWork cProduceWork = null;

        // When the work is missing from the table, the material grid stays empty after the clear.
        if (UITableHelper.instance.ProduceWorkTable.LookupData(idxWork, ref cProduceWork))
        {
            foreach (CItemBundle item in cProduceWork.ItemList)
            {
                GameObject obj = NGUITools.AddChild(Grid_Material.gameObject, PrefabMaterial) as GameObject;

                MaterialList_Item material = obj.GetComponent<MaterialList_Item>();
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
		DoSelectItem(nFocusIndex);
	}
	
	private void OnGridReposition()
	{
		// A pending focus index is applied once and reset. Otherwise the grid focuses the second
		// entry when it has two or more, or the first when it has one.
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
    private void OnClick_Up()
    {
        // Range checks happen in SetNumber, so these clicks need no bounds of their own.
        SetNumber(m_currentNumber_Count + 1);
    }
    private void OnClick_Down()
    {
        SetNumber(m_currentNumber_Count - 1);
    }

    /* Internal declarations */
	
	public 	class CWorkIndexWithNumber
	{
		/// <summary>
		/// nNumber is the reward amount shown for this step, and idxWork is the work it runs.
		/// </summary>
		public int nNumber;

        public uint idxWork;
		
        public CWorkIndexWithNumber(int n, uint work)
		{	
			nNumber		= n;
			
            idxWork     = work;
		}
	}

    /// <summary>
    /// Maps a reward item index to an ArrayList of CWorkIndexWithNumber entries.
    /// </summary>
    private Hashtable m_mapRewardItemToWorkIndex = new Hashtable();
    /// <summary>
    /// Holds the item indexes in first-seen order, which sets the product grid order.
    /// </summary>
    private ArrayList m_arrayWorkListForSort = new ArrayList();

    private ArrayList		m_ProduceList = new ArrayList();
	private ArrayList       m_MaterialList = new ArrayList();
	
	private bool            m_bLock = false;
	
	/// <summary>
	/// A nonzero value is a 1-based pending focus for OnGridReposition.
	/// </summary>
	private int				m_nFocusIndex	= 0;
	
    private Vector3			m_gridResetPos;
	
    /// <summary>
    /// The item whose steps are shown; 0 means none is selected yet.
    /// </summary>
    private uint            m_currentRewardItemIndex;
    /// <summary>
    /// The current 1-based step within the selected item's works.
    /// </summary>
    private int             m_currentNumber_Count = 1;

	/* Component Prefabs */
	public UILabel 			TextTitle;
	
	public GameObject 		PrefabProduct;
	
	public UIGrid			Grid_Product;
	public GameObject 		LockObject;
    public UILabel          Text_LockLevel;
	
	public Product_ItemCard	targetItemCard;
	
	public UIGrid       	Grid_Material;
	public GameObject		PrefabMaterial;

    public UILabel Text_Number;
	
	public CSetButtonDescription	workButtonDescription;
	
	public CSetReward	rewardDescription;
	
	public UIDragObject		SampleDragObject;
	public UIDragObject		SampleDragObject_Material;

    public ButtonOnOff btn_Up;
    public ButtonOnOff btn_Down;

	public GameObject Btn_Produce_On;
	public GameObject Btn_Produce_Off;
	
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
