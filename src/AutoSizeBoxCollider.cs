/*
 * Sizes this object's BoxCollider to its measured UI size plus padding, and shifts the collider's
 * center by half that size according to the pivot. It also runs in edit mode. SetSize only raises
 * a flag, and the resize happens in the next Update, so several calls in one frame cause a single
 * resize.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AutoSizeBoxCollider : MonoBehaviour
{
	public bool repositionNow = false;

	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	public float addedX = 50f;
	public float addedY = 30f;

	// Use this for initialization
	void Start ()
	{
		SetSize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(repositionNow == true)
		{
			SetSize_impl();
			repositionNow = false;
		}
	}

	public void SetSize()
	{
		repositionNow = true;
	}

	private void SetSize_impl()
	{
		Debug.Log("AutoSizeBoxCollider::SendMessageSetSize()");

		BoxCollider boxComp = GetComponent<BoxCollider>();

		Vector2 size = UIHelper.GetObjectSize(this.transform);
		size.x += addedX;
		size.y += addedY;

		boxComp.size = new Vector3(size.x, size.y, boxComp.size.z);

		float centerX = 0, centerY = 0;

		// Top pivots push the center down by half the height: a padded height of 100 gives centerY
		// -50. Center and middle pivots leave 0.
		if(pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight)
		{
			centerY = -size.y * 0.5f;
		}
		else if(pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight)
		{
			centerY = size.y * 0.5f;
		}
		
		if(pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.BottomLeft)
		{
			centerX = -size.x * 0.5f;
		}
		else if(pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.BottomRight)
		{
			centerX = size.x  * 0.5f;
		}
		
		boxComp.center = new Vector3(centerX, centerY, boxComp.center.z);
	}
}
