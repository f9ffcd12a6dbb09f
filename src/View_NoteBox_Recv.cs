/*
 * Builds the received-notes list, one NoteBox_Note per note in the land's inventory, newest first.
 * Init requests the list from the server and sets a flag. Update waits until the parent view has
 * stopped moving, then shows the grid and builds the list. Refresh rebuilds the whole list each
 * time. Clear destroys every item it created, and an empty-message object is shown when the grid
 * ends up with no children.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using System.Collections.Generic;
using ION.Simulation;
using System;

public class View_NoteBox_Recv : MyUIUnit_MultiViewBase
{
	public GameObject prefabNote;

    public UIGrid Grid_Note;
    public UIDragObject DragObjectScriptSample;

    public GameObject EmptyMessage;

    View_PrefabBase m_parentView;
    /// <summary>
    /// Set by Init and cleared after DelayInit runs, so the list is built once per Init, after the
    /// parent's move has finished.
    /// </summary>
    bool m_bDelayInit = false;

    UIPanel m_FriendPanel;

    /// <summary>
    /// Holds the item GameObjects created here, so Clear can destroy them.
    /// </summary>
    ArrayList m_NoteItems = new ArrayList();

    protected override void Start()
    {
        if (IsStarted)
            return;
        base.Start();

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_NoteBox_Recv::Start()");

        // The grid stays hidden until DelayInit, so the list is not shown while the parent view is
        // still moving.
        NGUITools.SetActive(Grid_Note.gameObject, false);

        Clear();

        UIViewport[] rViewports = GetComponentsInChildren<UIViewport>();
        foreach (UIViewport rViewport in rViewports)
        {
            rViewport.sourceCamera = NGUI_Main.Instance.NGUIMainCamera.camera;
        }

        // Start expects a View_PrefabBase on its parent. Update reads IsMovingNow from it.
        m_parentView = gameObject.transform.parent.gameObject.GetComponent<View_PrefabBase>();
        m_FriendPanel = NGUITools.FindInParents<UIPanel>(Grid_Note.gameObject);
        CDebugRule.Assert("View_NoteBox_Recv::Start() m_FriendPanel is Null ", m_FriendPanel != null);
    }

    public override void Init()
    {
        base.Init();
        CDebugRule.Log(LOG_TYPE.DEBUG, "View_NoteBox_Recv::Init()");
        m_bDelayInit = true;

        UIHelper.RequestNoteBoxList();
    }

    protected override void Update()
    {
        base.Update();

        if (m_bDelayInit == true && m_parentView.IsMovingNow == false)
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

        CreateList();
    }

    void DelayInit()
    {
        NGUITools.SetActive(Grid_Note.gameObject, true);

        CreateList();
    }

    /// <summary>
    /// Returns b compared with a, which sorts newest first. Example: notes at 10:00 and 11:00 come
    /// out as 11:00, then 10:00.
    /// </summary>
    public static int NoteSortByTime_Desc(CClientNote a, CClientNote b)
    {
        return DateTime.Compare(b.InsertionTime, a.InsertionTime);
    }

    void CreateList()
    {
        Clear();

        if (NGUI_Main.IsTest)
        {
            int count = 3;
            for (int i = 0; i < count; ++i)
            {
                GameObject rNote = NGUITools.AddChild(Grid_Note.gameObject, prefabNote);
                
                UIDragObject rDragObject = rNote.AddComponent<UIDragObject>();
                rDragObject.Copy(DragObjectScriptSample);

                NoteBox_Note rNoteBox = rNote.GetComponent<NoteBox_Note>();
                // Every test note gets the same identity; only Message and User differ.
                CClientNote rClientNote = new CClientNote(new CSimulationIdentity(SOB_TYPE.NOTE, 1));
                rClientNote.Message = i.ToString();
                rClientNote.User = i.ToString();
                rClientNote.Writer = "TEST";

                rNoteBox.SetNote(rClientNote);

                m_NoteItems.Add(rNote);
            }
        }
        else
        {
            List<CClientNote> noteList = new List<CClientNote>();

            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            CDebugRule.Log(LOG_TYPE.DEBUG, "Note Count : " + rLand.NoteInventory.SizeContent());
            foreach (CClientNote rNote in rLand.NoteInventory.IterateContent())
            {
                // The note's Message is rewritten in place, so the inventory object keeps the
                // replaced text. Only one branch runs: the second literal is replaced only when
                // the first is absent.
                if (rNote.Message.Contains("허브"))
                {
                    rNote.Message = rNote.Message.Replace("허브", "하이브");
                }
                else if (rNote.Message.Contains("Hub"))
                {
                    rNote.Message = rNote.Message.Replace("Hub", "Hive");
                }

                noteList.Add(rNote);
            }

            noteList.Sort(NoteSortByTime_Desc);
            int i = 0;
            foreach (CClientNote rNote in noteList)
            {
                AddNote(rNote, i++);
            }
        }

        // Clear uses DestroyImmediate, so childCount counts only the items just built, and the
        // empty message matches the new list.
        if (Grid_Note.transform.childCount > 0)
        {
            Grid_Note.repositionNow = true;
            CFaceAtlasMgr.instance.RequestNewImage();               // 이미지 아틀라스 신청.
            NGUI_Main.Instance.RequestNationFlagNewImage();
            NGUITools.SetActive(EmptyMessage, false);
        }
        else
        {
            NGUITools.SetActive(EmptyMessage, true);
        }
    }

    void AddNote(CClientNote rNote, int nCount)
    {
        GameObject rNewNoteBtn = NGUITools.AddChild(Grid_Note.gameObject, prefabNote);
        // The zero-padded index, such as 7 becoming "0007", gives names that compare in the same
        // order as the sorted list.
        rNewNoteBtn.name = string.Format("{0:D4}", nCount);

        // Each item gets its own UIDragObject copied from the sample, so dragging an item drags
        // the list.
        UIDragObject rDragObject = rNewNoteBtn.AddComponent<UIDragObject>();
        rDragObject.Copy(DragObjectScriptSample);

        NoteBox_Note rNoteBox = rNewNoteBtn.GetComponent<NoteBox_Note>();
        rNoteBox.SetNote(rNote);

        m_NoteItems.Add(rNewNoteBtn);
    }

    /// <summary>
    /// DestroyImmediate removes the items in this frame, unlike Destroy, so a list built right
    /// after starts from an empty grid.
    /// </summary>
    void Clear()
    {
        foreach (GameObject rObject in m_NoteItems)
            DestroyImmediate(rObject);
        
        m_NoteItems.Clear();

        NGUITools.SetActive(EmptyMessage, false);
    }
}
