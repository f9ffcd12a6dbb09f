/*
 * Toggles isFaceForward on the CameraControl of the object named "CameraPoivot" whenever a raycast
 * from the main camera hits this object. The check runs only while a hero exists and fires on each
 * touch that begins this frame. When no touches are active, it fires instead on release of the
 * left mouse button.
 */
using UnityEngine;

public class CameraModeChangeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameMain.ms_Hero)
		{
			for(int i=0;i< Input.touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);
				// Each touch that begins and hits this object toggles the flag, so two such
				// touches in one frame cancel each other out.
				if( touch.phase == TouchPhase.Began)
				{
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hitInfo;		// rectray hit
					if (Physics.Raycast (ray, out hitInfo))
					{
						if(this.gameObject == hitInfo.collider.gameObject)
						{
							// The pivot is looked up by name on every hit. If no object has that
							// name, nothing changes.
							GameObject cameraPivot = GameObject.Find("CameraPoivot");

							if(cameraPivot)
							{
								cameraPivot.GetComponent<CameraControl>().isFaceForward = !cameraPivot.GetComponent<CameraControl>().isFaceForward;
							}
						}
					}
				}
			}


			
			// The mouse path only runs in frames with no active touches.
			if (Input.touchCount == 0 && Input.GetMouseButtonUp(0))
			{	
				Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				Ray ray = Camera.main.ScreenPointToRay(mousePos);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo))
				{
					GameObject go = hitInfo.collider.gameObject;
					if(this.gameObject == go)
					{
						GameObject cameraPivot = GameObject.Find("CameraPoivot");
						
						if(cameraPivot)
						{
							cameraPivot.GetComponent<CameraControl>().isFaceForward = !cameraPivot.GetComponent<CameraControl>().isFaceForward;
						}
					}
				}
			}
		}
	}
}
