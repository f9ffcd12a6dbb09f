/*
 * Builds a paged, searchable list of cards for game friends who are not yet in the home land's
 * friend inventory. Init only raises a flag, and Update runs DelayInit once the parent stops
 * moving. DelayInit destroys the old cards, resets paging and starts a coroutine that adds up to
 * 40 cards per pass, yielding a frame every fourth card. A spring movement that ends with a
 * negative y offset loads the next batch. The search input filters cards by name, and
 * Refresh_JustData drops cards whose users have since joined the friend inventory.
 */
using System;
using System.Collections;
using static DRATADEXHub2Script;
using ION;
using ION.Rule;
using ION.Simulation;
using UnityEngine;

public class View_New_Friend_Add : MyUIUnit_MultiViewBase
{
    public GameObject prefabNote;
    public UITable Table_Friend;
    public UIDragObject DragObjectScriptSample;
    public SliderMgr_Table sliderMgr;
    public UIInput inputSort;

    /// <summary>
    /// Card scripts that currently exist under Table_Friend. Clear, CardSort, RefreshFaceImage and
    /// Refresh_JustData all work from this list, so a card that is not added here is never
    /// destroyed or filtered.
    /// </summary>
    private ArrayList m_FriendCards = new ArrayList();
    /// <summary>
    /// Source list filled by Init_FriendList; m_currentLoadingCount indexes into it to pick the
    /// next page.
    /// </summary>
    private ArrayList m_arrayKakaoFriend = new ArrayList();
    private UIPanel m_FriendPanel;
    private bool m_bDelayInit = false;
    /// <summary>
    /// Number of source entries already turned into cards; the next batch starts at this index.
    /// </summary>
    private int m_currentLoadingCount;


    // Use this for initialization
    protected override void Start()
    {
        if (IsStarted)
            return;

        base.Start();
        // The table stays hidden until DelayInit activates it after the parent view has stopped
        // moving.
        NGUITools.SetActive(Table_Friend.gameObject, false);
        Clear();

        // RefreshPanel and RefreshFaceImage use this panel, so the assert flags a table that has
        // no UIPanel ancestor.
        m_FriendPanel = NGUITools.FindInParents<UIPanel>(Table_Friend.gameObject);
        CDebugRule.Assert("View_New_Friend_Add::Start() m_FriendPanel is Null ", null != m_FriendPanel);
    }

    public override void Init()
    {
        base.Init();
        Init_FriendList();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_New_Friend_Add::Init()");
        // Card creation waits for Update, which runs it only once Parent.IsMovingNow is false.
        m_bDelayInit = true;
    }

    protected override void Update()
    {
        base.Update();

        if (m_bDelayInit && !Parent.IsMovingNow)
        {
            DelayInit();
            // The flag is cleared after one run, so each Init leads to one DelayInit.
            m_bDelayInit = false;
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        Refresh_JustData();
    }

    public override void RefreshPanel()
    {
        base.RefreshPanel();
        RefreshFaceImage();
        m_FriendPanel.refreshNow = true;
    }

    private void DelayInit()
    {
        NGUITools.SetActive(Table_Friend.gameObject, true);
        Init_FriendList();
        // Clear destroys the previous cards, and the count reset makes paging start again from
        // index 0.
        Clear();
        m_currentLoadingCount = 0;
        CreateIcon();
    }

    private void CreateIcon()
    {
        // IsWorking is true while the coroutine runs, so a second call cannot start an overlapping
        // batch.
        if (false == IsWorking)
        {
            StartCoroutine(Coroutine_CreateList());
        }
    }

    private IEnumerator Coroutine_CreateList()
    {
        NGUI_Main.Instance.ShowLoadingImage_Simple();

        IsWorking = true;
        // Every fourth card the table repositions and the coroutine yields one frame, so a 40-card
        // pass spreads over 10 frames.
        int nCount = 1;

        if (NGUI_Main.IsTest)
        {
            // Test mode adds 40 placeholder friends, Name_000 to Name_039, starting from index 0
            // on every pass.
            int nMax = 40;
            for (int i = 0; i < nMax; ++i)
            {
                cFriend TempFriend = new cFriend();
                TempFriend.m_strUID = i.ToString();
                TempFriend.m_strID = string.Format("Name_{0:D3}", i);

                AddFriend(TempFriend, i);
                if (nCount % 4 == 0)
                {
                    Table_Friend.repositionNow = true;
                    yield return null;
                }

                ++nCount;
            }
        }
        else
        {
            // Example: with 95 friends and m_currentLoadingCount at 80, max is Min(120, 95) = 95,
            // so this pass adds indices 80 to 94. Once all entries are loaded, the loop adds
            // nothing.
            int max = Math.Min(m_currentLoadingCount + 40, m_arrayKakaoFriend.Count);

            for (int i = m_currentLoadingCount; i < max; ++i)
            {
                cFriend frd = m_arrayKakaoFriend[i] as cFriend;
                AddFriend(frd, i + 1);

                if (nCount % 4 == 0)
                {
                    Table_Friend.repositionNow = true;
                    yield return null;
                }

                ++nCount;
                ++m_currentLoadingCount;
            }
        }

        IsWorking = false;

        if (this.Table_Friend.transform.childCount > 0)
        {
            // Reapplies the current search text so that newly added cards follow the filter, then
            // requests face and flag images.
            CardSort(inputSort.text);
            Table_Friend.repositionNow = true;

            CFaceAtlasMgr.instance.RequestNewImage();
            NGUI_Main.Instance.RequestNationFlagNewImage();
        }

        NGUI_Main.Instance.HideLoadingImage_Simple();
    }

    private void Init_FriendList()
    {
        m_arrayKakaoFriend.Clear();

        if (null != DRATADEXHub2Script.This && null != DRATADEXHub2Script.This.Friends)
        {
            CClientLand rLand = CClientSimulationComponent.Instance.Home;

            // Two passes put friends with Hangul names first and all other names after them. Each
            // pass skips non-game friends and users already in FriendInventory.
            foreach (cFriend frd in DRATADEXHub2Script.This.Friends)
            {
                if (false == frd.m_IsGameFriend)
                {
                    continue;
                }

                if (rLand.FriendInventory.IsExistUser(frd.m_strUID))
                {
                    continue;
                }

                if (Hangul.Jaso.IsHangul(frd.m_strID))
                {
                    m_arrayKakaoFriend.Add(frd);
                }
            }

            foreach (cFriend frd in DRATADEXHub2Script.This.Friends)
            {
                if (false == frd.m_IsGameFriend)
                {
                    continue;
                }

                if (rLand.FriendInventory.IsExistUser(frd.m_strUID))
                {
                    continue;
                }

                if (false == Hangul.Jaso.IsHangul(frd.m_strID))
                {
                    m_arrayKakaoFriend.Add(frd);
                }
            }
        }
    }

    private void AddFriend(cFriend rFriend, int nCount)
    {
        GameObject add_obj = NGUITools.AddChild(this.Table_Friend.gameObject, prefabNote);
        Vector3 pos = add_obj.transform.localPosition;
        // Parks the new card far to the left until the table repositions it.
        pos.x = -100000;
        add_obj.transform.localPosition = pos;
        // The name is the zero-padded index, so index 7 becomes "0007".
        add_obj.name = string.Format("{0:D4}", nCount);

        UIDragObject dragScript = add_obj.AddComponent<UIDragObject>();
        // Each card gets its own UIDragObject, with settings copied from DragObjectScriptSample.
        dragScript.Copy(DragObjectScriptSample);

        Unit_NewFriend_Edit UnitScript = add_obj.GetComponent<Unit_NewFriend_Edit>();
        UnitScript.Init(rFriend);

        m_FriendCards.Add(UnitScript);
    }

    private void Clear()
    {
        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            // DestroyImmediate removes the object within the current frame rather than at the end
            // of it.
            DestroyImmediate(card.gameObject);
        }

        m_FriendCards.Clear();
    }

    void OnTableReposition()
    {
        // aligneWhenSmall becomes None after OnEnd_SpringPosition loads more cards; from then on
        // the slider is sized with false.
        if (Aligne.None == this.Table_Friend.aligneWhenSmall)
        {
            sliderMgr.SetSize(false);
        }
        else
        {
            sliderMgr.SetSize();
        }

        RefreshFaceImage();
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
            // Matching is a substring test on the card's label. For example, "Na" matches
            // "Name_003", while empty text shows every card. Hidden cards stay in m_FriendCards.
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
        // Matches are collected first because removing items from an ArrayList while enumerating
        // it throws.
        ArrayList arrDelList = new ArrayList();

        CClientLand rLand = CClientSimulationComponent.Instance.Home;
        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            if (rLand.FriendInventory.IsExistUser(card.UserFriend.m_strUID))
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

    void RefreshFaceImage()
    {
        foreach (Unit_NewFriend_Edit card in m_FriendCards)
        {
            card.CheckFaceImage(m_FriendPanel);
        }
    }

    private void OnFinishTableDrag()
    {
        RefreshFaceImage();
    }

    void OnEnd_SpringPosition(SpringPosition sp)
    {
        UnityEngine.Debug.Log("OnEnd_SpringPosition() offset : " + sp.Offset);

        // A negative y offset requests the next page. Both alignments are also set to None, which
        // changes how OnTableReposition sizes the slider.
        if (0 > sp.Offset.y)
        {
            Table_Friend.aligne = Aligne.None;
            Table_Friend.aligneWhenSmall = Aligne.None;
            CreateIcon();
        }
    }
}
