/*
 * Item icon that turns an item index into an icon index through the item table. It can overlay a
 * step background for higher equipment steps, and it swaps the parent UIButtonScale's click sound
 * for the item's own sound. Start caches the parent button and its default sound and creates the
 * step background. SetItem calls Start itself if Unity has not yet done so, so setup happens once
 * either way.
 */
using UnityEngine;
using System;
using ION.Share;
using ION.Rule;

public class Unit_IconItem : Unit_IconBase
{
    public bool IsUseItemStepBG = true;
    private Unit_IconItem_StepBG m_ItemStepBG = null;

    private UIButtonScale ButtonScale	= null;
    private string m_defaultSoundPath	= null;

    private UInt32 m_itemIndex			= 0;
    public UInt32 ItemIndex
    {
        get	{ return m_itemIndex; }
        set { SetItem(value); }
    }
    
    private bool m_bStart = false;
    void Start()
    {
        // This guard stops a second run when Unity calls Start after SetItem has already done so.
        if(m_bStart == true)
        {
            return;
        }
        
        m_bStart = true;

        // 정보 저장
        ButtonScale = transform.parent.GetComponent<UIButtonScale>();

        // The cached default sound is put back when the item is cleared.
        if(ButtonScale != null)
        {
            m_defaultSoundPath = ButtonScale.soundPath;
        }

        if(IsUseItemStepBG && m_ItemStepBG == null)
        {
            // script 추가
            UnityEngine.Object Obj = GameMain.AssetManager.LoadAsset("_NGUI/Prefab/Icon/ItemIconStepBG", typeof(GameObject));
            CDebugRule.Assert(string.Empty, Obj);
            // The background is added under the parent of the icon sprite, as the sprite's
            // sibling, and stays hidden until SetItemIndex decides.
            GameObject bg = NGUITools.AddChild(IconSprite.transform.parent.gameObject, (GameObject)Obj);
            m_ItemStepBG = (Unit_IconItem_StepBG)bg.GetComponent<Unit_IconItem_StepBG>();
            CDebugRule.Assert(string.Empty, m_ItemStepBG);

            NGUITools.SetActive(m_ItemStepBG.gameObject, false);
        }
    }

    public virtual void SetItem(UInt32 idxItem)
    {
        // 모든 하위 Item아이콘 Unit_IconItem의 Start를 호출되지 않았을경우..
        if(!m_bStart)
        {
            Start();
        }

        if(idxItem == 0)
        {
            SetIconIndex(0, true);
            m_itemIndex = 0;
            if(ButtonScale)
            {
                ButtonScale.soundPath = m_defaultSoundPath;
            }
        }
        else if(m_itemIndex != idxItem)
        {
            CItemData itemData = null;
            if(UITableHelper.instance.ItemDataTable.LookupData(idxItem, ref itemData))
            {
                SetIconIndex(itemData.IconIndex, true);
            }
            m_itemIndex = idxItem;
            if(ButtonScale)
            {
                CItemText itemText = null;
                if(UITableHelper.instance.ItemTextTable.LookupData(idxItem, ref itemText))
                {
                    // 외형 변형은 여기서
                    if(string.IsNullOrEmpty(itemText.SoundPath) == false)
                    {
                        // An item without a sound keeps whatever sound is set, which may be the
                        // previous item's.
                        ButtonScale.soundPath = itemText.SoundPath;
                    }
                }
            }
        }

        // The step background is updated on every call, including repeats and zero.
        if(m_ItemStepBG != null)
        {
            m_ItemStepBG.SetItemIndex(idxItem);
        }
    }
}
