/*
 * Places this object once at Start at a fraction of the base screen size. For example, Rate (0.5,
 * 0.25) gives half the base width and a quarter of the base height.
 */
using UnityEngine;
using ION.Rule;

public class AutoPosition_ByScreenRate : MonoBehaviour
{
	public Vector2 Rate = Vector2.zero;

	void Start()
	{
		SetPosition();
	}

	void Update()
	{
	}

	public void SetPosition()
	{
		Vector3 localPosition = base.transform.localPosition; 
		localPosition.x = CScreenRule.SCREEN_BASE_WIDTH * Rate.x;
		localPosition.y = CScreenRule.SCREEN_BASE_HEIGHT * Rate.y;
		base.transform.localPosition = localPosition;
	}
}
