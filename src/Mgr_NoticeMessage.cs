/*
 * Shows at most one notice banner at a time under posNoticeMessage. SetMessage replaces any
 * existing banner, and the prefab's AutoDestroy removes it after the close time. In auto mode,
 * Update counts down the open time; on each expiry it restarts the countdown and tries to show a
 * random notice from the notice text table, which also supplies both times.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;

public class Mgr_NoticeMessage : MyUIUnitBase {
    /// <summary>
    /// Assigned in Start rather than Awake, so instance is null until this unit's first frame;
    /// OnDestroy resets it.
    /// </summary>
    static protected Mgr_NoticeMessage s_instance;
    
    public GameObject posNoticeMessage;
    public GameObject prefabNoticeMessage;
    
    /// <summary>
    /// The live banner. Once AutoDestroy has removed it, Unity's overloaded null comparison reports
    /// it as null, so Clear skips it.
    /// </summary>
    GameObject m_TextObject = null;
    
    private bool m_bAuto = false;
    private float m_fStartCurrentTime = 0;
    /// <summary>
    /// Defaults that hold until InitTime loads the table values, and that stay in place if the
    /// lookup fails.
    /// </summary>
    private float m_fOpenTime = 10.0f;
    private float m_fCloseTime = 3.0f;
    
    //==================================================================================
    // property
    //==================================================================================
    static public Mgr_NoticeMessage instance {
        get { return s_instance; }
    }
    
	//==================================================================================
	// Unit Event
	//==================================================================================
	protected override void Start() {
        s_instance = this;
        Clear();
        
        base.Start();
	}
	
	void OnDestroy() {
		s_instance = null;
	}
	
	protected override void Update() {
		base.Update();
		
		// If OpenTime is zero or less, the countdown never runs and no notice appears. Example:
		// with OpenTime 10, a notice is attempted roughly every 10 seconds.
		if ( m_bAuto == true && m_fStartCurrentTime > 0.0f ) {
			m_fStartCurrentTime -= Time.deltaTime;
			if (m_fStartCurrentTime <= 0.0f) {
				// Reset before the attempt, so a notice skipped because of the loading page or an
				// open dialog waits a full period instead of retrying on the next frame.
				m_fStartCurrentTime = m_fOpenTime;
				SetMessage_Auto();
			}
		}
	}
	
    //==================================================================================
    // function
    //==================================================================================
	public void AutoStart() {
		m_bAuto = true;
		InitTime();
		m_fStartCurrentTime = m_fOpenTime;
	}
	
	public void AutoEnd() {
		m_bAuto = false;
		Clear();
	}
		
	public void SetMessage(string strMessage) {
		Clear();
		
		m_TextObject = NGUITools.AddChild ( posNoticeMessage, prefabNoticeMessage);
		// Expects a LabelMoverMgr somewhere in the prefab and an AutoDestroy on its root.
		LabelMoverMgr mover = m_TextObject.GetComponentInChildren<LabelMoverMgr>();
		mover.SetText( strMessage );
		mover.SetAligne_Center();
		
		AutoDestroy AD = m_TextObject.GetComponent<AutoDestroy>();
		// The banner lives m_fCloseTime seconds from now, independent of the open-time countdown.
		AD.destroyTime = m_fCloseTime;
	}
	
	public void Clear() {
		if ( null != m_TextObject ) {
			Destroy(m_TextObject);
			m_TextObject = null;
		}
	}
	
	//==================================================================================
	// private
	//==================================================================================
	private void SetMessage_Auto() {
		if ( LoadingPageMgr.instance != null && LoadingPageMgr.instance.IsShow() ){
			return;
		}
		
		// A notice appears only over the bare main dialog, with no event box and no other dialog
		// open.
		if ( !Mgr_EventBox.IsOpenedEventBox() && !DlgMgr.instance.IsExistOpenedDlgWithOutMain() && DlgMgr.instance.IsOpenMainDlg() ) {
			CNoticeTextTable NoticeTable = null;
			if(false == CClientShareComponent.Instance.LookupTable<CNoticeTextTable>(TABLE_TYPE.NOTICE_TEXT, ref NoticeTable)) {
				CDebugRule.Error();
				return;
			}
			
			SetMessage( NoticeTable.RandomNotice.Notice );
		}
	}

	/// <summary>
	/// Reads both periods from the notice table; on lookup failure it logs an error and keeps the
	/// current values.
	/// </summary>
	private void InitTime() {
		CNoticeTextTable NoticeTable = null;
		if(false == CClientShareComponent.Instance.LookupTable<CNoticeTextTable>(TABLE_TYPE.NOTICE_TEXT, ref NoticeTable)) {
			CDebugRule.Error();
			return;
		}
		m_fOpenTime = NoticeTable.OpenTime;
		CDebugRule.Log(LOG_TYPE.DEBUG, "Mgr_NoticeMessage::InitTime() fOpenTime : " + m_fOpenTime);
			
	    m_fCloseTime = NoticeTable.CloseTime;
		CDebugRule.Log(LOG_TYPE.DEBUG, "Mgr_NoticeMessage::InitTime() fCloseTime : " + m_fCloseTime);
	}
	
	/// <summary>
	/// Test timing: the first notice after 0.1 s, then one every 5 s, each staying 4 s.
	/// </summary>
	public void TestInitTime() {
		m_fCloseTime = 4.0f;
		m_fOpenTime = 5.0f;
		m_bAuto = true;
		m_fStartCurrentTime = 0.1f;
	}
}
