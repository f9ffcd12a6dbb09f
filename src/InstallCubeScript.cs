/*
 * MonoBehaviour whose InstallCubeCallback stores the latest string it receives in callbackMsg and
 * logs it; Start only logs.
 */
using UnityEngine;

public class InstallCubeScript : MonoBehaviour
{
	int startPosY = 100;
	int offsetY = 10;
	int height = 70;
	int width = 250;
	int posY = 0;

	string callbackMsg = "callback";
	InstallCubePlugin icPlugin;
	
	void Start () 
	{		
		Debug.Log("InstallCubeScript Start...");
		
		Debug.Log("InstallCubeScript Start...OK");
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Example: computePosY(2) gives 100 + 70 * 2 + 10 = 250.
	/// </summary>
	int computePosY(int i)
	{
		return startPosY + (height * i) + offsetY;
	}
	
	void InstallCubeCallback(string callback)
	{        
		callbackMsg = callback;
		
		Debug.Log("unity InstallCubeCallback : " + callback);
	}
}
