/*
 * Load watcher that renames its object before registering; a finished load just destroys it.
 */
using UnityEngine;

public class AsyncLoadLevelCheck_AnotherTown : AsyncLoadLevelCheck_UI
{
    protected new void Awake()
    {
        name = "AsyncLoadLevelCheck_AnotherTown";
        base.Awake();
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();
    }
}
