/*
 * Shows short system messages on a fixed stack of text lines, with new text appearing on the
 * bottom line. AddQueue_impl puts a message in a wait queue. Update moves it on only when every
 * line is idle and no event box is open, by calling SetMessage, which shortens the lines still
 * showing and puts the message in a second queue. That second queue places one message per frame
 * while the screen is empty, or places one at once when it grows past five. Placing a message
 * scrolls the older lines up when the bottom line is busy.
 */
using UnityEngine;
using System;
using System.Collections;
using ION.Rule;
using ION.Share;
using ION.Simulation;

//! SystemMessage Text Line 호환 Class
public class SystemMessageBase : MyUIUnitBase
{
    /// <summary>
    /// SystemMessageTextLine reads this to reset a line's countdown and to work out how long a line
    /// has been shown.
    /// </summary>
    public const float DuringTime = 2.0f;
    private const float fAccerelateTimeForNextMessage = 0.5f;

    /// <summary>
    /// Ordered top to bottom; the last line receives new messages. The array must not be empty,
    /// because SetMessage_impl reads index MaxLine - 1.
    /// </summary>
    public SystemMessageTextLine[] Lines = new SystemMessageTextLine[0];

    //! 기다리는 메시지
    //	SystemMessageTextLine에게 할당하지 않았기 때문에
    //	메시지가 Clear되는 Frame까지 대기해야 한다.
    ArrayList m_queueMessageWait = new ArrayList();

    //! Validation이 끝난 메시지
    //	Clear 대기가 끝나고 미리 Queue에 메시지를 처리했다가
    //	빈 공간이 생기면 SetMessage를 한다.
    ArrayList m_queueMessageNext = new ArrayList();

    int MaxLine
    {
        get { return Lines.Length; }
    }


    protected override void Start()
    {
        base.Start();

        ClearText();
    }

    protected override void Update()
    {
        base.Update();

		// The wait queue moves at most one message per frame, and only while every line is idle
		// and no event box is open.
		if (m_queueMessageWait.Count > 0 && IsEmptyMessage())
        {
            if (!Mgr_EventBox.IsOpenedEventBox())
            {
                String strMessage = m_queueMessageWait[0] as string;
                m_queueMessageWait.RemoveAt(0);

                SetMessage(strMessage);
            }
        }
        
        if (m_queueMessageNext.Count > 0 && IsEmptyMessage())
        {
            PopQueueMessageNext();
        }
	}

    //! Clear
    public void ClearText()
    {
        foreach (SystemMessageTextLine item in Lines)
        {
            item.Clear();
        }

        m_queueMessageWait.Clear();
    }

    public bool IsEmptyMessage()
    {
        foreach (SystemMessageTextLine item in Lines)
        {
            if (item.IsActive)
            {
                return false;
            }
        }

        return true;
    }

    //! Queue Add
    public void AddQueue_impl(String message)
    {
        m_queueMessageWait.Add(message);
    }

    //! SetMessage
    public void SetMessage(String message)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "AddQueue SystemMessage : " + message);

        //!@note 메시지가 들어올때마다 대기시간을 감소시킴
        Accelerate_impl(0.5f);

        // When this add makes six pending messages, the oldest one is placed at once, so the
        // backlog stays at five.
        m_queueMessageNext.Add(message);

        //!@note 메시지 강제 생성
        if (m_queueMessageNext.Count > 5)      //!< 엄청 많이 쌓이게 되면 보기 흉함.
        {
            PopQueueMessageNext();
        }
    }

    //! SetMessage
    private void SetMessage_impl(String message)
    {
        // When the bottom line is busy, every line takes the state of the line below it and the
        // top message is lost. The bottom line is then overwritten with the new text.
        SystemMessageTextLine lastLine = Lines[MaxLine - 1];
        if (lastLine.IsActive)
        {
            MoveLine();
        }

        lastLine.SetMessage(message);
    }

    void MoveLine()
    {
        for (int idx = 0; idx < MaxLine - 1; ++idx)
        {
            Lines[idx].CopyFrom(Lines[idx + 1]);
        }
    }

    public void Accelerate_impl()
    {
        Accelerate_impl(0.1f);
    }

    public void Accelerate_impl(float fTime)
    {
        foreach (SystemMessageTextLine item in Lines)
        {
            if (item.IsActive)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "Accelerate_impl()");
                item.Accelerate(fTime);
            }
        }
    }

    //! QueueMessageNext Pop
    private void PopQueueMessageNext()
    {
        String strMessage = m_queueMessageNext[0] as string;
        m_queueMessageNext.RemoveAt(0);

        SetMessage_impl(strMessage);

        // If more messages are waiting, the line just filled is cut to 0.5 seconds: nothing has
        // elapsed yet, so its remaining time becomes 0.5, which keeps the queue moving.
        if (m_queueMessageNext.Count > 0)
        {
            Accelerate_impl(fAccerelateTimeForNextMessage);
        }
    }
}
