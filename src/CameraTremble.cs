/*
 * Shakes the camera component on this object, moving the camera's transform along a randomly
 * chosen up or down direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraTremble : TrembleScript
{

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        if (camera == null)
        {
            ION.Rule.CDebugRule.Error("CameraTremble Error  WrongObject!!!.");
            GameObject.Destroy(this);
            return; 
        }

        // The int overload of Random.Range excludes the upper bound, so it yields 0 or 1 and each
        // direction is equally likely.
        TrembleDir = Random.Range(0, 2) == 0 ? Vector3.up : -Vector3.up;

        // Only one shake runs at a time: every other CameraTremble on this object is destroyed
        // before this one starts.
        CameraTremble[] trembles = gameObject.GetComponents<CameraTremble>();
        List<CameraTremble> trembleList = new List<CameraTremble>();
        foreach (CameraTremble ct in trembles)
        {
            if (ct != this)
            {
                trembleList.Add(ct);
            }
        }

        foreach (CameraTremble ct in trembleList)
        {
            Destroy(ct);
        }

        MoveTransform = camera.transform;
        StartTremble();
    }
}
