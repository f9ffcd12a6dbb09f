/*
 * Shows a buff's ability as an icon with a mask overlay, and makes both blink through their
 * UITweener while fewer than five seconds remain before the attached dynashot's TargetTime.
 * SetAbility turns an ability index into icon and mask indexes through AbilityEffectDataTable. The
 * dynashot overload also records the timer that Update polls each frame. Items and sockets are
 * first converted to an ability index. m_bTweenOn mirrors the state of the tweens, so TweenOn runs
 * only when that state changes.
 */
using UnityEngine;
using System;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class Unit_IconBuffMgr : MonoBehaviour 
{
	public Unit_IconBase	icon		= null;
	public Unit_IconBase	mask		= null;

	UInt32					m_idxAbility	= 0;
    CClientDynashot			m_rDynashot		= null;
	
	UITweener mTween_Icon = null;
	UITweener mTween_Mask = null;

	bool					m_bTweenOn		= false;				// icon, mask의 tween 스크립트 on/off 상태

	public UInt32 AbilityIndex { get { return m_idxAbility; } }
	public CSimulationIdentity DynashotID { get { return m_rDynashot.Self; } }

	/// <summary>
	/// icon and mask must both be assigned before Awake runs, and both tweens start disabled.
	/// </summary>
	void Awake () 
	{
		mTween_Icon = icon.GetComponent<UITweener>();
		mTween_Mask = mask.GetComponent<UITweener>();

		if(mTween_Icon != null)	mTween_Icon.enabled = false;
		if(mTween_Mask != null)	mTween_Mask.enabled = false;
		TweenOn(false);
	}

	void TweenOn(bool bOn)
	{
		// With no icon, nothing changes, including m_bTweenOn.
		if(icon.IconIndex == 0)
			return;
	
		mTween_Icon.enabled = bOn;

		if(mask.IconIndex != 0)
			mTween_Mask.enabled = bOn;

		m_bTweenOn = bOn;

		// Switching the blink off resets alpha to opaque, so a tween stopped mid-fade does not
		// leave the icon dim.
		if(!bOn)
		{
			icon.SetAlpha(1.0f);
			if(mask.IconIndex != 0)	mask.SetAlpha(1.0f);
		}
	}
	
    // Update is called once per frame
	void Update () 
    {
		if(icon.IconIndex == 0)	
			return;
		
		if(m_rDynashot == null)
		{
			return;
		}
		
       // Remaining time is clamped to zero, so an expired buff keeps blinking. For example, a
       // TargetTime 3 s ahead gives 3 < 5 and turns the tweens on, while 10 s ahead turns them
       // off.
       TimeSpan RemainTime = (m_rDynashot.TargetTime - DateTime.Now);
        TimeSpan temp = new TimeSpan(0);
        if(RemainTime < temp)
            RemainTime = temp;

		bool bDurationTime = (RemainTime.TotalSeconds < 5);
		if(m_bTweenOn != bDurationTime)
		{
			TweenOn(bDurationTime);
		}
		
	}
	
	public void SetItem(UInt32 idxItem)
	{
		if(idxItem == 0)
		{
			Clear();
			return;
		}
		
		// Only sets the icon; m_rDynashot is reset, so a previous buff's timer cannot drive
		// blinking.
		m_rDynashot = null;
		UInt32 idxAbility = CItemFactor.AbilityIndex(idxItem, ION.Rule.ABILITY_SORT_TYPE.BST_DURATION);
		SetAbility(idxAbility, false);
	}
	
	/// <summary>
	/// rDynashot must not be null: its AbilityIndex chooses the icons and its TargetTime drives the
	/// blink.
	/// </summary>
	public void SetAbility(CClientDynashot rDynashot, bool bMakePixelPerfect)
	{
		m_rDynashot = rDynashot;
		UInt32 AbilityIndex = rDynashot.AbilityIndex;
		SetAbility(AbilityIndex, bMakePixelPerfect);
	}
	
	public void SetAbility(UInt32 idxAbility, bool bMakePixelPerfect = false)
	{
		if(idxAbility == 0)
		{
			icon.SetIconIndex(0, bMakePixelPerfect);
			mask.SetIconIndex(0, bMakePixelPerfect);
			
			m_idxAbility = 0;
		}
		else if(m_idxAbility != idxAbility)
		{
			AbilityEffectDataTable.Data stAbilityEffect =
					AbilityEffectDataTable.This.FindData(idxAbility);
			if(stAbilityEffect != null &&
               stAbilityEffect.m_DurationEffect != null)
			{
				icon.SetIconIndex(stAbilityEffect.m_DurationEffect.IconIndex, bMakePixelPerfect);
				mask.SetIconIndex(stAbilityEffect.m_DurationEffect.MaskIndex, bMakePixelPerfect);
			}
			else
			{
				icon.SetIconIndex(0, bMakePixelPerfect);
				mask.SetIconIndex(0, bMakePixelPerfect);
			}
			
			m_idxAbility = idxAbility;
		}
	}

    public void SetSocket(UInt32 idxSocket, bool bMakePixelPerfect)
    {
        CSocketLink lupTable = null;
        // The socket's row in SocketLinkTable names the ability to show.
        if(!UITableHelper.instance.SocketLinkTable.LookupData(idxSocket, ref lupTable))
        {
            CDebugRule.Error("SocketTextTable error ==> idxSocket : " + idxSocket);
            return;
        }
        SetAbility(lupTable.AbilityIndex, bMakePixelPerfect);
    }

	/// <summary>
	/// Clear drops the timer first, so Update stops polling, and then hides both icons.
	/// </summary>
	public void Clear()
	{
		m_rDynashot = null;
		SetAbility(0, false);
	}
}
