/*
 * Plays a dungeon box effect in a dialog whose UserData must be a Config. Show destroys any
 * earlier effect, instantiates the Keep or Pull prefab under its anchor, and plays the animation
 * named by the gacha box entry for idxGacha; Pull also shows the rewarded item. When the animation
 * ends, the dialog refreshes inventory, announces a Pull item and closes itself. Closing flags
 * every shown dialog for refresh, and hiding refreshes the main dialog.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using System;

public class Dlg_DungeonBoxEffect : MyUIUnit_DLG
{
    private Unit_IconItem_WithName m_itemIcon;
    public GameObject prefabEffect_Keep;
    public GameObject prefabEffect_Pull;
    public GameObject posTarget_Keep;
    public GameObject posTarget_Pull;

    private AnimationAgent m_aniAgent = null;
    private GameObject m_currentEffect = null;
    private EFFECT_TYPE m_currentEffectType = EFFECT_TYPE.Unknown;
    private string m_currentEffectName;

    private CItemBundle m_ItemBundle = null;

    public class Config
    {
        public EFFECT_TYPE EffectType;
        public UInt32 idxGacha;
        public CItemBundle rItem;
    }

    public enum EFFECT_TYPE
    {
        Unknown,
        Keep,
        Pull,
    }

    public override void SetShow()
    {
        base.SetShow();

        // The cast throws for any UserData that is not a Config. Only Pull runs the gacha-open
        // tutorial check.
        Config curDungeonBox = (Config)UserData;
        if (curDungeonBox.EffectType == EFFECT_TYPE.Pull)
        {
            Dlg_Tutorial.CheckTutorial_GachaItemOpen(curDungeonBox.idxGacha);
        }
    }

    public override void Show()
    {
        base.Show();
        CreateEffect();
    }

    public override void Hide()
    {
        // Runs only while still shown, so the main refresh and return popup are tied to a visible
        // dialog being hidden.
        if(IsShow)
        {
            DlgMgr.instance.RefreshMainDlg();
            Config curDungeonBox = (Config)UserData;
            if(curDungeonBox.EffectType == EFFECT_TYPE.Pull && UISavedValue.IsNeedDungeonClearReturnPopup)
            {
                UIOpenHelper.OpenMB_ReturnTown_WorldMap();
                // Cleared right after opening, so a later Pull does not open the return popup
                // again.
                UISavedValue.IsNeedDungeonClearReturnPopup = false;
            }
            
        }

        base.Hide();
    }

    private void CreateEffect()
    {
        Config curDungeonBox = (Config)UserData;

        ClearEffect();

        CGachaIcon gachaIcon = null;
        if (false == UITableHelper.instance.LookupGachaBox(curDungeonBox.idxGacha, ref gachaIcon))
        {
            CDebugRule.Error();
        }

        // Keep selects the Keep prefab, anchor and animation name; every other type, Pull or
        // Unknown, takes the Pull branch.
        if (curDungeonBox.EffectType == EFFECT_TYPE.Keep)
        {
            m_currentEffect = NGUITools.AddChild(posTarget_Keep, prefabEffect_Keep);
            m_currentEffectName = gachaIcon.aniName_Keep;
        }
        else
        {
            m_currentEffect = NGUITools.AddChild(posTarget_Pull, prefabEffect_Pull);
            m_currentEffectName = gachaIcon.aniName_Pull;
        }

        m_currentEffectType = curDungeonBox.EffectType;

        m_aniAgent = m_currentEffect.GetComponent<AnimationAgent>();
        // In this class Close is reached from AnimationEnd, so the effect prefab needs an
        // AnimationAgent that fires this delegate.
        m_aniAgent.animationEndDelegate = AnimationEnd;
        m_itemIcon = m_currentEffect.GetComponentInChildren<Unit_IconItem_WithName>();

        switch (m_currentEffectType)
        {
            case EFFECT_TYPE.Pull:
                {
                    SetItemIcon(curDungeonBox.rItem);
                }
                break;
        }

        AnimationStart(m_currentEffectName);
}

    private void SetItemIcon(CItemBundle rItem)
    {
        m_ItemBundle = rItem;
        m_itemIcon.SetBundleItem(m_ItemBundle);
    }

    private void AnimationStart(string aniName)
    {
        m_aniAgent.UIAnimation_Play(aniName);
    }

    /// <summary>
    /// Ignored once the dialog is hidden, so a late callback neither posts the item message nor
    /// closes again.
    /// </summary>
    private void AnimationEnd(string strAnimation)
    {
        if (!IsShow)
            return;
            
        DlgMgr.instance.RefreshInventory();
        CDebugRule.Log(LOG_TYPE.DEBUG, "Dlg_DungeonBoxEffect::AnimationEnd : " + strAnimation);

        switch (m_currentEffectType)
        {
            case EFFECT_TYPE.Pull:
                {
                    if (null != m_ItemBundle)
                    {
                        // System message 100027 receives the item name as its argument.
                        Mgr_SystemMessage.SM(100027, UITableHelper.instance.GetItemName(m_ItemBundle));
                    }
                }
                break;
        }


        Close();
    }

    /// <summary>
    /// Destroys the effect from a previous Show, so reopening does not stack two effects.
    /// </summary>
    private void ClearEffect()
    {
        if(m_currentEffect != null)
        {
            Destroy(m_currentEffect);
            m_currentEffectType = EFFECT_TYPE.Unknown;
            m_aniAgent = null;
        }
    }

    public override void Close()
    {
        DlgMgr.instance.Refresh();
        base.Close();
    }
}
