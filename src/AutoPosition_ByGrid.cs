/*
 * Moves this object just past the right edge of a panel's clip area. The width it steps over is
 * the grid's measured size when the grid reports IsSmallEntry, and otherwise the panel's clip
 * width. SetPosition runs when an OnGridReposition message arrives.
 */
using UnityEngine;

public class AutoPosition_ByGrid : MonoBehaviour
{
	public UIPanel parentPanel;
	public UIGrid targetGrid;
	public POSITION_TYPE positionType = POSITION_TYPE.right;
	public float offsetX;
	public float offsetY;

	public enum POSITION_TYPE
	{
		right = 0,		
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetPosition()
	{
		Vector3 basePos = new Vector3(parentPanel.clipRange.x, parentPanel.clipRange.y, this.transform.localPosition.z);
		Vector2 entirySize;
		if(targetGrid.IsSmallEntry)
			entirySize = UIHelper.GetObjectSize(targetGrid.transform);
		else
			entirySize = new Vector2(parentPanel.clipRange.z, parentPanel.clipRange.w);

		Vector3 newPos = basePos;

		switch(positionType)
		{
		case POSITION_TYPE.right:
			{
				// The x value is the clip x plus the width plus offsetX. For example, clip x 0,
				// width 400 and offsetX 10 give x 410. The y value stays at the clip y.
				newPos.x += entirySize.x + offsetX;
			}
			break;
		}

		this.transform.localPosition = newPos;
	}

	void OnGridReposition()
	{
		SetPosition();
	}
}
