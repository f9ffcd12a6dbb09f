/*
 * Deactivates this GameObject in Awake unless the running platform is listed in Platforms. When
 * running in the editor with IsShowWhenEdit set, the check is skipped and the object is left as it
 * was.
 */
using System;
using UnityEngine;

/// <summary>
/// 獲得這個component的物件才會顯示
/// </summary>
public class UIPlatformShow : MonoBehaviour
{
    /// <summary>
    /// 這些平台才會顯示
    /// </summary>
    public RuntimePlatform[] Platforms = new RuntimePlatform[] { };
    /// <summary>
    /// 在平台為editor時是否永遠顯示
    /// </summary>
    public bool IsShowWhenEdit = true;

	void Awake ()
    {
	    if(IsShowWhenEdit && Application.isEditor)
        {
            return;
        }

        RuntimePlatform nNowRuntimePlatform = Application.platform;

        // An empty Platforms array hides the object on every platform that the editor case above
        // does not cover.
        if(Array.IndexOf(Platforms,nNowRuntimePlatform) == -1)
        {
            NGUITools.SetActive(this.gameObject,false);
        }
	}
}
