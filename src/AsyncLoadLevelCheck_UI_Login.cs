/*
 * Login UI load watcher: renames its object, registers, and is destroyed once loading completes.
 */
using UnityEngine;

public class AsyncLoadLevelCheck_UI_Login : AsyncLoadLevelCheck_UI
{
    protected new void Awake()
    {
        name = "AsyncLoadLevelCheck_UI_Login";
        base.Awake();
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();
    }
}
