/*
 * Turns a marker object into a named rectangle on the ground plane and appends it to
 * GameMain.ms_CharPosCheckList, then destroys the marker. A new MapName empties the list and
 * zeroes ms_CharPosCheck first.
 */
using UnityEngine;

// 캐릭터가 활동가능한 최대 관음 범위
public class CameraZoneArea : MonoBehaviour 
{
	/// <summary>
	/// Pairs a zone name with its rectangle. The constructor stores the passed Rect value.
	/// </summary>
	public class Info
	{
		public Rect		m_Range = new Rect();
		public string	CameraZoneName = string.Empty;
		
		public Info(string strZoneName, ref Rect rct)
		{
			CameraZoneName = strZoneName;
			m_Range = rct;
		}
		
	}		
	
	public string MapName;
	public string CameraZoneName;
	
	// Use this for initialization
	void Start () 
	{
		if(string.IsNullOrEmpty(MapName) || string.IsNullOrEmpty(CameraZoneName))
		{
			Debug.LogError("CameraZoneArea : MapName or CamraZoneName is Empty");
			return ;
		}
		
		if(GameMain.ms_strCharPosCheckMapName != MapName)
		{
			GameMain.ms_strCharPosCheckMapName = MapName;
			GameMain.ms_CharPosCheckList.Clear();
			GameMain.ms_CharPosCheck.Set(0f, 0f, 0f, 0f);
		}
		
		// Scale x and z give the size, and position x and z give the centre, which is set after
		// the size so it ends up at the marker's position.
		float width = this.transform.localScale.x;
		float height = transform.localScale.z;
		
		Rect	tmpRect;
		tmpRect = new Rect();
		tmpRect.width = width;
		tmpRect.height = height;
		tmpRect.center = new Vector2(this.transform.position.x, this.transform.position.z);
		Info tmpInfo = new Info(CameraZoneName, ref tmpRect);
		// This is a list, so markers with the same zone name are all kept as separate entries.
		GameMain.ms_CharPosCheckList.Add(tmpInfo);
		
		GameObject.Destroy(this.gameObject);
		
	}
}
