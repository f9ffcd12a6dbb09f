using UnityEngine;

/// <summary>
/// Has no behaviour: Start and Update are empty, so adding it to an object changes nothing.
/// </summary>
public class AppearAni : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
