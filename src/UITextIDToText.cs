/*
 * Fills the sibling UILabel with the UI string for MessageTextID. The lookup waits in Update until
 * NGUI_Main.IsLive, and runs again after a localization message or a re-enable.
 */
using UnityEngine;
using System;

public class UITextIDToText : MonoBehaviour
{
    public int MessageTextID;

    private	bool m_bSetText		= false;
	private bool mStarted		= false;

    void Start()
    {
		mStarted		= true;
		
        m_bSetText = true;

        // A zero ID leaves the label's existing text untouched and never queues a lookup.
        if(MessageTextID != 0)
        {
            UILabel label = GetComponent<UILabel>();
            UIHelper.ClearLabel(label);
        }
    }

    void Update()
    {
        if(m_bSetText && NGUI_Main.IsLive && MessageTextID != 0)
        {
            SetText();

            m_bSetText = false;
        }
    }

    void SetText()
    {
        UILabel label = GetComponent<UILabel>();

        if(label != null)
        {
            label.text = UIHelper.UI_STR((UInt32)MessageTextID);
        }
    }

    void OnLocalize ()
    {
        m_bSetText = true;
    }

	void OnEnable()
	{
		// mStarted keeps the first OnEnable, which Unity runs before Start, from queuing a refresh
		// that Start queues anyway.
		if (mStarted) OnLocalize();
	}
}
