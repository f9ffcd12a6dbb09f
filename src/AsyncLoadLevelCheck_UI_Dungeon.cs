/*
 * Dungeon UI load watcher: renames its object, registers, and destroys itself when loading
 * completes.
 */
using UnityEngine;

public class AsyncLoadLevelCheck_UI_Dungeon : AsyncLoadLevelCheck_UI
{
    protected new void Awake()
    {
        name = "AsyncLoadLevelCheck_UI_Dungeon";
        base.Awake();
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();
    }
}
