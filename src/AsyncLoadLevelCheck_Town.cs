/*
 * Load watcher that renames its GameObject, then registers; a completed load simply destroys it.
 */
using UnityEngine;
using ION.Share;

public class AsyncLoadLevelCheck_Town :AsyncLoadLevelCheck
{
    protected new void Awake()
    {
        name = "AsyncLoadLevelCheck_Town";
        base.Awake();
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();
    }
}
