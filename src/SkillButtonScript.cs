/*
 * Defines two skill button behaviours. SkillButton2D has empty handlers. SkillButton3D gives its
 * MeshCollider the mesh of child Plane02. While GameMain.ms_Hero is set, it raycasts from the main
 * camera at each touch that has just begun and at a left-mouse release, and compares the object
 * that was hit with itself; the branches for a hit are empty.
 */
using UnityEngine;

using ION;
using ION.Simulation;
using ION.Rule;
public class SkillButton2D : MonoBehaviour {
// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
}
public sealed class SkillButton3D : MonoBehaviour {
// Use this for initialization
	void Start () {
		MeshCollider meshCollider=GetComponent<MeshCollider>();
		if (meshCollider)
		{
			// FindChild searches only direct children, by name.
			meshCollider.sharedMesh=transform.FindChild("Plane02").GetComponent<MeshFilter>().sharedMesh;
		}
	}
	// - - - - - - - - - - - - - - - - - - - - Update - - - - - - - - - - - - - - - - - - - - - //
	void Update () {
		if (GameMain.ms_Hero)
		{
			int touchCount=Input.touchCount;
			for (int i=0;i<touchCount;i++)
			{
				Touch touch=Input.GetTouch(i);
				if (touch.phase!=TouchPhase.Began)
				{
					continue;
				}
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					if (gameObject==hit.collider.gameObject)
					{
					}
				}
			}
			// The mouse check runs after the touch loop in the same frame.
			if (Input.GetMouseButtonUp(0))
			{
				Vector2 touchPosition=new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				Ray ray = Camera.main.ScreenPointToRay(touchPosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					GameObject hitObject=hit.collider.gameObject;
					if (gameObject==hitObject)
					{
					}
				}
			}
		}
	}
}
