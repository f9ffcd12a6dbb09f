/*
 * Shows a ticket icon for an item index. SetItem looks up the icon in the ticket icon table, can
 * rescale the icon, and swaps the parent UIButtonScale's click sound for the item's own sound,
 * restoring the saved default when the index is 0. Start runs once, either from Unity or lazily
 * from SetItem. It captures that default sound and creates the step background child, and SetItem
 * passes each index on to that child. IsBigSize switches the icon between double and normal scale.
 */
using ION.Rule;
using UnityEngine;

public class Unit_IconTicket : Unit_IconBase
{
    private Unit_IconItem_StepBG m_ItemStepBG;
    public bool IsUseItemStepBG = true;

    // 스케일 설정용--------------------------------
    private UIButtonScale ButtonScale;
    private string m_defaultSoundPath;
    //-----------------------------------------------
    private uint m_itemIndex;
    private bool m_bBig = true;
    private bool m_bStart;
    private bool m_bSizeChange;
    
    public uint ItemIndex { get { return m_itemIndex; } }
    public bool IsBigSize
    { get { return m_bBig; }
        set
        {
            if(m_bBig != value)
            {
                m_bBig = value;

                SetIconSize();
            }
        }
    }

    /// <summary>
    /// Guarded by m_bStart because SetItem may call Start before Unity does; the second call then
    /// returns at once.
    /// </summary>
    void Start()
    {
        if (m_bStart == true)
            return;

        m_bStart = true;

        // transform.parent must exist here. The sound path read now is the default that SetItem
        // restores when the item is cleared.
        ButtonScale = transform.parent.GetComponent<UIButtonScale>() as UIButtonScale;
        if (ButtonScale != null)
        {
            m_defaultSoundPath = ButtonScale.soundPath;
        }

        if (m_bSizeChange == true)
        {
            SetIconSize();
        }

        if (IsUseItemStepBG == true && m_ItemStepBG == null)
        {
            // The step background is created under the icon sprite's parent and starts inactive.
            // Only SetItem passes it an index.
            Object resObj = GameMain.AssetManager.LoadAsset(@"_NGUI/Prefab/Icon/ItemIconStepBG", typeof(GameObject));

            CDebugRule.Assert(string.Empty, resObj);

            GameObject uiObj = NGUITools.AddChild(IconSprite.transform.parent.gameObject, resObj as GameObject);
            m_ItemStepBG = uiObj.GetComponent<Unit_IconItem_StepBG>() as Unit_IconItem_StepBG;

            CDebugRule.Assert(string.Empty, m_ItemStepBG);

            NGUITools.SetActive(m_ItemStepBG.gameObject, false);
        }
    }

    /// <summary>
    /// Big scales X and Y by 2 and keeps Z at 1, so a 32-pixel icon shows as 64 pixels.
    /// </summary>
    private void SetIconSize()
    {
        if (m_bBig == true)
        {
            gameObject.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        }
        else
        {
            gameObject.transform.localScale = Vector3.one;
        }

        m_bSizeChange = false;
    }

    public virtual void SetItem(uint idxItem, bool bMakePixelPerfect)
    {
        if (m_bStart == false)
            Start();

        // Index 0 clears the icon and restores the default sound on every call, even when the
        // index was already 0. A nonzero index equal to the current one skips both table lookups.
        if(idxItem == 0)
        {
            SetIconIndex(0, bMakePixelPerfect);
            m_itemIndex = 0;
            if(ButtonScale)
            { // 기본사운드로 바꾼다.
                ButtonScale.soundPath = m_defaultSoundPath;
            }
        }
        else if (m_itemIndex != idxItem)
        {
            ION.Share.CTicketIcon data = null;
            if (UITableHelper.instance.TicketIconTable.LookupData(idxItem, ref data) == true)
            {
                SetIconIndex(data.TicketIcon, bMakePixelPerfect);

                if (bMakePixelPerfect == true)
                {
                    SetIconSize();
                }
            }

            // The index is stored even when the ticket lookup fails, so a later call with the same
            // index will not retry the lookup.
            m_itemIndex = idxItem;

            if (ButtonScale)
            { // 기본사운드 대신 지정사운드로 바꾼다.
                ION.Share.CItemText itemData = null;
                if (UITableHelper.instance.ItemTextTable.LookupData((uint)idxItem, ref itemData) == true)
                {
                    // An empty sound path keeps the sound already set, which may be the previous
                    // item's sound rather than the default.
                    if(false == string.IsNullOrEmpty(itemData.SoundPath))
                        ButtonScale.soundPath = itemData.SoundPath;
                }
            }
        }

        // The step background receives every index, including 0 and unchanged ones.
        if (m_ItemStepBG != null)
        {
            m_ItemStepBG.SetItemIndex(idxItem);
        }
    }
}
