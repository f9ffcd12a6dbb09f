/*
 * Sets this object's local x to 0 or 10000, following its multi-view parent's moves.
 */
using UnityEngine;

public class MyUIUnit_MultiView_Child : MonoBehaviour {

    public void Show_Move()
	{
		Vector3		v3	= transform.localPosition;
		v3.x	= 0;
		transform.localPosition	= v3;
	}

	public void Hide_Move()
	{
		Vector3		v3	= transform.localPosition;
		v3.x	= 10000.0f;
		transform.localPosition	= v3;
	}

}
