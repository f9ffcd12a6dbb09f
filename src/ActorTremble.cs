/*
 * Shakes a game actor. Start removes this component when the object has no GameActor. When the
 * actor has a SnapShot, the shake moves the SnapShot's transform instead of the actor's own
 * transform, and then the base coroutine starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorTremble : TrembleScript
{

    protected override void Awake()
    {
        base.Awake();
    }


    protected override void Start()
    {
        if (gameObject.GetComponent<GameActor>() == null)
        {
            ION.Rule.CDebugRule.Error("ActorTremble Error  WrongObject!!!.");
            GameObject.Destroy(this);
            return;
        }

        if (gameObject.GetComponent<GameActor>().SnapShot != null)
        {
            MoveTransform = gameObject.GetComponent<GameActor>().SnapShot.transform;
        }

        StartTremble();
    }


    // actors which are tremble now 
    static List<ActorTremble> ms_ActorTremples = new List<ActorTremble>();
}
