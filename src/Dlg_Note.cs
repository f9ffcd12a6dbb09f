/*
 * Shows the player's notes as a table of Line_Note rows and posts new ones. Rows are kept in
 * m_mapNote, keyed by note identity (by loop index in test mode), so Refresh can remove rows whose
 * note left the inventory and add rows for new notes without rebuilding the rest. Show and Hide
 * both empty the table first. Outside test mode, Show asks the server for the note list and then
 * builds rows from the current inventory. The edit toggle is pushed to every row, and selecting
 * the input field turns edit mode off.
 */
using UnityEngine;
using System;
using System.Collections;
using ION;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class Dlg_Note : MyUIUnit_DLG
{
    public UITable tableNote;
    public GameObject prefabNote;
    public UIInput Text_Input;

    public Transform viewport_BottomRight;
    public Transform bottomBG;
    public Transform bottomGroup;
    public Transform CameraPos;
    public UICheckbox checkBox_Secret;

    public GameObject[] FriendTownHideObjects = new GameObject[0];

    /// <summary>
    /// Guards Start so that Show, which may run before Unity calls Start, and Unity's own call
    /// initialise only once.
    /// </summary>
    bool m_bStated = false;
    bool m_bEditMode = false;

    protected CClientOption ClientOption { get { return CClientOption.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    /// <summary>
    /// Maps a note identity to its Line_Note row. Rows are owned here and destroyed in Clear and
    /// Refresh.
    /// </summary>
    Hashtable m_mapNote = new Hashtable();

    // Use this for initialization
    protected override void Start()
    {
        if (m_bStated)
            return;
        m_bStated = true;

        base.Start();

        Clear();
    }

    public override void Show()
    {
        if (m_bStated == false)
            Start();

        base.Show();

        Clear();

        if (NGUI_Main.IsTest)
        {
            // Test mode fills the table with fake rows and never contacts the server.
            CreateList();
        }
        else
        {
            CClientLand rLand = SimulationComponent.Land;
            // The current inventory size goes with the list request. Refresh then builds rows from
            // what is already held locally.
            SimulationComponent.SendNoteList(rLand.NoteInventory.SizeContent());

            Refresh();
        }

        // Outside the town page, the objects in FriendTownHideObjects are switched off. Null
        // entries in the array are skipped.
        if (NGUI_Main.Instance.PageController.IsTown() == false)
        {
            foreach (GameObject rObject in FriendTownHideObjects)
            {
                if (rObject != null)
                    NGUITools.SetActive(rObject, false);
            }
        }
    }

    /// <summary>
    /// Builds every row from scratch, so it expects m_mapNote to be empty. In test mode it adds
    /// five random rows keyed 0 to 4. Otherwise it adds one row per inventory note through AddNote,
    /// which may skip some.
    /// </summary>
    void CreateList()
    {
        if (NGUI_Main.IsTest)
        {
            int count = 5;
            for (int i = 0; i < count; ++i)
            {
                GameObject rNew = NGUITools.AddChild(tableNote.gameObject, prefabNote);
                Line_Note rLine = rNew.GetComponent<Line_Note>();
                rLine.SetData(UnityEngine.Random.Range(0, 2) == 0, "Name_"+i, "TestTestTestTestTestTestTestTestTestTestTestTest", DateTime.Now, false);
                rLine.SetEditMode(false);

                m_mapNote.Add(i, rLine);
            }
        }
        else
        {
            CClientLand rLand = SimulationComponent.Land;
            foreach (CClientNote rNote in rLand.NoteInventory.IterateContent())
                AddNote(rNote);
        }

        // The table is repositioned and the face and flag atlases are requested after all rows
        // exist, so the new rows are laid out and get their images.
        tableNote.repositionNow = true;
        CFaceAtlasMgr.instance.RequestNewImage();               // 이미지 아틀라스 신청.
        NGUI_Main.Instance.RequestNationFlagNewImage();
    }

    public override void Refresh()
    {
        base.Refresh();

        // If the map is empty, nothing needs diffing, so the whole list is built instead.
        if (m_mapNote.Count == 0)
        {
            CreateList();
            return;
        }

        // Stale keys are collected first and removed afterwards, because removing entries from a
        // Hashtable while enumerating its Keys would break the enumeration.
        ArrayList deleteIndex = new ArrayList();

        CClientLand rLand = SimulationComponent.Land;
        CClientNoteInventory noteInven = rLand.NoteInventory;

        foreach (CSimulationIdentity rKeyId in m_mapNote.Keys)
        {
            if (noteInven.IsExistContent(rKeyId) == false)
                deleteIndex.Add(rKeyId);
        }

        foreach (CSimulationIdentity rKeyId in deleteIndex)
        {
            Line_Note rLine = m_mapNote[rKeyId] as Line_Note;
            // DestroyImmediate removes the row in this frame, so the table reposition below no
            // longer counts it.
            DestroyImmediate(rLine.gameObject);
            m_mapNote.Remove(rKeyId);
        }

        bool bNewLoad = false;
        foreach (CClientNote rNote in rLand.NoteInventory.IterateContent())
        {
            if (m_mapNote.ContainsKey(rNote.Self) == false)
            {
                AddNote(rNote);
                bNewLoad = true;
            }
        }

        // The table skips repositioning itself only when no row was added. Example: if one note
        // was deleted and none arrived, NoRepositionSelf is true.
        tableNote.NoRepositionSelf = bNewLoad == false;
        tableNote.repositionNow = true;
        CFaceAtlasMgr.instance.RequestNewImage();               // 이미지 아틀라스 신청.
        NGUI_Main.Instance.RequestNationFlagNewImage();
    }

    /// <summary>
    /// A note counts as a friend's note when its writer differs from the local nickname. Friend
    /// notes are dropped for non-account users, so those users see only their own notes.
    /// </summary>
    void AddNote(CClientNote rNote)
    {
        bool bFriend = rNote.Writer != CClientOption.Instance.Nickname;
        if (CClientOption.Instance.IsAccount == false && bFriend == true)
            return;

        GameObject rNew = NGUITools.AddChild(tableNote.gameObject, prefabNote);
        Line_Note rLine = rNew.GetComponent<Line_Note>();
        rLine.SetData(bFriend, rNote);
        rLine.SetEditMode(false);

        // Hashtable.Add throws on a duplicate key. The callers check ContainsKey first or start
        // from an empty map.
        m_mapNote.Add(rNote.Self, rLine);
    }

    public override void Hide()
    {
        base.Hide();

        Clear();
    }

    /// <summary>
    /// Destroys every row and clears the input field, which leaves edit mode and the map in step
    /// for the next Show.
    /// </summary>
    void Clear()
    {
        foreach (Line_Note rNoteLine in m_mapNote.Values)
        {
            DestroyImmediate(rNoteLine.gameObject);
        }

        m_mapNote.Clear();

        ClearInputText();
    }

    void ClearInputText()
    {
        Text_Input.text = string.Empty;
    }

    /// <summary>
    /// Rows are updated only when the mode actually changes, so repeated calls with the same value
    /// do nothing.
    /// </summary>
    void SetEditMode(bool bEditMode)
    {
        if (m_bEditMode != bEditMode)
        {
            m_bEditMode = bEditMode;

            foreach (Line_Note rNoteLine in m_mapNote.Values)
            {
                rNoteLine.SetEditMode(m_bEditMode);
            }
        }
    }

    void OnClick_Close()
    {
        Close();
    }

    void OnClick_Edit()
    {
        SetEditMode(!m_bEditMode);
    }

    /// <summary>
    /// Places viewport_BottomRight from bottomBG's position and scale: x moves right by half the
    /// width, and y becomes pos.y minus half the base screen height plus the height and
    /// bottomGroup's y. The camera y is half of the height beyond 85. Example: a height of 125
    /// gives a camera y of 20.
    /// </summary>
    void OnUpdate_InputText()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "Dlg_Note::OnUpdate_InputText()");

        Vector3 vPos = bottomBG.localPosition;
        Vector3 vSize = bottomBG.localScale;
        vPos.x += (vSize.x * 0.5f);
        vPos.y -= CScreenRule.SCREEN_BASE_HEIGHT_HALF;
        vPos.y += vSize.y + bottomGroup.localPosition.y;
        viewport_BottomRight.localPosition = vPos;

        float fY = (vSize.y - 85f) * 0.5f;
        Vector3 vCameraPos = CameraPos.localPosition;
        vCameraPos.y = fY;
        CameraPos.localPosition = vCameraPos;
    }

    /// <summary>
    /// Empty input does nothing. If sending fails, the method returns before clearing, so the typed
    /// text stays. On success, or in test mode, the secret checkbox is reset and the input is
    /// cleared.
    /// </summary>
    void OnClick_Post()
    {
        string strText = Text_Input.text;
        if (!string.IsNullOrEmpty(strText))
        {
            if (NGUI_Main.IsTest)
            {
                Mgr_SystemMessage.SM(strText);
            }
            else
            {
                uint nAccountKey = ClientOption.AccountKey;
                string strUser = ClientOption.User;
                string strNickName = ClientOption.Nickname;
                if (SimulationComponent.SendNoteMail(nAccountKey, strUser, strNickName, strText) == false)
                {
                    CDebugRule.Error();
                    return;
                }
            }

            checkBox_Secret.isChecked = false;
            ClearInputText();
        }
    }

    /// <summary>
    /// Selecting the input field leaves edit mode, so typing a note and deleting rows are not
    /// active together.
    /// </summary>
    void OnSelect_Input(GameObject go)
    {
        UIInput rInput = go.GetComponent<UIInput>();
        if (rInput != null && rInput.selected == true)
        {
            SetEditMode(false);
        }
    }
}
