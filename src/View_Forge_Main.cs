/*
 * Main page of the forge screen. The chosen target is kept as a static identity, so it outlives
 * the view. SetTarget resolves it to an item and fills the target card, the socket description,
 * and the gold and gem prices read from the forge work table. The success rate and material count
 * come from the sibling materials view applied to the Materials list. Each forge button checks the
 * pending-send flag, the target and the money, then asks for confirmation; the callback sends the
 * forge request and sets the flag so later clicks are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Forge_Main : MyUIUnit_MultiViewBase
{
    #region UI
    public GameObject       prefabTargetItem;
    public GameObject       posTargetCard;

    public ItemSocketDescriptionMgr socketDescriptionMgr;

    public UISlider         sliderSuccessRate;
    public UILabel          textSuccessRate;
    public UILabel          text_OpenMaterialBtn;

    public UILabel          textPrice_Gold;
    public UILabel          textPrice_Gem;
    #endregion

    #region member 

    private Item_ForgeTarget        m_targetItem;
    private View_Forge_Material     m_viewMaterial;
    /// <summary>
    /// Built only in SetPrice; the forge buttons read its gold and gem amounts.
    /// </summary>
    private CMoneyBundle            m_moneyBundle;

    public UICheckbox checkboxByGold;
    public UICheckbox checkboxByGem;
    /// <summary>
    /// Static, so the chosen payment tab carries over to later instances; Awake applies it as the
    /// checkboxes' starting state.
    /// </summary>
    static bool bByGem;

    /// <summary>
    /// Holds CClientItem entries, as the gold callback casts them; cleared by Refresh and before a
    /// new target is picked.
    /// </summary>
    private ArrayList               m_arrayMaterial = new ArrayList();

    #endregion

    #region properties

    public ArrayList Materials
    {
        get { return m_arrayMaterial; }
    }
    /// <summary>
    /// Static target identity; Hide resets it to null through ResetTarget.
    /// </summary>
    private static CSimulationIdentity m_idTarget = null;

    public static CSimulationIdentity TargetItemID
    {
        get { return m_idTarget; }
        set { m_idTarget = value; }
    }

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

    #endregion

	protected override void Awake()
	{
		if( bByGem )
		{
			checkboxByGold.startsChecked = false;
			checkboxByGem.startsChecked = true;						
		}
		else
		{
			checkboxByGold.startsChecked = true;
			checkboxByGem.startsChecked = false;
		}
	}

    protected override void Start()
    {
        // Guards against a second run, which would add a second target card.
        if ( IsStarted )
            return;

        base.Start();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Main::Start()");
		
        // The materials view of the same multi-view computes the success rate, color and texts, so
        // SetSuccessRate needs it.
        m_viewMaterial = (m_ParentMultiView.GetView((int)View_Forge.OpenType.Materials)) as View_Forge_Material;
        CDebugRule.Assert("View_Forge_Main::m_viewMaterial = null", m_viewMaterial);

        GameObject tagetCardObj = NGUITools.AddChild(posTargetCard, prefabTargetItem);

        m_targetItem = tagetCardObj.GetComponent<Item_ForgeTarget>();

        UICheckbox cb = tagetCardObj.GetComponent<UICheckbox>();

        // The target card shows as selected and cannot be toggled.
        cb.isChecked = true;
        cb.enabled = false;
    }

    public override void Init()
    {
        base.Init();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_Forge_Main::Init()");
	
        SetTarget();
        SetSuccessRate();		
    }

    public override void Refresh()
    {
        Materials.Clear();
        SetTarget();
        SetSuccessRate();
    }

    public override void Hide()
    {
        base.Hide();

        ResetTarget();  
    }

    #region OnClick

    void OnClick_OpenView_Target()
    {
        Materials.Clear();
        m_ParentMultiView.OpenView((int)View_Forge.OpenType.ItemList, false);
    }

    void OnClick_OpenView_Material()
    {
        if (null == TargetItemID)
        {
            MessageBoxMgr.MB_Error(400010027);
            return;
        }

        m_ParentMultiView.OpenView((int)View_Forge.OpenType.Materials, false);
    }

    #endregion

    #region set

    public void ResetTarget()
    {
        SetTarget(null);
    }

    /// <summary>
    /// Stores the identity in the static property before redrawing, so the choice is kept when this
    /// view is rebuilt.
    /// </summary>
    public void SetTarget(CSimulationIdentity idTarget)
    {
        TargetItemID = idTarget;
        SetTarget();
    }

    void SetTarget()
    {
        // With no target, the card is hidden and the socket and price texts are cleared; the money
        // bundle keeps its last value.
        if (null == TargetItemID)
        {
            NGUITools.SetActive(m_targetItem.gameObject, false);
            socketDescriptionMgr.Clear();
            UIHelper.ClearLabel(textPrice_Gold, true);
            UIHelper.ClearLabel(textPrice_Gem, true);
        }
        else
        {
            NGUITools.SetActive(m_targetItem.gameObject, true);

            bool bEquip = false;
            // bEquip is filled by the lookup and passed on to the card.
            CClientItem rItem = UIHelper.FindItemByID(TargetItemID, ref bEquip);
            CDebugRule.Assert("View_Forge_Main::SetTarget()", ( rItem != null ) );
            m_targetItem.SetItem(rItem, bEquip);

            socketDescriptionMgr.SetItem(rItem);
            SetPrice(rItem);
        }
    }

    void SetPrice(CClientItem rTargetItem)
    {
        CForgeWorkTable rForgeTable = null;
        if (false == ShareComponent.LookupTable<CForgeWorkTable>(TABLE_TYPE.FORGE_WORK, ref rForgeTable))
        {
            CDebugRule.Error();
            return;
        }

        GRADE_TYPE eTargetGrade = GRADE_TYPE.GRADE_UNKNOWN;
        // The work grade is fixed at 1, so the cost depends only on the target's grade. Any failed
        // lookup logs an error and returns, leaving the previous price labels and money bundle in
        // place.
        uint nWorkGrade = 1;

        if (UITableHelper.instance.LookupItemGrade(rTargetItem.ItemIndex, ref eTargetGrade) == false)
        {
            CDebugRule.Error();
            return;
        }

        CForgeWork rForgeData = null;
        if (rForgeTable.LookupData(eTargetGrade, nWorkGrade, ref rForgeData) == false)
        {
            CDebugRule.Error();
            return;
        }

        // The constructor takes gem first, then gold.
        m_moneyBundle = new CMoneyBundle(rForgeData.ExpensePrice.Gem, rForgeData.ExpensePrice.Gold);

        textPrice_Gold.text = UIHelper.GetString_PriceGold(m_moneyBundle.Gold);
        textPrice_Gem.text = UIHelper.GetString_PriceGem(m_moneyBundle.Gem);
    }

    #endregion

    #region Material

    void SetSuccessRate()
    {
        float fRate = m_viewMaterial.GetSuccessRate(Materials);

        UISprite sprite = sliderSuccessRate.foreground.GetComponent<UISprite>();
        CDebugRule.Assert("SetSuccessRate() : sprite != null", (sprite != null));
        sprite.spriteName = m_viewMaterial.GetGetColor(fRate);
        // The bar is capped at full while the color and text use the raw rate: a rate of 1.3 fills
        // the bar, yet its text is built from 1.3.
        sliderSuccessRate.sliderValue = (fRate > 1f) ? 1f : fRate;
        sliderSuccessRate.ForceUpdate();
        textSuccessRate.text = m_viewMaterial.GetSucessRateText(fRate);
        text_OpenMaterialBtn.text = m_viewMaterial.GetCurrentCountText(Materials);
    }

    #endregion 

    #region Forge click

    void OnClick_ForgeByGold()
    {
		// Test mode plays the forge effect and closes the dialog without any checks or request.
		if(NGUI_Main.IsTest)
        {
            UIOpenHelper.OpenEffect_ItemForge( null, false );
			
			FindDlgThenClose();
			
            return;
        }

        CDebugRule.Log(LOG_TYPE.INFORMATION, "OnClick_ForgeByGold()");

        if (UISavedValue.IsSended_ItemForge == true)
        {
            return;
        }

        if (null == TargetItemID)
        {
            MessageBoxMgr.MB_Error(400010027);
            return;
        }

        // Only the gold path requires at least one material; the gem path sends the target alone.
        if (0 == Materials.Count)
        {
            MessageBoxMgr.MB_Error(400010028);
            return;
        }

        CClientLand rLand = SimulationComponent.Land;

        if (rLand.Money.IsEnoughGold(m_moneyBundle.Gold) == false)
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.WorkPay);
            return;
        }

        // On OK the message box calls CB_ForgeByGold by name, so that name must stay.
        MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(400010026, new object[] 
			{ UITableHelper.instance.GetItemName(m_targetItem.TargetItem) }), gameObject, "CB_ForgeByGold", null, m_moneyBundle.Gold);
    }

    void OnClick_ForgeByGem()
    {
        CDebugRule.Log(LOG_TYPE.INFORMATION, "OnClick_ForgeByGem()");

        if (UISavedValue.IsSended_ItemForge == true)
        {
            return;
        }

        if (null == TargetItemID)
        {
            MessageBoxMgr.MB_Error(400010027);
            return;
        }
	
        CClientLand rLand = SimulationComponent.Land;

        if (rLand.Money.IsEnoughGem(m_moneyBundle.Gem) == false)
        {
			MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.WorkPay);
            return;
        }

        MessageBoxMgr.MB_OkCancel_Price(
            UIHelper.STR(400010026, new object[] { UITableHelper.instance.GetItemName(m_targetItem.TargetItem) }), gameObject, "CB_ForgeByGem", null, m_moneyBundle.Gem, true);
    }

    #endregion

    #region MB CB

    void CB_ForgeByGold()
    {
        // Checked again because a confirmation can be accepted after another request was already
        // sent.
        if (UISavedValue.IsSended_ItemForge == true)
        {
            return;
        }

        UIFlurryHelper.Record_ItemForge(true, m_targetItem.TargetItem.ItemIndex);

        List<uint> listMaterial = new List<uint>();
        foreach (CClientItem rItem in Materials)
        {
            // Each material is sent as the object part of its identity.
            listMaterial.Add(rItem.Self.Object);
        }

        SimulationComponent.SendWorkForge(m_targetItem.TargetItem.Self, listMaterial);

        // The flag stays set, so every later click and confirmation here returns early.
        UISavedValue.IsSended_ItemForge = true;

        NGUI_Main.Instance.ShowLoadingImage_Simple();
    }

    void CB_ForgeByGem()
    {
        if (UISavedValue.IsSended_ItemForge == true)
        {
            return;
        }

        UIFlurryHelper.Record_ItemForge(false, m_targetItem.TargetItem.ItemIndex);

        SimulationComponent.SendWorkForge(m_targetItem.TargetItem.Self);

        UISavedValue.IsSended_ItemForge = true;

        NGUI_Main.Instance.ShowLoadingImage_Simple();
    }

    #endregion

    /// <summary>
    /// Stores the checked tab in the static flag that the next Awake reads.
    /// </summary>
    void OnChangeTab_ByGoldGem()
    {
        if (checkboxByGem.isChecked)
        {
            bByGem = true;
        }
        else
        {
            bByGem = false;
        }
    }
}
