/*
 * Shows friends of the avatar sort type from the land's friend inventory as cards that can be
 * searched by name, ordered by FriendCPLevelComparer. Init only sets a flag. Update waits until
 * the parent View_PrefabBase stops moving, then DelayInit shows the table and starts a coroutine.
 * The coroutine rebuilds the source list, destroys the old cards and creates one card per entry,
 * yielding a frame after every fourth card. Refresh_JustData removes cards whose SimulFriend has
 * become null.
 */
using System.Collections;
using ION;
using ION.Rule;
using ION.Simulation;
using static DRATADEXHub2Script;

using UnityEngine;

public class View_New_Friend_Delete : MyUIUnit_MultiViewBase
{
    public GameObject prefabNote;
    public UITable Table_Friend;
    public UIDragObject DragObjectScriptSample;
    public SliderMgr_Table sliderMgr;
    public UIInput inputSort;
    private UIPanel m_FriendPanel;

    /// <summary>
    /// Card scripts under Table_Friend; Clear, CardSort and Refresh_JustData iterate this list.
    /// </summary>
    private ArrayList m_FriendCards = new ArrayList();
    /// <summary>
    /// Filled by Init_FriendList with CClientFriend entries; the coroutine creates one card for
    /// each of them.
    /// </summary>
    private ArrayList m_arrayKakaoFriend = new ArrayList();
    private View_PrefabBase m_parentView;
    private bool m_bDelayInit = false;

    // Use this for initialization
    protected override void Start()
    {
        if (IsStarted)
            return;

        base.Start();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_New_Friend_Delete::Start()");
        NGUITools.SetActive(Table_Friend.gameObject, false);
        Clear();

        // Update reads IsMovingNow from this component, so this view must sit directly under a
        // View_PrefabBase.
        m_parentView = this.transform.parent.gameObject.GetComponent<View_PrefabBase>();
        m_FriendPanel = NGUITools.FindInParents<UIPanel>(Table_Friend.gameObject);
        CDebugRule.Assert("View_New_Friend_Delete::Start() m_FriendPanel is Null ", null != m_FriendPanel);
    }

    public override void Init()
    {
        base.Init();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_New_Friend_Delete::Init()");
        // All list building waits for Update and the parent's movement check.
        m_bDelayInit = true;
    }

    protected override void Update()
    {
        base.Update();

        if (m_bDelayInit && !m_parentView.IsMovingNow)
        {
            DelayInit();
            m_bDelayInit = false;
        }
    }

    public override void RefreshPanel()
    {
        base.RefreshPanel();
        m_FriendPanel.refreshNow = true;
    }

    public override void Refresh()
    {
        base.Refresh();
        Refresh_JustData();
    }


    private void DelayInit()
    {
        NGUITools.SetActive(Table_Friend.gameObject, true);

        // While a build is running, IsWorking stays true and another DelayInit starts nothing.
        if (false == IsWorking)
        {
            StartCoroutine(Coroutine_CreateList());
        }
    }

    private IEnumerator Coroutine_CreateList()
    {
        NGUI_Main.Instance.ShowLoadingImage_Simple();
        IsWorking = true;
        // The list rebuild and Clear run inside the coroutine after IsWorking is set, so they are
        // covered by the same guard as card creation.
        Init_FriendList();
        Clear();

        // nCount numbers the cards from 0001 and paces the yields. For example, 10 friends yield
        // after cards 4 and 8, and the rest finish in the third frame.
        int nCount = 1;
        foreach (CClientFriend rFriend in m_arrayKakaoFriend)
        {
            AddFriend(rFriend, nCount);
            if (nCount % 4 == 0)
            {
                Table_Friend.repositionNow = true;
                yield return null;
            }

            ++nCount;
        }

        if (this.Table_Friend.transform.childCount > 0)
        {
            Table_Friend.repositionNow = true;

            CFaceAtlasMgr.instance.RequestNewImage();
            NGUI_Main.Instance.RequestNationFlagNewImage();
        }

        NGUI_Main.Instance.HideLoadingImage_Simple();
        // IsWorking is cleared last, after the loading image is hidden.
        IsWorking = false;
    }


    private void Init_FriendList()
    {
        // In test mode the list keeps whatever it already holds.
        if (NGUI_Main.IsTest)
        {
            return;
        }

        m_arrayKakaoFriend.Clear();

        CClientLand rLand = CClientSimulationComponent.Instance.Land;

        foreach (CClientFriend rFriend in rLand.FriendInventory.IterateContent())
        {
            // Only entries whose SortType is FST_AVATAR are listed.
            if (FRIEND_SORT_TYPE.FST_AVATAR != rFriend.SortType)
                continue;

            m_arrayKakaoFriend.Add(rFriend);
        }

        m_arrayKakaoFriend.Sort(new UIHelper.FriendCPLevelComparer());
    }

    private void AddFriend(CClientFriend rFriend, int nCount)
    {
        GameObject add_obj = NGUITools.AddChild(this.Table_Friend.gameObject, prefabNote);
        Vector3 pos = add_obj.transform.localPosition;
        // Parks the card far to the left until the table repositions it.
        pos.x = -100000;
        add_obj.transform.localPosition = pos;
        // Zero-padded name, so card 12 becomes "0012".
        add_obj.name = string.Format("{0:D4}", nCount);

        UIDragObject dragScript = add_obj.AddComponent<UIDragObject>();
        dragScript.Copy(DragObjectScriptSample);

        Unit_NewFriend_Edit UnitScript = add_obj.GetComponent<Unit_NewFriend_Edit>();
        UnitScript.Init(rFriend);
        m_FriendCards.Add(UnitScript);
    }

    private void Clear()
    {
        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            DestroyImmediate(card.gameObject);
        }

        m_FriendCards.Clear();
    }

    void OnTableReposition()
    {
        // The slider is resized only when no build coroutine is running.
        if (false == IsWorking)
        {
            sliderMgr.SetSize();
        }
    }

    void OnSubmit()
    {
        UIInput input = UIInput.current;
        CardSort(input.text);
    }

    void CardSort(string sortText)
    {
        bool bNoneText = string.IsNullOrEmpty(sortText);

        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            // Substring match on the card label; empty or null text shows every card.
            if (bNoneText || card.TextName.text.IndexOf(sortText) != -1)
            {
                NGUITools.SetActive(card.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(card.gameObject, false);
            }
        }

        Table_Friend.repositionNow = true;
    }
    public override void Refresh_JustData()
    {
        // Removals are gathered first because the ArrayList cannot be changed while it is being
        // enumerated.
        ArrayList arrDelList = new ArrayList();

        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            // A card is dropped when its script reference or its SimulFriend is null.
            if (null == card || null == card.SimulFriend)
            {
                arrDelList.Add(card);
            }
        }

        foreach (Unit_NewFriend_Edit card in arrDelList)
        {
            m_FriendCards.Remove(card);
            DestroyImmediate(card.gameObject);
        }

        if (arrDelList.Count > 0)
        {
            Table_Friend.repositionNow = true;
        }
    }
}
