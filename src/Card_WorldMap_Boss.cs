/*
 * Displays one boss room entry: dungeon and room names, description, boss icon, clear and lock
 * marks and an effect, plus two mission step lists for the room's solo and group areas. SetData
 * takes the texts and state flags in one call, stores the flags and area indices, and then redraws
 * the marks from the stored flags. Every widget reference is optional and is skipped when
 * unassigned.
 */
using ION.Rule;
using ION.Share;
using UnityEngine;

public class Card_WorldMap_Boss : MonoBehaviour
{
    public UILabel text_DungeonName;
    public UILabel text_RoomName;
    public UILabel text_Description;
    public Unit_IconBase icon;
    public GameObject clearMark;
    public GameObject lockObject;
    public GameObject effectObject;

    public DungeonMissionStepMgr dungeonMissionStepUI_Alone;
    public DungeonMissionStepMgr dungeonMissionStepUI_Together;

    uint m_idxArea_Alone;
    uint m_idxArea_Together;

    bool m_bClear;
    bool m_bActive;

    /// <summary>
    /// Locked means not active; it follows the last SetData call and is false before any call.
    /// </summary>
    public bool IsLock
    {
        get { return false == m_bActive; }
    }

    public uint TargetAreaIndex_Alone
    {
        get { return m_idxArea_Alone; }
    }

    public uint TargetAreaIndex_Together
    {
        get { return m_idxArea_Together; }
    }

    public void SetData(CDungeonText rDungeonText, CDungeonRoomText rDungeonRoomText, bool bActive, bool bClear, bool bEffect)
    {
        m_bClear = bClear;
        m_bActive = bActive;

        m_idxArea_Alone = rDungeonRoomText.idxArea;
        // idxArea2 is kept as the group area and exposed by TargetAreaIndex_Together.
        m_idxArea_Together = rDungeonRoomText.idxArea2;

        if (null != dungeonMissionStepUI_Alone)
        {
            // No parent view is passed, so the step checkboxes built for this card get a null
            // eventReceiver.
            dungeonMissionStepUI_Alone.SetData(null, m_idxArea_Alone);
        }
        if (null != dungeonMissionStepUI_Together)
        {
            dungeonMissionStepUI_Together.SetData(null, m_idxArea_Together);
        }

        if (null != text_DungeonName)
        {
            text_DungeonName.text = rDungeonText.Name;
        }

        if (null != text_RoomName)
        {
            text_RoomName.text = rDungeonRoomText.Name;
        }

        if (null != text_Description)
        {
            text_Description.text = rDungeonRoomText.Description;
        }
        
        if (null != icon)
        {
            icon.SetIconIndex(rDungeonRoomText.BossIcon, true);
        }

        ResetMark();
        SetEffect(bEffect);
    }

    /// <summary>
    /// Public so the marks can be reapplied from the stored flags without passing the data again.
    /// </summary>
    public void ResetMark()
    {
        if (null != clearMark)
        {
            NGUITools.SetActive(clearMark, m_bClear);
        }

        if (null != lockObject)
        {
            NGUITools.SetActive(lockObject, false == m_bActive);
        }
    }

    void SetEffect(bool bEffect)
    {
        NGUITools.SetActive_NullCheck(effectObject, bEffect);
    }
}
