/*
 * Measures the source object's bounds, scaled by its localScale, and adds padding. It raises each
 * side to minSize, then applies the result to the sprite's scale and/or the panel's clip size. The
 * clip center is offset from the pivot so that the chosen edge stays put. This runs at Start and
 * on frames where repositionNow is set, including in edit mode.
 */
using System;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode()]
public class AutoSize_ByObject : MonoBehaviour
{
	public Transform targetSprite;
	public UIPanel targetPanel;
	public GameObject sourceObject;
	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	public bool repositionNow = false;
	public float addedX = 50f;
	public float addedY = 30f;
	public Vector2 minSize;
	public bool IsWidth = true;
	public bool IsHeight = true;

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
			SetSize();
			repositionNow = false;
		}
	}

	public void SetSize()
	{
		Transform origin = sourceObject.transform;

		Bounds objBound = NGUIMath.CalculateRelativeWidgetBounds(origin);

		Vector3 localScale = origin.localScale;
		objBound.min = Vector3.Scale(objBound.min, localScale);
		objBound.max = Vector3.Scale(objBound.max, localScale);

		float width = objBound.size.x + addedX;
		float height = objBound.size.y + addedY;

		// The clamp follows the padding: a width of 80 after padding with minSize.x 100 becomes
		// 100.
		width = Math.Max(width, minSize.x);
		height = Math.Max(height, minSize.y);

		// Either target may be left empty, and only the ones that are assigned are updated.
		if(targetSprite != null)
		{		
			Vector3 targetScale = targetSprite.localScale;
			if(IsWidth)
			{
				targetScale.x = width;
			}
			if(IsHeight)
			{
				targetScale.y = height;
			}
			targetSprite.localScale = targetScale;
		}

		if(targetPanel != null)
		{		
			Vector4 clipRange = targetPanel.clipRange;
			if(IsWidth)
			{
				clipRange.z = width;
			}
			if(IsHeight)
			{
				clipRange.w = height;
			}
			// A top pivot puts the clip center half the height below the origin, and a bottom
			// pivot puts it half above. Centered pivots leave the existing clip x or y as it was,
			// not reset to 0.
			if(pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight)
			{
				clipRange.y = -(height * 0.5f);
			}
			else if(pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight)
			{
				clipRange.y = height * 0.5f;
			}

			if(pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.BottomLeft)
			{
				clipRange.x = -(width * 0.5f);
			}
			else if(pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.BottomRight)
			{
				clipRange.x = width  * 0.5f;
			}

			targetPanel.clipRange = clipRange;
		}
	}
}
