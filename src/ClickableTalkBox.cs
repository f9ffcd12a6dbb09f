/*
 * Shows a title and one or more message pages, moving to the next page whenever a countdown of
 * timeMax seconds runs out, and after the last page sends EventFunction to EventObject. Each
 * SetData overload resets state through Clear and shows page 0, which starts the countdown. Update
 * calls OnClick_Page when the countdown expires. Text goes through moverMgr when it is set,
 * otherwise straight into Text_Description.
 */
using UnityEngine;

/// <summary>
/// 클릭하면 다음글로 넘어가는 대화창(로레인/두음/헤이나)
/// </summary>
public class ClickableTalkBox : MonoBehaviour
{
	public UILabel Text_Title;
	public UILabel Text_Description;
	public LabelMoverMgr moverMgr;

	public GameObject EventObject;
	public string EventFunction;

	int m_currentPage;
	string[] m_Messages;

	float m_timeRemain;
	public float timeMax = 3f;

	int MaxPage
	{
		get 
		{
			if(null != m_Messages)
				return m_Messages.Length;
			return 0;
		}
	}

	void Update()
	{
		if(m_timeRemain > 0)
		{
			m_timeRemain -= Time.deltaTime;
			if( m_timeRemain <= 0)
			{
				// Zeroing here stops the countdown, and SetPage does not restart it when there is
				// no next page, so the event fires once. With timeMax 3 and three pages, pages
				// change at 3 s and 6 s and the event fires at 9 s.
				m_timeRemain = 0;
				OnClick_Page();
			}
		}
	}

	/// <summary>
	/// 타이틀과 내용 세팅
	/// </summary>
	/// <param name="title">타이틀</param>
	/// <param name="messages">여러 페이지로 넘길 수 있음</param>
	public void SetData(string title, string[] messages)
	{
		Clear();

		if(null != Text_Title)
			Text_Title.text = title;
		
		m_Messages = (string[])messages.Clone();

		SetPage(m_currentPage);
	}

	/// <summary>
	/// 내용 세팅
	/// </summary>
	/// <param name="message">한 페이지 내용</param>
	public void SetData(string message)
	{
		Clear();
		
		m_Messages = new string[1];
		m_Messages[0] = message;
		
		SetPage(m_currentPage);
	}

	private void Clear()
	{
		m_currentPage = 0;
		m_Messages = null;

		UIHelper.ClearLabel(Text_Title);
		if(null != moverMgr)
		{
			moverMgr.Clear();
		}
		else
			UIHelper.ClearLabel(Text_Description);
	}

	private bool SetNextPage()
	{
		return SetPage(m_currentPage + 1);
	}

	// 다음 페이지로 넘어간다. 그 다음 페이지가 없으면 false 
	private bool SetPage(int page)
	{
		if( page >= MaxPage )
		{
			return false;
		}

		m_currentPage = page;
		ION.Rule.CDebugRule.Assert(string.Empty, page < MaxPage);
		if(null != moverMgr)
		{
			moverMgr.SetAligne_Bottom();
			moverMgr.SetOffsetPanelSizeY();
			moverMgr.SetText(m_Messages[page]);
		}
		else
			Text_Description.text = m_Messages[page];

		m_timeRemain = timeMax;

		return true;
	}

	private void OnClick_Page()
	{
		if( SetNextPage() == false)
		{
			if(null != EventObject && false == string.IsNullOrEmpty(EventFunction))
			{
				EventObject.SendMessage(EventFunction, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
