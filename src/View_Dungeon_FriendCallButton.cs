using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// A friend's call in a dungeon (UIOpenHelper.OpenFriendCall): shows who calls and the call's message.
/// Join takes the player's hero into the caller's area; refuse opens the reject messages for the caller,
/// whose choice is sent to the caller.
/// </summary>
public class View_Dungeon_FriendCallButton : View_PrefabBase
{
    public UILabel Text_Nickname;
    public UILabel Text_Message;

    DelayPacketData_OnFriendCall Call
    {
        get { return (DelayPacketData_OnFriendCall)UserData; }
    }

    public override void Show()
    {
        base.Show();

        Text_Nickname.text = UIHelper.NickName(Call.strNickname);

        // A number is the invite message table's index; anything else is the caller's own text.
        uint idxMessage;
        CInviteMessageTable inviteTable = null;
        CInviteMessage rMessage = null;
        if (uint.TryParse(Call.strMessage, out idxMessage) && idxMessage != 0)
        {
            Text_Message.text = string.Empty;
            if (CClientShareComponent.Instance.LookupTable<CInviteMessageTable>(TABLE_TYPE.INVITE_MESSAGE, ref inviteTable)
                && inviteTable.LookupInviteMessage(idxMessage, ref rMessage))
            {
                Text_Message.text = rMessage.strMessage;
            }
        }
        else
        {
            Text_Message.text = Call.strMessage;
        }
    }

    void OnClick_Join()
    {
        if (!CClientSimulationComponent.Instance.SendFriendAgree(CClientSimulationComponent.Instance.Hero, Call.rAreaIdentity))
        {
            CDebugRule.Error();
        }
        Close();
    }

    void OnClick_Refuse()
    {
        UIOpenHelper.OpenPopup_DungeonInviteMessage(false, Call.rBeckonerIdentity);
        Close();
    }
}
