/*
 * One line of the system message display, with its own countdown. SetMessage starts a DuringTime
 * countdown and plays the open tween. Update counts the time down, and Clear plays the close
 * tween, or for IsAlways lines blanks the text and hides the background. IsAlways lines skip the
 * tweens and the countdown entirely. Accelerate shortens a message once, and CopyFrom lets the
 * owner scroll lines.
 */
using System;
using UnityEngine;
using ION.Share;
using ION.Simulation;
using ION.Rule;

//! SystemMessage Text Line 1줄 Class
public class SystemMessageTextLine : MonoBehaviour
{
    public bool IsAlways = false;

    public UILabel Text_Message;

    public UISprite BGSprite;

    public float RemainTime
    {
        get { return m_fTime; }
    }
    public bool IsActive { get; set; } 

    public bool bRestart;

    private UITweener tp_Open;
    private UITweener tp_Close;

    float m_fTime;
    bool m_bAccelerate;


    void Start()
    {
        if (IsAlways)
        {
            return;
        }  

        UITweener[] listTweenComponent = GetComponents<UITweener>();

        foreach (UITweener item in listTweenComponent)
        {
            // The open and close tweens are told apart by tweenGroup, 100 and 200, and both are
            // required.
            if (item.tweenGroup == 100)
            {
                tp_Open = item;
            }
            else if (item.tweenGroup == 200)
            {
                tp_Close = item;
            }
        }

        CDebugRule.Assert(string.Empty, tp_Open != null);
        CDebugRule.Assert(string.Empty, tp_Close != null);
    }

    void Update()
    {
        if (IsAlways)
        {
            return;
        }

        // Setting bRestart shows the current text again with a fresh countdown on the next frame.
        if (bRestart)
        {
            SetMessage(Text_Message.text);
            bRestart = false;
        }

        // An active line whose time is already zero or less is just marked inactive, without the
        // close tween that Clear would play.
        if (this.IsActive)
        {
            if (m_fTime > 0.0f)
            {
                m_fTime -= Time.deltaTime;
                if (m_fTime <= 0.0f)
                {
                    Clear();
                }
            }
            else
            {
                this.IsActive = false;
            }
        }
    }

    //! Clear Text
    public void Clear()
    {
        if (IsAlways)
        {
            Text_Message.text = string.Empty;

            Color Opacity = BGSprite.color;
            Opacity.a = 0;
            BGSprite.color = Opacity;
        }
        else
        {
            if (tp_Close != null)
            {
                tp_Close.Reset();
                tp_Close.Play(true);
            }
        }

        m_fTime = 0.0f;
        IsActive = false;
        m_bAccelerate = false;
    }

    public void CopyFrom(SystemMessageTextLine source)
    {
        // Copies the remaining time, the text and the active state. The background alpha is taken
        // from the source label's alpha. The accelerate flag is not copied.
        m_fTime = source.RemainTime;

        this.Text_Message.text = source.Text_Message.text;

        Color Opacity = BGSprite.color;
        Opacity.a = source.Text_Message.color.a;
        BGSprite.color = Opacity;

        this.IsActive = source.IsActive;
    }

    //! Set Text
    public void SetMessage(String message)
    {
        // Newlines are replaced with spaces so the message stays on one line.
        message = message.Replace("\n", " ");

        Text_Message.text = message;

        m_fTime = SystemMessageBase.DuringTime;

        Color Opacity = BGSprite.color;
        Opacity.a = 1.0f;
        BGSprite.color = Opacity;

        IsActive = true;
        m_bAccelerate = false;

        if (tp_Open != null)
        {
            tp_Open.Reset();
            tp_Open.Play(true);
        }
    }

    public void Accelerate(float fAccelerateTime)
    {
        if (m_bAccelerate)
        {
            return;
        }

        // Worked case with DuringTime 2.0: m_fTime 1.8 means 0.2 has elapsed, so a call with 0.5
        // leaves 0.3 remaining and about 0.5 shown in total. If 0.6 had already elapsed, the line
        // clears at once. The flag blocks a second shortening until SetMessage or Clear resets it.
        float elapsedTime = SystemMessageBase.DuringTime - m_fTime;
        if (elapsedTime >= fAccelerateTime)
        {
            Clear();
        }
        else
        {
            m_fTime = fAccelerateTime - elapsedTime;
            m_bAccelerate = true;
        }
    }

    public void Accelerate_Remain(float fTime)
    {
        // Only ever lowers the remaining time; a larger value leaves it unchanged.
        if (m_fTime > fTime)
        {
            m_fTime = fTime;
        }
    }
}
