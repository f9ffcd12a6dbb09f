/*
 * Draws a speech bubble that follows a target object, using a label and a follow component. It can
 * expire through a TimeMessage on the same GameObject. SetData with only an id first looks up the
 * actor's object. ResetChat sets the text, wraps it when it is wider than MaxSize, and restarts
 * the timer.
 */
using UnityEngine;
using System;
using ION.Simulation;
using ION.Rule;


// NGUI 
public class	View_ChatCard : MyUIUnitBase
{
	public enum Type
	{
		Unknow,

		Hero,
		User,
		NPC,
		Monster,
		Friend,
	};

	// 참조들
	public	UILabel				TextChat = null;
	public	float				MaxTime = 5;				// 이 시간 뒤에 사라짐.(0이면 영구)
	public	int					MaxSize = 158;
	public	int					MaxLine
    {
        get { return m_nMaxLine; }
        set { m_nMaxLine = value; }
    }

	// Follow ------
	public	Base_ObjectFollowUI	followComp = null;

	private int                 m_nMaxLine;
	protected	CSimulationIdentity	m_idTarget;			// 대상 Unit


	//-----------------------------------------------------------------------------------------
	// Property
	//-----------------------------------------------------------------------------------------
	public		Type		TargetType { get; set; }
	/// <summary>
	/// The getter and setter go straight to followComp, so followComp must be assigned before
	/// either is used.
	/// </summary>
	public		GameObject	TargetObject { get { return followComp.TargetObject; } set { followComp.TargetObject = value; } }
	public		CSimulationIdentity TargetID { get { return m_idTarget; } }

	//-----------------------------------------------------------------------------------------
	// Method
	//-----------------------------------------------------------------------------------------
	public	bool	SetData( CSimulationIdentity idTarget,  string strChat )
	{
		GameObject go = null;
		// When the lookup fails, only the id is stored: there is no target object, no text and no
		// timer reset.
		if ( CSnapshotRule.LookUpGameActorObject(idTarget, ref go) == false ) {
			m_idTarget = idTarget;
			return false;
		}

		SetData( idTarget, go, strChat );
		return true;
	}
	public	bool	SetData( CSimulationIdentity idTarget, GameObject go, string strChat )
	{
		m_idTarget = idTarget;
		TargetObject = go;
		ResetChat( strChat );
		return true;
	}
	public	void	ResetChat( string strChat )
	{
		// Resetting lineWidth to 0 lets the label be measured at its full single-line width before
		// deciding to wrap.
		TextChat.lineWidth = 0;
		TextChat.text = strChat;

		// A MaxSize of 0 turns wrapping off. Example: with MaxSize 158, text 200 units wide wraps
		// at 158 and is limited to MaxLine lines.
		if ( MaxSize != 0 ) {
            Vector2 vecObjectSize = UIHelper.GetObjectSize(TextChat.transform);
            if (vecObjectSize.x > MaxSize) 
            {
				TextChat.lineWidth = MaxSize;
                TextChat.maxLineCount = MaxLine;
         	}
		}

		ResetTime();
	}
	public	void	ResetTime()
	{
		// Time 초기화
		TimeMessage TM = GetComponent<TimeMessage>();
		// Without a TimeMessage the bubble never gets a timer from here.
		if ( TM != null )
        {
			TM.Messagetime = MaxTime;
			TM.Reset();
		}
	}
}
