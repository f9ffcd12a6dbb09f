/*
 * Shop view that, on Awake, creates one View_ShopItems from PrefabView for each tab checkbox. Each
 * view is keyed by its checkbox ID cast to CATEGORY_TYPE, and only the tab matching the static
 * SelectCategoryType is checked. A tab change records the category and sets a flag, and the next
 * Update hides every view and opens that one. Close is refused while an in-app purchase is marked
 * as sent.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;

public class View_Shop : View_PrefabBase
{
    public GameObject   PrefabView;

    //-- member field
    private bool m_bOpenView;
    private View_ShopItems  m_currentView;
    private View_TownInfoBar m_LandMoneyText;
    private Hashtable m_ShopViews = new Hashtable( (int)(ION.Rule.CATEGORY_TYPE.CATEGORY_MAX) );

    //-- Property
    static public ION.Rule.CATEGORY_TYPE SelectCategoryType { get; set; }
    static public uint SelectItemIndex { get ; set; }
        
    //-- MonoBehaviour
    protected override void Awake()
    {
        if(IsAwaked)    return  ;
        base.Awake();

        // The enum's default (zero) value counts as nothing chosen yet and is replaced by
        // CATEGORY_RECOMMAND.
        if(SelectCategoryType == default(CATEGORY_TYPE))
        {
            SelectCategoryType = CATEGORY_TYPE.CATEGORY_RECOMMAND;
        }

        { // View Prefabs Create
            UICheckbox[] checkboxes = GetComponentsInChildren<UICheckbox>();
            foreach(UICheckbox c in checkboxes)
            {
                GameObject viewGameObject = NGUITools.AddChild(gameObject, PrefabView);
                Vector3 pos = viewGameObject.transform.localPosition;
                pos.z = -10;        // radialyLayout.z + view.z(0)  = 0         // then bounding box calc error. 
                viewGameObject.transform.localPosition = pos;

                View_ShopItems viewCom = viewGameObject.GetComponent<View_ShopItems>();
                CATEGORY_TYPE categoryType = (CATEGORY_TYPE) c.ID;
                viewCom.CategoryType = categoryType;
                // Each tab needs a distinct ID, because Hashtable.Add throws on a duplicate key.
                m_ShopViews.Add(viewCom.CategoryType, viewCom);

                //-- Selected State
                if(SelectCategoryType == categoryType)
                {
                    c.isChecked = true;
                }
                else
                {
                    c.isChecked = false;
                }
            }

            // Find Money Data
            m_LandMoneyText = base.GetComponentInChildren<View_TownInfoBar>();
            CDebugRule.Assert("일정시간마다 갱신하지 않고, Open시 한번 갱신합니다.", m_LandMoneyText != null);
            m_LandMoneyText.Clear();
        }
    }
    protected override void Start()
    {
        if(IsStarted)     return ;
        base.Start();
        // All created views start hidden and inactive, so a view only appears through OpenView.
        ClearViews();
    }
    public override void Show()
    {
        base.Show();
        m_bRefresh = true;
    }
    public override void Hide()
    {
        base.Hide();
        CDebugRule.Assert(string.Empty, UISavedValue.IsSended_InAppBuy == false);
    }
    public override void Refresh()
    {
        base.Refresh();
        // Refresh goes to the money bar and, once a view has been opened, only to that view.
        if(m_LandMoneyText)
            m_LandMoneyText.Refresh();
        if(m_currentView != null)
        {
            m_currentView.Refresh();
        }
    }
    //-- Event
    void OnClick_Close()
    {
        Close();
    }
    
    void OnChange_Tab(bool bCheck)
    {
        // The event for the tab being unchecked is ignored.
        if(bCheck == false)     return  ;
        UICheckbox CheckBox = UICheckbox.current;

        SelectCategoryType = (CATEGORY_TYPE)CheckBox.ID;
        // Opening waits for the next Update, so several tab events in one frame open only the last
        // category.
        m_bOpenView = true;
    }
    protected override void Update()
    {
        base.Update();
        if(m_bOpenView)
        {
            OpenView(SelectCategoryType);
        }
    }
    public override void Close()
    {
        // While an in-app purchase is marked as sent, Close does nothing and the views stay as
        // they are.
        if(UISavedValue.IsSended_InAppBuy  == true)    return  ;
        
        ClearViews();
        base.Close();
    }

    private void ClearViews()
    {
        foreach(DictionaryEntry pair in m_ShopViews)
        {
            View_ShopItems rView = pair.Value as View_ShopItems;
            rView.Hide_Move();
            NGUITools.SetActive(rView.gameObject, false);
        }
    }
    private void OpenView(CATEGORY_TYPE eType)
    {
        ClearViews();
        // The chosen view is shown and re-initialised on every opening. Clearing the flag stops
        // Update from reopening it each frame.
        m_currentView = m_ShopViews[eType] as View_ShopItems;
        m_currentView.Show_Move();
        m_currentView.Init();
        m_bOpenView = false;
        NGUITools.SetActive(m_currentView.gameObject, true);
    }
}
