/*
 * A chat dialog shows a scrolling list of colored "(name) message" lines. If its UserData is true,
 * it also has an input box whose text goes to zone chat, or is echoed locally in test mode. If its
 * UserData is false, it hides the input, shifts the list up, and closes itself after three seconds
 * through the countdown in Update. Other code appends lines through the static AddChat, which
 * finds the dialog through DlgMgr and can open it when it is hidden.
 */
using UnityEngine;

using ION;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class Dlg_Chat : MyUIUnit_DLG 
{
	private const int CHAT_MAX_SIZE = 25;
	
	public enum CHAT_NAME_TYPE
	{
		Me = 0,
		Friend,
		Normal,
	};
	
	public GameObject view;
	
	public GameObject	InputPart;
	public GameObject	ViewPart;
	
	public UIInput		TextInput;
	public UITextList	TextList_ViewPart;
	public UILabel		Text_Title;

	/// <summary>
	/// Upward shift applied to the list in read-only mode, measured from the position cached in
	/// Start.
	/// </summary>
	public float fOffsetViewWithInput = 50.0f;
	
	private float		m_fLiveTime = 0;
	private Vector3		m_posViewpart;
	
	// Properties __________________________________________________________________________________
	//
	private CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}
	
	public bool IsCanChat
	{
		// Typing is allowed only while the dialog is active and was opened with input enabled.
		get { return IsObjectActive() && !IsOpenOnlyTextView; }
	}
	
	public bool IsOpenOnlyTextView
	{
		get
		{
			// UserData must hold a boxed bool; false means the list is shown without the input
			// box.
			return !(bool)UserData;
		}
	}
	
	// Methods _____________________________________________________________________________________
	protected override void Start()
	{
		if ( m_bStarted )
			return;
		
		base.Start();
		
		TextList_ViewPart.Clear();
		
		TextInput.hideInput = true;
		
		
		// Caching the original position once lets Show set an absolute position on every open
		// instead of adding the offset again each time.
		m_posViewpart = ViewPart.transform.localPosition;
		
		TextInput.maxChars = CHAT_MAX_SIZE;
	}
	
	protected override void Update()
	{
		base.Update();
		
		if ( !IsShow )
		{
			return;
		}
		
		if ( IsOpenOnlyTextView )
		{
			// 일정시간뒤 Close
			if ( m_fLiveTime > 0.0f )
			{
				// The countdown only runs while the dialog is shown in read-only mode, and
				// resetting to zero ensures Close fires once.
				m_fLiveTime -= Time.deltaTime;
				
				if ( m_fLiveTime <= 0.0f )
				{
					m_fLiveTime = 0.0f;
					
					Close();
				}
			}
		}
	}
	
	//
	public void OnSubmit()
	{
		UIInput cueTextInput = UIInput.current;
		
		
		
		string totalMsg = cueTextInput.text;
		
		// Pasted or over-long text is cut to 25 characters, e.g. a 30-character entry keeps its
		// first 25.
		if( totalMsg.Length > CHAT_MAX_SIZE )
			totalMsg = totalMsg.Substring( 0, CHAT_MAX_SIZE );		
		
		if( totalMsg.Length > 0 )
				
		{
			// 주의
			// 이하 로직에서, UIHelper.GetNickName 을 호출하면, 강제로 worldRoot 에 캐릭 gameObject 생성시킴. 다중생성으로 저장됨.
			// 테스트모드에서 눈에 잘띄는 작은 버그같은 느낌이라 수정함.
			
			string strSenderName;
			// Two different test flags are used: this one picks the sender name, and
			// NGUI_Main.IsTest picks whether the line is sent or only added locally.
			if( GUIControllerBase.IsTest ) {
				strSenderName = "Test";
			}
			else {
				strSenderName = UIHelper.GetNickName();
			}
			
			
			if ( NGUI_Main.IsTest )
			{
				this.AddChat_impl( strSenderName, totalMsg );	
			}
			else
			{
				SimulationComponent.SendAvatarChat( SimulationComponent.Hero.Self, CHAT_TYPE.CHAT_ZONE, strSenderName, totalMsg );
			}
	    }
			
		// The input is cleared even when the message was empty and nothing was sent.
		cueTextInput.text = string.Empty;
	}
	
	private void AddChat_impl( string name, string message )
	{
		// Markup symbols are stripped before the bad-word check, so user text cannot inject NGUI
		// color codes into the wrapped line.
		message = NGUITools.StripSymbols(message);
		
		// 문구 체크
		message = UIHelper.CheckBadWord( message );
		
		TextList_ViewPart.Add( string.Format( "[F0F040]({0})[-] {1}", name, message ) );
	}
	
	// Public __________________________________________________________________________________
	//
	public override void Show()
	{
		base.Show();
		
		if ( View_Dungeon_LeftButtons.This != null )
		{
			Vector3 vec = view.transform.localPosition;
			if( View_Dungeon_LeftButtons.This.IsOpened ) {
				// Slides the dialog right by 112 units while the left button panel is open,
				// otherwise back to 0.
				vec.x = 112.0f;
			}
			else {
				vec.x = 0.0f;
			}
			
			view.transform.localPosition = vec;
		}
		
		// Hero Name
		if ( !NGUI_Main.IsTest )
		{
			Text_Title.text = UIHelper.GetNickName();
		}
		
		// Default Text
		TextInput.defaultText = UIHelper.UI_STR( 110002003 );
		
		// Left Offset
		if ( IsOpenOnlyTextView )
		{
			NGUITools.SetActive( InputPart, false );
			
			Vector3 vecNewPos = m_posViewpart;
			vecNewPos.y += fOffsetViewWithInput;
			// With the default offset of 50, a cached y of -200 becomes -150.
			ViewPart.transform.localPosition = vecNewPos;
		}
		else
		{
			NGUITools.SetActive( InputPart, true );
			
			ViewPart.transform.localPosition = m_posViewpart;
		}
	
		// Chat Live
		if ( IsOpenOnlyTextView )
		{
			// Reset on every Show, so reopening in read-only mode restarts the full three seconds.
			m_fLiveTime = 3.0f; 
		}
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	// Public(Delegation)
	public static void AddChat( string name, string message, bool bOpenChat )
	{
		MyUIUnitBase unit = null;
		// If the dialog cannot be found the message is dropped; otherwise it is added even while
		// hidden, and opening happens only when requested and not already shown.
		if ( DlgMgr.instance.LookupUnit( UI_UNIT_ID.Dlg_Chat, ref unit ) )
		{
			Dlg_Chat pDlg_Chat = unit as Dlg_Chat;
			pDlg_Chat.AddChat_impl( name, message );
			
			if ( !pDlg_Chat.IsShow && bOpenChat )
			{
				DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Chat, false );
			}
		}
	}
	
	public static void AddSystemChat( string message )
	{
		// System lines use a fixed localized sender name and never open the dialog.
		Dlg_Chat.AddChat( UIHelper.STR( 410050001 ), message, false );
	}
	
	// Event Handler _______________________________________________________________________________
	//
	void OnClick_Close()
	{
		Close();
	}
		
	public override void Close()
	{
		// Clearing first means a reopened dialog starts with an empty input.
		TextInput.text = string.Empty;
		
		base.Close();
	}
}
