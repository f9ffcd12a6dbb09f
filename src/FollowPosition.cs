/*
 * Copies the target's world x and y onto this object each frame. It copies z only when includeZ is
 * set, and does nothing while target is null.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {

    public Transform target;
    public bool includeZ = true;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (target != null)
        {
            var sourcePos = this.transform.position;
            var targetPos = target.position;

            sourcePos.x = targetPos.x;
            sourcePos.y = targetPos.y;
            
            // With includeZ off, this object keeps its own world z.
            if (includeZ == true)
                sourcePos.z = targetPos.z;

            this.transform.position = sourcePos;
        }
	}
}
