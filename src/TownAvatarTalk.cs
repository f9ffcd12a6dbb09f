/*
 * Lets a town avatar occasionally open a talk bubble. After a random wait, it opens the actor's
 * talk UI if the avatar is walking a path and a page controller exists, then restarts itself with
 * a new wait.
 */
using UnityEngine;
using System.Collections;

public class TownAvatarTalk : MonoBehaviour {

	float fWaitTime;

	// Use this for initialization
	void Start () {
		// The int overload gives a whole number of seconds from 5 to 49.
		fWaitTime = Random.Range( 5 , 50 );
		StartCoroutine( "Coroution_AvatarTalk");
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


	IEnumerator Coroution_AvatarTalk()
	{
		yield return new WaitForSeconds(fWaitTime);		

		TileMapMoveAgent m_MoveAgent = gameObject.GetComponent<TileMapMoveAgent>();	
		GameActor Actor = gameObject.GetComponent<GameActor>();

		if(m_MoveAgent.MoveState == TileMapMoveAgent.MOVE_STATE.MT_MOVING_PATH && Actor.SimulActor != null && NGUI_Main.Instance.PageController != null )
		{
			UIOpenHelper.OpenActorTalk(Actor.SimulActor, NGUI_Main.Instance.PageController.IsTown());			
		}

		fWaitTime = Random.Range( 5 , 50  );
		StartCoroutine( "Coroution_AvatarTalk");


		yield break;
	}
}
