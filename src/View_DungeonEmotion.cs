/*
 * Builds a grid of emotion buttons from EmotionDataTable the first time the view is shown. A click
 * sends the chosen emotion to the simulation, aimed at the hero's current target; in test mode it
 * writes the emotion's message into chat instead. Each slot is a PrefabItem child whose button
 * reports back to this object with the emotion id, and whose drag behaviour is copied from
 * SampleDragObject. Every click path ends by closing the view.
 */
using UnityEngine;
using System.Collections;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class View_DungeonEmotion : View_PrefabBase
{
    public GameObject PrefabItem;
    public UIDragObject SampleDragObject;
    public UIGrid Grid_Item;

    /// <summary>
    /// Holds the slot GameObjects that have been created; a non-empty list means the grid has
    /// already been built.
    /// </summary>
    ArrayList m_ItemSlots = new ArrayList();

    #region [ * Frame Process * ] ----------------------------------------
    public override void Show()
    {
        base.Show();

        CreateEmotion();
    }
    #endregion

    #region [ * Emotion * ] ----------------------------------------------
    void CreateEmotion()
    {
        // Because of this early return the grid is built once and kept across later Show calls.
        if (m_ItemSlots.Count > 0)
            return;

        uint[] ids = EmotionDataTable.This.GetEmotions();
        foreach (uint it in ids)
        {
            EMotionData rData = EmotionDataTable.This.FindData(it);
            // Ids that have no data row get no slot, so the grid can hold fewer buttons than
            // GetEmotions returned.
            if (rData == null)
                continue;

            GameObject go = NGUITools.AddChild(Grid_Item.gameObject, PrefabItem);
            m_ItemSlots.Add(go);

            UIButtonDataMessage it_Button = go.GetComponent<UIButtonDataMessage>();
            it_Button.target = this.gameObject;
            // The id is stored as an int on the button and cast back to uint in OnClick_Emotion.
            it_Button.ID = (int)it;

            UIDragObject it_Drag = go.AddComponent<UIDragObject>();
            it_Drag.Copy(SampleDragObject);

            Unit_IconBase it_Icon = go.GetComponent<Unit_IconBase>();
            it_Icon.IconIndex = rData.m_idxIcon;

            UILabel it_Name = go.GetComponentInChildren<UILabel>();
            if (it_Name != null)
            {
                it_Name.text = UIHelper.STR(rData.m_idxName);
            }
        }
        // Asks the grid to lay out the newly added children.
        Grid_Item.repositionNow = true;
    }
    #endregion


    #region [ * Button Response * ] ----------------------------------------
    /// <summary>
    /// eb is the clicked slot; the emotion id is read back from its UIButtonDataMessage.
    /// </summary>
    void OnClick_Emotion(GameObject eb)
    {
        UIButtonDataMessage tab = eb.GetComponent<UIButtonDataMessage>();

        uint emotion_id = (uint)tab.ID;
        if (!NGUI_Main.IsTest)
        {
            CSimulationIdentity my_id = CClientSimulationComponent.Instance.Hero.Self;
            CSimulationIdentity target_id = null;
            GameObject go_target = GameMain.ms_Hero.GetComponent<TargetAgent>().CurrentTarget;
            if (go_target != null)
            {
                target_id = go_target.GetComponent<GameActor>().SimulActor.Self;
            }
            else
            {
                // With no current target, an identity built from 0 is sent as the target.
                target_id = new CSimulationIdentity(0);
            }

            if (CClientSimulationComponent.Instance.SendAvatarEmotion(my_id, target_id, emotion_id) == false)
            {
                // If the send fails, the view closes and an error is logged, and the method
                // returns before the final Close.
                Close();
                CDebugRule.Error();
                return;
            }
        }
        else
        {
            // Test-mode path: only a local chat line is added and nothing is sent.
            EMotionData rData = EmotionDataTable.This.FindData(emotion_id);
            Dlg_Chat.AddChat("Emotion", UIHelper.STR(rData.m_idxMessage), true);
        }
        Close();
    }
    #endregion

    void ClearItems()
    {
        foreach (GameObject it in m_ItemSlots)
            DestroyImmediate(it);
        m_ItemSlots.Clear();
    }

    void OnClick_Background()
    {
        Close();
    }
}
