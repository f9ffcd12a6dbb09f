// Stand-in for the Flurry analytics SDK's Unity script: events are kept in a list and go to the log, since nothing is sent from this device.
using UnityEngine;

/// <summary>
/// The names of the events, parameters and values the game reports; their ToString() is what is sent.
/// </summary>
public class C2SFlurryScript : MonoBehaviour
{
    public enum Event_ID
    {
        Advertising,
        Common_ReviewRating_New,
        Game_Avatar_Delete,
        Game_Get_Gem_New,
        Game_Hunting_Area,
        Game_IAPInducePopup_New,
        Game_ItemBuy_CashShop_ItemNo,
        Game_ItemBuy_Normal_ItemNo,
        Game_ItemEnchant_ItemNo,
        Game_ItemForge_ItemNo,
        Game_ItemInducePopup_New,
        Game_Mission_MissionNo,
    }

    public enum ParamName
    {
        Area,
        Class,
        Complete,
        Count,
        Gem,
        InDungeon,
        InTown,
        Money,
        No,
        Position,
        Stone,
        Yes,
    }

    public enum ParamValue
    {
        Buy,
        Dungeon_Clear,
        Kakao_Click,
        Land_LevelUp,
        MoreGame_Click,
        RP_10Per,
        Reward_Daily,
        Reward_Friend,
        Reward_Mission,
        Reward_Note,
        Reward_Unit,
        Reward_Work,
    }

    /// <summary>
    /// The events reported, in order, as "event param value" (what the SDK would queue to send).
    /// </summary>
    public static readonly System.Collections.Generic.List<string> Sent = new System.Collections.Generic.List<string>();

    public void Send(string strEventID, string strParamName, string strParamValue)
    {
        Sent.Add(strEventID + " " + strParamName + " " + strParamValue);
        Debug.Log("Flurry event " + strEventID + " {" + strParamName + ": " + strParamValue + "}");
    }
}
