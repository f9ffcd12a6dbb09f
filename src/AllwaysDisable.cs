using UnityEngine;

public class AllwaysDisable : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Disabling in Update turns the object off again on the first frame after anything enables
		// it.
		NGUITools.SetActive(gameObject, false);
	}
}
