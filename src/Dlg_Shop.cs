/*
 * Shop dialog that indexes its child View_ShopItems by category and shows one of them per selected
 * tab. Start builds the index and clears the land-money display, and Show and Refresh update it.
 * Picking a tab hides every view before moving in the chosen one.
 */
using UnityEngine;
using System.Collections;

public class Dlg_Shop : MyUIUnitBase
{
    private AutoRefresh_LandMoney m_LandMoneyText;
    //성능 최적화를 위해 업데이트에서 갱신필요여부를 저장
    private bool m_bRefreshPanel = false;              
    /// <summary>
    /// Keyed by CATEGORY_TYPE. Hashtable.Add throws if two child views report the same category.
    /// </summary>
    private Hashtable m_ShopViews = new Hashtable( (int)ION.Rule.CATEGORY_TYPE.CATEGORY_MAX );              

    protected override void Start()
    {
        base.Start();
        View_ShopItems[] rViews = GetComponentsInChildren<View_ShopItems>();
        foreach(View_ShopItems rView in rViews)
        {
            m_ShopViews.Add(rView.CategoryType, rView);
        }
        
        m_LandMoneyText = base.GetComponentInChildren<AutoRefresh_LandMoney>();
        m_LandMoneyText.Clear();
    }

    public override void Refresh()
    {
        base.Refresh();
        if(m_LandMoneyText)
            m_LandMoneyText.OnEvent_Refresh();
    }

    public override void Show()
    {
        base.Show();
        if(m_LandMoneyText)
            m_LandMoneyText.OnEvent_Refresh();
    }

    void OnClick_Close()
    {
        Close();
    }

    void OnChange_Tab(bool bCheck)
    {
        // Checkbox events also fire for the tab being unchecked. Only a newly checked tab, while
        // the dialog is shown, switches views.
        if(!IsShow  ||  false == bCheck)   return;

        ClearViews();
        UICheckbox CheckBox = UICheckbox.current;
        // The tab checkbox ID is cast to a category, so it has to equal the CategoryType of one of
        // the child views.
        View_ShopItems rView = m_ShopViews[(ION.Rule.CATEGORY_TYPE)CheckBox.ID] as View_ShopItems;
        rView.Show_Move();
        Init();
    }

    protected override void Update()
    {
        base.Update();

        if(m_bRefreshPanel)
        {
            Refresh();
            m_bRefreshPanel = false;
        }
    }

    public override void Hide()
    {
        base.Hide();
        ClearViews();
    }
    private void ClearViews()
    {
        foreach(DictionaryEntry pair in m_ShopViews)
        {
            View_ShopItems rView = pair.Value as View_ShopItems;
            rView.Hide_Move();
        }
    }
}
