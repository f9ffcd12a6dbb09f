// Stand-in for the in-app billing SDK (C2SInAppPlugin): the answers to item list, purchase and restore requests.
/// <summary>
/// stateValue is an ItemList[] for GET_ITEM_LIST, an ErrorStateValue for BUY_FAILED, and the
/// market's receipt fields (a string[], market number first) for BUY_SUCCESS and RESTORE_SUCCESS.
/// </summary>
public interface IInAppCallback
{
    void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue);
    void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
    void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
    void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
    void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
}
