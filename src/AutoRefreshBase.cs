using UnityEngine;

/// <summary>
/// A widget that redraws itself when NGUI_Main sends the refresh event of its type; it is listed
/// for its type while it is enabled.
/// </summary>
public abstract class AutoRefreshBase : MonoBehaviour
{
    public enum REFRESH_TYPE
    {
        NONE,
        LAND_MONEY,
    }

    public abstract REFRESH_TYPE RefreshType { get; }

    public abstract void OnEvent_Refresh();

    protected virtual void OnEnable()
    {
        NGUI_Main.AddRefreshTable(this);
    }

    protected virtual void OnDisable()
    {
        NGUI_Main.RemoveRefreshTable(this);
    }
}
