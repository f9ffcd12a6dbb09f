/*
 * Handles a click on a drop item by passing the owning GameDropItem to the hero's
 * ActorController_Hero.DoTargetAction. The owner is the parent if the parent has an ION_Object,
 * otherwise the grandparent, otherwise this object.
 */
using UnityEngine;

[RequireComponent (typeof (GameDropItem))]
public class DropItemClickCheck : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		GameObject go = this.gameObject;

		if(go.transform.parent != null)
		{
			if(go.transform.parent.gameObject.GetComponent<ION_Object>() != null)
			{
				go = (GameObject)go.transform.parent.gameObject;
			}
			else
			{
				// With no ION_Object on the parent and no grandparent, go stays this object, which
				// is guaranteed a GameDropItem.
				if(go.transform.parent.parent != null)
					go = (GameObject)go.transform.parent.parent.gameObject;
			}
		}

		GameDropItem drop = go.GetComponent<GameDropItem>();
		
		// Nothing happens when there is no hero or the chosen object has no GameDropItem.
		if(GameMain.ms_Hero!=null && drop!=null)
		{
			GameMain.ms_Hero.GetComponent<ActorController_Hero>().DoTargetAction(drop);
		}
	}
}
