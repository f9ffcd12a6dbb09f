/*
 * Shifts the target transforms up by offsetY when NGUI selects this object and back down when it
 * is deselected, so the moves cancel only if selects and deselects arrive in pairs.
 */
using UnityEngine;

public class MovePosWhenSelected : MonoBehaviour
{

    public Transform[] arrayTarget = new Transform[0];
    public float offsetY;

	void Start ()
    {
	
	}
	
	void Update () {
	
	}

    void OnSelect(bool isSelected)
    {
        foreach (Transform trans in arrayTarget)
        {
            Vector3 vec = trans.localPosition;
            if (isSelected)
            {
                vec.y += offsetY;
            }
            else
            {
                vec.y -= offsetY;
            }
            trans.localPosition = vec; 
        }
    }
}
