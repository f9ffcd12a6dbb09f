/*
 * Plays an emote for this actor. It looks up the emotion by index, posts its message to chat under
 * the source nickname, and replaces any earlier emote effect with the new one, attached through
 * AttachmentAgent.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;

public class EmotionAgent : ActorAgentBase
{
    GameObject m_Effect;

    public void AddEmotion(uint idxEmotion, string rSourceName, string rTargetName = null)
    {
        EMotionData pEmotion = EmotionDataTable.This.FindData(idxEmotion);
        if(pEmotion != null)
        {
            string strMessage = string.Empty;
            // A message that takes an argument needs a target name; without one no chat line is
            // posted, though the effect still plays.
            if(pEmotion.m_nArgCount > 0)
            {
                if(string.IsNullOrEmpty(rTargetName))
                {
                    //없음..
                }
                else
                {
                    strMessage = UIHelper.STR(pEmotion.m_idxMessage, rTargetName);
                }
            }
            else
            {
                strMessage = UIHelper.STR(pEmotion.m_idxMessage);
            }

            if(string.IsNullOrEmpty(strMessage) == false)
            {
                Dlg_Chat.AddChat(UIHelper.NickName(rSourceName), strMessage, true);
            }

            // Only one emote effect exists at a time, so the old one is destroyed first.
            if (m_Effect != null)
            {
                Destroy(m_Effect);
                m_Effect = null;
            }
            AttachmentAgent pAttachment = gameObject.GetComponent<AttachmentAgent>();
            if(pAttachment != null)
            {
                m_Effect = CSnapshotRule.AttachEffect(pAttachment, pEmotion.m_Effect);
            }
        }
        else
        {
            CDebugRule.Error("Unkown EmotionType --->" + idxEmotion);
        }
    }
}
