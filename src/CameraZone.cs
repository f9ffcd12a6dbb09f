/*
 * Turns a marker object into one of the two rectangles stored under CameraZoneName in
 * GameMain.ms_CameraRangeList. Slot 0 holds the normal rectangle and slot 1 the Max one. The
 * marker is then destroyed. Loading a marker with a new MapName clears all stored zones first, so
 * markers from one map accumulate together.
 */
using UnityEngine;

public class CameraZone : MonoBehaviour 
{
	public bool Max;
	public string MapName;
	public string CameraZoneName;

	// Use this for initialization
	void Start () 
	{
		if(string.IsNullOrEmpty(MapName) || string.IsNullOrEmpty(CameraZoneName))
		{
			Debug.LogError("CameraZone : MapName or CamraZoneName is Empty");
			return ;
		}

		if(GameMain.ms_strCameraMapName != MapName)
		{
			GameMain.ms_strCameraMapName = MapName;
			GameMain.ms_CameraRangeList.Clear();
			GameMain.ms_CameraRange = new Rect[2];
		}

		// Scale x and z become the rectangle's size on the ground plane, and world z maps to Rect
		// y.
		float width = this.transform.localScale.x;
		float height = transform.localScale.z;

		int index = 0;
		if(Max)
			index = 1;

		if(GameMain.ms_CameraRangeList.ContainsKey(CameraZoneName))
		{
			// Array elements are modified in place even though Rect is a struct. Center is set
			// after the size so it stays correct: a marker with scale (4,1,2) at (10,0,6) gives a
			// Rect at x=8, y=5, width 4, height 2.
			GameMain.ms_CameraRangeList[CameraZoneName][index].width = width;
			GameMain.ms_CameraRangeList[CameraZoneName][index].height = height;
			GameMain.ms_CameraRangeList[CameraZoneName][index].center = new Vector2(this.transform.position.x, this.transform.position.z);
		}
		else
		{
			// A new name gets a fresh two-slot array. The slot not written stays an empty Rect
			// until its own marker loads.
			GameMain.ms_CameraRangeList.Add(CameraZoneName, new Rect[2]);
			GameMain.ms_CameraRangeList[CameraZoneName][index].width = width;
			GameMain.ms_CameraRangeList[CameraZoneName][index].height = height;
			GameMain.ms_CameraRangeList[CameraZoneName][index].center = new Vector2(transform.position.x, this.transform.position.z);
		}

		GameObject.Destroy(this.gameObject);

	}
}
