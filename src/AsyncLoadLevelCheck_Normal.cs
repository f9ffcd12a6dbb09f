/*
 * Stops the hero on creation. When loading ends, it re-enables the hero controller and snaps every
 * actor to the ground. It then waits for the hero and hero camera before applying the stage camera
 * setting and destroying itself.
 */
using UnityEngine;
using System.Collections;
using ION.Share;

public class AsyncLoadLevelCheck_Normal : AsyncLoadLevelCheck
{
    public CStageData stage_data;

    protected new void Awake()
    {
        name = "AsyncLoadLevelCheck_Normal";
        base.Awake();

        if (GameMain.ms_Hero != null)
        {
            GameMain.ms_Hero.GetComponent<ActorController_Hero>().AllStop();
        }
    }

    protected override void OnLoadEnd()
    {
        if (GameMain.ms_Hero != null)
        {
            GameMain.ms_Hero.GetComponent<ActorController_Hero>().enabled = true;
        }

        foreach (ActorController ac in ActorController.All)
        {
            if (ac != null)
            {
                ac.SetGroudPos();
            }
        }

        StartCoroutine(Coroutine_CameraSetting());
    }


    IEnumerator Coroutine_CameraSetting()
    {
        while (GameMain.ms_Hero == null)
        {
            yield return null;
        }
        while (GameMain.ms_HeroCameraControl == null)
        {
            yield return null;
        }

        CameraControl.SetCameraSettting(stage_data.m_eCameraSetting, true);

        // Self-destruction is deferred until the camera is set, unlike the base OnLoadEnd, which
        // destroys immediately.
        DoOnLoadEnd();
    }
}
