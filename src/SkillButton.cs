/**
 *  @brief
 *      SkillButton을 만들 때 사용되던 스프라이트들을 반복적으로
 *      세팅하던것을 하나의 파일로 모은 이유
 */
using UnityEngine;

using ION.Simulation;

/// <summary>
/// Skill slot widget: shows the cooldown fill and seconds left, and combines four lock sources into
/// one IsLock flag.
/// </summary>
public class SkillButton : MonoBehaviour
{
    // [ Public ] ----------------------------------------------------------

    // skill index information
    public Unit_IconSkill SkillIcon;

    // cooltime related
    public UIFilledSprite Sprite_Cooltime;
    public UILabel Text_Cooltime;

	// [ Lock ]
    // skill that blocked from action state changed or death state
    public UIWidget Sprite_AllLock;
	public AnimationAgent reservedAniAgent;
	public bool IsLock
	{
		get
		{
			// Any one of the four sources locks the button; m_bLockByReserved counts here but has
			// no sprite of its own in ResetLock.
			return (m_bLockByCooltime || m_bLockByActionState || m_bLockByDeath || m_bLockByReserved);
		}
	}

	public uint SkillIndex
	{
		get
		{
			return SkillIcon.SkillIndex;
		}
		set
		{
			SkillIcon.SkillIndex = value;
		}
	}
	public CSimulationIdentity SKILL_ID
	{
		get
		{
			return SkillIcon.SKILL_ID;
		}
		set
		{
			SkillIcon.SKILL_ID = value;
		}
	}
    // -------------------------------------------------------------------------

    // [ Private ] ----------------------------------------------------------
    bool m_bLockByCooltime = false;

    bool m_bLockByActionState = false;
    bool m_bLockByDeath = false;
	bool m_bLockByReserved = false;
    // -------------------------------------------------------------------------
    float testTime = 1.0f;
    void Start()
    {
        Sprite_Cooltime.fillAmount = 0.0f;

        LockSet();
    }
    void Update()
    {
        // Test mode loops a fake one-second cooldown so the fill and label can be seen without a
        // server.
        if (NGUI_Main.IsTest)
        {
            if (testTime > 0)
            {
                testTime -= Time.deltaTime;
                if (testTime <= 0)
                {
                    testTime = 1;
                }
                Sprite_Cooltime.fillAmount = testTime;
                Text_Cooltime.text = ((int)(System.Math.Ceiling(testTime))).ToString();
            }
        }
        else
        {            
            // find Cooltime symbol
            bool bLock = false;
            CClientCooltime rCooltime = FindCoolTime();
            if (rCooltime != null && rCooltime.IsPassTime == false)
            {
                // ProgressPercent runs 0 to 100, so the fill shrinks from full to empty; at 25
                // percent done the fill is 0.75.
                Sprite_Cooltime.fillAmount = 1.0f - ((float)rCooltime.ProgressPercent / 100f);

                System.TimeSpan remainTime = rCooltime.TargetTime - System.DateTime.Now;
                // Adding one before truncating rounds up, so 0.3 seconds left shows 1 rather than
                // 0.
                Text_Cooltime.text = ((int)(remainTime.TotalSeconds + 1)).ToString();

                bLock = true;
            }
            else
            {
                bLock = false;
            }

            // LockSet only runs when the cooldown lock flips, not on every frame.
            if (bLock != m_bLockByCooltime)
            {
                m_bLockByCooltime = bLock;
                LockSet();

                if (m_bLockByCooltime == false)
                {
                    // Clears any fill left over from the last frame of the cooldown.
                    Sprite_Cooltime.fillAmount = 0.0f;
                }
            }
        }
    }

    #region ---- Cooltime
    /// <summary>
    /// Returns the first cooldown entry for this skill, or null when there is no hero or no entry.
    /// </summary>
    public CClientCooltime FindCoolTime()
    {
        CClientAvatar Hero = CClientSimulationComponent.Instance.Hero;

        if (Hero != null)
        {
            CCooltimeIterator eb = CClientSimulationComponent.Instance.Hero.CooltimeInventory.Iterator(SkillIndex);
            foreach (CClientCooltime it in eb.CooltimeList)
            {
                return it;
            }
        }
		
        return null;
    }
    #endregion

    #region ---- Lock
    private void ResetLock()
    {
        // Only action state and death show the full lock sprite; the cooldown shows only its
        // number.
        UIHelper.SetShowSprite(Sprite_AllLock, (m_bLockByActionState || m_bLockByDeath));
        UIHelper.SetShowSprite(Text_Cooltime, m_bLockByCooltime);
    }

    // [ Lock ] apply Lock to Button
    void LockSet()
    {
        ResetLock();

        UIButtonScale bs = GetComponent<UIButtonScale>();
        if (bs != null)
        {
            // A locked button plays the error sound when pressed.
            bs.IsErrorSound = IsLock;
        }
    }

    // [ Lock ] Death
    public void SetLockByDeath(bool bLock)
    {
        m_bLockByDeath = bLock;
        LockSet();
    }

    // [ Lock ] ActionState
    public void SetLockByActionStatus(bool bLock)
    {
        m_bLockByActionState = bLock;

        LockSet();
    }

	/// <summary>
	/// 스킬이 사용 되었습니다. [ 이펙트를 딱 한번만 띄우고 상태는 Idle 상태로 되어 있습니다. ]
	/// </summary>
	public void SkillUse()
	{
		reservedAniAgent.UIAnimation_Play("UI_active_once");
	}

	/// <summary>
	/// 스킬의 애니메이션 상태를 컨트롤 합니다. ( 예약 설정 )
	/// </summary>
	/// <param name='bReserved'>
	/// true : looping<br/>
	/// false : idle
	/// </param>
	public void SetLockByReserved( bool bReserved )
	{
		m_bLockByReserved = bReserved;
		if( bReserved )
		{
			reservedAniAgent.UIAnimation_Play("UI_active_loop");
		}
		else
		{
			reservedAniAgent.UIAnimation_Play("UI_active_idle");
		}

		LockSet();
	}
    #endregion
}
