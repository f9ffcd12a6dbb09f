/*
 * Hides or restores a UI object by moving its local x between 0 and 10000, and sets the listed
 * objects active only while it is on screen.
 */
using UnityEngine;

public class MoveOutConponent : MonoBehaviour {

    public GameObject[] arrayDisableObject = new GameObject[0];

    public void MoveOn()
    {
        DoMove(true);
    }

    public void MoveOut()
    {
        DoMove(false);
    }

    void DoMove(bool bOn)
    {
        Vector3 vec = transform.localPosition;
        vec.x = bOn ? 0 : 10000;
        transform.localPosition = vec;

        foreach (GameObject obj in arrayDisableObject)
        {
            NGUITools.SetActive(obj, bOn);
        }
    }
}
