/*
 * Keeps a GameObject alive across scene loads and watches an assigned AsyncOperation, calling
 * OnLoadEnd once it finishes. Awake adds each instance to a static list, and to NGUI_Main when
 * present. OnDestroy removes it again. Start waits until m_AsyncOperation is set, then polls
 * isDone every frame. The default OnLoadEnd destroys the object, and subclasses override it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AsyncLoadLevelCheck : MonoBehaviour
{
    public AsyncOperation m_AsyncOperation;

    private static List<AsyncLoadLevelCheck> ms_List = new List<AsyncLoadLevelCheck>();
    public static List<AsyncLoadLevelCheck> List
    {
        get
        {
            return ms_List;
        }
    }

    public static void AllDestroy()
    {
        foreach (AsyncLoadLevelCheck check in ms_List)
        {
            if (check != null)
            {
                Destroy(check.gameObject);
            }
        }
        // Destroy takes effect later in the frame, so OnDestroy does not change the list during
        // the loop; Clear empties it now.
        ms_List.Clear();
    }



    public float Progress
    {
        get
        {
            // Never reports below 0.3: a progress of 0.1 or no operation gives 0.3, and 0.9 gives
            // 0.9.
            return System.Math.Max(m_AsyncOperation != null ? m_AsyncOperation.progress : 0.0f, 0.3f);
        }
    }

    protected void Awake()
    {
        ms_List.Add(this);
        // Without this, the scene change being watched would destroy the watcher.
        DontDestroyOnLoad(gameObject);
        if (NGUI_Main.Instance != null)
        {
            NGUI_Main.Instance.AddAsyncLoadLevelCheck(this);
        }
    }


    void OnDestroy()
    {
        ms_List.Remove(this);
    }

    protected void DoOnLoadEnd()
    {
        GameObject.Destroy(gameObject);
    }

    protected virtual void OnLoadEnd()
    {
        DoOnLoadEnd();
    }


    IEnumerator Start()
    {
        while (m_AsyncOperation == null)
        {
            yield return null;
        }

        StartCoroutine(CheckLoadEnd());
    }

    IEnumerator CheckLoadEnd()
    {

        while (m_AsyncOperation.isDone == false)
        {
            yield return null;
        }
        OnLoadEnd();
    }
}
