/*
 * Keeps one dragon shadow crossing the map. From one second after level load, whenever no
 * DragonShadow exists, it spawns one on a ring around the map centre heading back through the
 * centre, at speed 20 and scale 10.
 */
using UnityEngine;
using System;

public class DragonFlyManager : MonoBehaviour 
{
	private DateTime m_NextFlyTime = DateTime.Now;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.timeSinceLevelLoad > 1.0f 
		   && DragonShadow.ms_Shdow.Count <= 0)
		{
			DraongShadowMake();
		}
	}
	
	void DraongShadowMake()
	{
		GameObject go = (GameObject)Instantiate(GameMain.AssetManager.LoadAsset("Effects/Common/Dragon_Shadow", typeof(GameObject)));
		DragonShadow shadow = go.AddComponent<DragonShadow>();
		
		// The integer Range excludes its maximum, so the angle is 1 to 359 degrees.
		int ranDir = UnityEngine.Random.Range(1 , 360);
		
		// A temporary object turns the yaw into a unit forward vector and is destroyed afterwards.
		GameObject goRand = new GameObject();
		goRand.transform.eulerAngles = new Vector3(0f, ranDir, 0f);
		shadow.Dir = -goRand.transform.forward;
		// The shadow starts 2×yMax out and travels 4×yMax inward: with yMax 50, it starts 100
		// units out and ends 100 units past the centre on the opposite side.
		shadow.SetPos(GameMain.TileMap.CenterPos() + goRand.transform.forward * GameMain.TileMap.MinMax.yMax * 2.0f);
		
		shadow.MoveDistance = GameMain.TileMap.MinMax.yMax * 4.0f;
		shadow.Speed = 20.0f;
		
		float rand = 10.0f;
		shadow.transform.localScale = new Vector3(rand, rand,rand);
		
		GameObject.Destroy(goRand);
	}
}
