/// <summary>
/// Message indices the code names directly. NEW_MSG_TILL and NEW_MSG_SHOP are rows of the static
/// text table (UIHelper.StaticText); the others are rows of the message table (UIHelper.STR,
/// MessageBoxMgr). A name ending in _1 is a format text taking one argument.
/// </summary>
public enum VarMessage : uint
{
    NEW_MSG_TILL                    = 100003001,
    NEW_MSG_SHOP                    = 100003002,

    NEW_MSG_CONFIRM_SELL_ITEM_1     = 400051002,
    NEW_MSG_CLICK_SKILL             = 420000001,
    NEW_MSG_CANNOT_RECALL_1         = 420000002,
    NEW_MSG_CONFIRM_GACHA_OPEN_1    = 420000003,
}
