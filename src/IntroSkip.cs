using UnityEngine;

public class IntroSkip : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// If a prologue is active, jumps it to the MAIN scene; otherwise sets the static flag so the
	/// intro ends when it is checked later.
	/// </summary>
	void OnClick()
	{
		Debug.Log("OnClick()");
		PrologueController[] listCtrl = NGUITools.FindActive<PrologueController>();
		if ( listCtrl != null && listCtrl.Length > 0 )
		{
			listCtrl[0].OnSceneEnd((int)PrologueController.SceneIndex.MAIN);
		}
		else 
		{
			PrologueController.IntroEnd	= true;
		}
	}
}
