/*
 * Spawns drifting clouds. Once the level has run for 5 seconds and fewer than MaxClouds exist, a
 * countdown runs, and each spawn resets it to a random 4 to 10 seconds. The countdown starts at
 * zero, so the first cloud appears as soon as spawning is allowed. Each cloud starts GAP units
 * west of the tile map with random z, scale and speed.
 */
using UnityEngine;
using System.Collections;

public class CloudeGenerator : MonoBehaviour 
{
	public static Vector3 ms_WndDir = Vector3.right ;
	
	private  float m_NextCloudeMakeTime;
	int MaxClouds = 2;
	float GAP = 10.0f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if(Time.timeSinceLevelLoad > 5.0f && CloudScript.ms_Clouds.Count< MaxClouds)
		{
			m_NextCloudeMakeTime -= Time.deltaTime;
			if(m_NextCloudeMakeTime <= 0.0f)
			{
				MakeCloud();
			}
		}
	}
	
	/// <summary>
	/// This polls every 0.1s until 5 seconds have passed, then performs a single countdown and
	/// spawn check with no further looping.
	/// </summary>
	IEnumerator StartCloudMake()
	{
		while(Time.timeSinceLevelLoad < 5.0f)
		{
			yield return new WaitForSeconds(0.1f );
		}
		
		if(CloudScript.ms_Clouds.Count< MaxClouds)
		{
			m_NextCloudeMakeTime -= Time.deltaTime;
			if(m_NextCloudeMakeTime <= 0.0f)
			{
				MakeCloud();
			}
		}
	}
	
	
	
	void MakeCloud()
	{
		GameObject go = (GameObject)Instantiate(GameMain.AssetManager.LoadAsset("Effects/Common/sfx_common_cloud", typeof(GameObject)));
		CloudScript cloud = go.GetComponent<CloudScript>();
		
		// 서쪽에서 생성
		float x = GameMain.TileMap.MinMax.xMin - GAP;
		// The tile map's y range supplies the world z range.
		float z = Random.Range(GameMain.TileMap.MinMax.yMin , GameMain.TileMap.MinMax.yMax);
		
		float rand = Random.Range(0.3f, 1.0f);
		cloud.Pos = new Vector3(x, 0, z);
		cloud.Speed = Random.Range(0.5f, 1.5f);
		// The travel distance covers the map width plus a GAP on each side: a width of 100 gives
		// 120, so the cloud leaves past the east edge.
		cloud.MoveDistance = GameMain.TileMap.MinMax.width + (GAP*2);
		go.transform.localScale = new Vector3(rand, rand,rand);
		
		// set next gen. time
		m_NextCloudeMakeTime = Random.Range(4.0f, 10.0f);
	}
}
