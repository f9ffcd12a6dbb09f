/*
 * Shows one goal's description, progress count, clear mark and shortcut button. It is fed either
 * by a live goal through TargetGoal, which copies the goal's index, completion and step, or by
 * SetGoalIndex with only a table index and a completion flag. Both paths end in Refresh, which
 * reads the goal text table. The shortcut click works only for a live goal and uses the mission
 * passed to SetMisison.
 */
using UnityEngine;
using ION.Simulation;
using ION.Share;
using ION.Rule;

//////////////////////////////////////////////////////////////////////////
// Goal 아이콘. 왼쪽에 체크모양이고 우측 Label 에 현재 Goal 수행상황
//
public class Icon_Goal : MonoBehaviour
{
	//---------------------------------------------------------------------------
	// Bind values
	public UILabel TextTitle, TextGoal;
    public GameObject shortcutButton;
    public UILabel TextShoutcutTitle;
    public GameObject ClearMark;
	
    //---------------------------------------------------------------------------
    //
    CClientGoal m_targetGoal = null;
    /// <summary>
    /// The setter reads the goal immediately, so it cannot be given null; it also refreshes the
    /// display.
    /// </summary>
    public CClientGoal TargetGoal
    {
        get
        {
            return m_targetGoal;
        }
        set
        {
            m_targetGoal = value;
            m_idxGoal = m_targetGoal.GoalIndex;
            m_bComplete = m_targetGoal.IsComplete;
            m_nCount = m_targetGoal.Step;
            Refresh();
        }
    }

    // 뜨는 형식이 다르기 때문에 구분.
    public enum MISSION_CURRENT_TYPE
    {
        Already = 0,
        Now,
        Early,
    }

	//
	uint m_idxGoal;
	public uint GoalIndex
	{ 
		get { return m_idxGoal; } 
	}
	
	bool	m_bComplete;
	int		m_nCount;
    CClientMission m_rMission;

	//
	bool		m_bStarted = false;

	void Start()
	{
		if ( m_bStarted )
			return;

		//--------------------------------------------------------------------------
		m_bStarted = true;
	}
	
	//
	public bool IsUseNewLine	= true;
	public void Refresh()
	{
        if (!m_bStarted)
        {
            Start();
        }

        //
		uint idxGoal = GoalIndex;
		CGoalText rText = null;
		if(UITableHelper.instance.GoalTextTable.LookupData(idxGoal, ref rText)==false)
		{			
			CDebugRule.Error("GoalTextTable Error : idxGoal : " + idxGoal);
			return;
		}

		//
		UIHelper.ClearLabel(TextGoal);
        
		string strCount = string.Empty;
        strCount = UITableHelper.instance.GetGoalCountText(idxGoal, m_nCount, m_bComplete);
        // A non-empty count text is wrapped in parentheses inside an NGUI color tag; empty text
        // adds nothing.
        if (!string.IsNullOrEmpty(strCount))
        {
            strCount = string.Format("[FF8000]({0})[-]", strCount);
        }

        //
        if (TextTitle != null && TextGoal == null)
        {
            string temp = rText.Description;
            if (!IsUseNewLine)
            {
                temp = temp.Replace("\\n", string.Empty);
                temp = temp.Replace("\n", string.Empty);
            }
            TextTitle.text = temp + strCount;
        }
        else if (TextTitle != null && TextGoal != null)
        {
            string description = rText.Description;
            TextTitle.text = description;
            TextGoal.text = strCount;
        }

		//--------------------------------------------------------------------------
		//	완료
		//
		//--------------------------------------------------------------------------
		if( m_bComplete )
		{
            if (ClearMark != null)
            {
                NGUITools.SetActive(ClearMark, true);
            }

            if (shortcutButton != null)
            {
                NGUITools.SetActive(shortcutButton, false);
            }
        }
		//--------------------------------------------------------------------------
		//	완료아님. 
		//	Shortcut 은 이 상태일때만 가능
		//--------------------------------------------------------------------------
		else
		{
            if (ClearMark != null)
            {
                NGUITools.SetActive(ClearMark, false);
            }

            // The shortcut button stays visible only if the goal text names a shortcut type other
            // than Unknown.
            if (shortcutButton != null)
            {
                NGUITools.SetActive(shortcutButton, true);

				if( rText.ShortcutType != SHORT_CUT_TYPE.Unknown )
				{
	                NGUITools.SetActive(shortcutButton, true);
					UIHelper.SetText_ShortCut(TextShoutcutTitle, rText.ShortcutType, rText.ShotcutData);
				}
				else
				{
	                NGUITools.SetActive(shortcutButton, false);
				}
            }
        }
	}
	
	void OnClick_Shotcut()
	{
		//	목표 
		if( TargetGoal != null)
		{
			//	
			uint idxGoal = TargetGoal.GoalIndex;
			CGoalText rText = null;
			if(UITableHelper.instance.GoalTextTable.LookupData(idxGoal, ref rText)==false)
			{
				CDebugRule.Error("GoalTextTable Error : idxGoal : " + idxGoal);
				return;
			}

			//
			if (m_rMission != null)
			{
				// For avatar-target missions, the hero id is set before the main dialog opens and
				// the shortcut runs.
				if (m_rMission.TargetType == TARGET_TYPE.TARGET_AVATAR)
				{
					if (m_rMission.AvatarIdentity != null && !m_rMission.AvatarIdentity.IsEmpty())
					{
						HeroFaceView.HeroID = m_rMission.AvatarIdentity;
					}
				}
			}

			//
			DlgMgr.instance.OpenMainDlg();

			//	
			UIHelper.OnClick_Shotcut(rText.ShortcutType, rText.ShotcutData, rText.ShotcutData2);
		}
	}

    public void SetGoalIndex(uint idxGoal, bool bComplete, MISSION_CURRENT_TYPE eCurrentMissionType)
    {
        m_targetGoal = null;

		m_idxGoal = idxGoal;
		m_bComplete = bComplete;

		// Table-only goals have no progress, so the count passed to the count text is 0.
		m_nCount = 0;
        Refresh();
    }

    public void SetMisison(CClientMission rMission)
    {
        m_rMission = rMission;
    }
 }
