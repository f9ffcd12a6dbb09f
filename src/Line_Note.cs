/*
 * Shows one note row. It switches between a friend layout and an own-note layout, each with its
 * own NoteBody_Base, and forwards the edit toggle to whichever body is active. A delete click
 * sends a tear request for the row's note. A shared sent-flag stops further delete requests while
 * it stays set.
 */
using UnityEngine;
using System;
using ION.Simulation;
using ION.Share;
using ION.Rule;

public class Line_Note : MonoBehaviour 
{
    public GameObject EditPart;
    public GameObject FriendPart;
    public GameObject MyPart;

    /// <summary>
    /// Null for rows filled through the plain SetData overload, which is why delete checks NoteID.
    /// </summary>
    CSimulationIdentity m_idNote = null;
    NoteBody_Base m_CurrentBody = null;

    bool m_IsEditMode = false;

    public CSimulationIdentity NoteID { get { return m_idNote; } }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// m_CurrentBody is set by SetData, so SetData must be called before this.
    /// </summary>
    public void SetEditMode(bool bEditMode)
    {
        m_IsEditMode = bEditMode;
        m_CurrentBody.SetEditMode(m_IsEditMode);

        NGUITools.SetActive(EditPart, bEditMode);
    }

    public void SetData(bool bFriend, string strName, string strBody, DateTime time, bool bSecret)
    {
        NGUITools.SetActive(FriendPart, bFriend);
        NGUITools.SetActive(MyPart, !bFriend);

        m_CurrentBody = (bFriend ? FriendPart.GetComponent<NoteBody_Base>() : MyPart.GetComponent<NoteBody_Base>());
        m_CurrentBody.SetData(bFriend, strName, strBody, time, bSecret);

        // The row's stored edit mode is reapplied, so a body chosen by a later SetData matches the
        // current mode.
        m_CurrentBody.SetEditMode(m_IsEditMode);
    }

    public void SetData(bool bFriend, CClientNote rNote)
    {
        m_idNote = rNote.Self;

        SetData(bFriend, rNote.Writer, rNote.Message, rNote.InsertionTime, false);
        // The face sprite is set after SetData, because it goes to the body that SetData just
        // picked.
        m_CurrentBody.SetFaceSprite(rNote.User);
    }

    void OnClick_Delete()
    {
        // The shared flag is set after one request is sent, so later delete clicks on any row or
        // box are ignored while it stays true.
        if (NoteID != null && UISavedValue.IsSended_DeleteNote == false)
        {
            ION.Simulation.CClientSimulationComponent.Instance.SendNoteTear(NoteID);
            UISavedValue.IsSended_DeleteNote = true;
        }
    }
}
