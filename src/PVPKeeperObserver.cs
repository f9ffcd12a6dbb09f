/*
 * Empty behaviour: Start, Update and the pause handler do nothing.
 */
using UnityEngine;

public class PVPKeeperObserver : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnApplicationPause ( bool isPause )
	{		
		if( isPause == true )
		{
			
		}
	}
}
