/*
 * Marker component with empty Start and Update; it holds no state.
 */
using UnityEngine;

using ION.Share;

using ION.Rule;



public class WorldMap_DungeonGroup : MonoBehaviour 
{
	void Start () 
	{

	}
	
	void Update () 
	{
	
	}
}
