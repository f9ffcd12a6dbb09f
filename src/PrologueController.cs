using UnityEngine;

public class PrologueController : MonoBehaviour {
	// The number OnSceneEnd takes: MAIN ends the prologue, as the end of scene 2 does.
	public enum SceneIndex
	{
		MAIN = 2,
	}

	static  bool m_bIntroEnd = false;
	public static bool IntroEnd { 
		get { return m_bIntroEnd;} 
		// The setter ignores the value and only ever resets the flag to false.
		set { m_bIntroEnd = false; }
	}

	public static  GameObject ActiveObject;

	public bool IntroStart 
	{
		get { return ms_bIntroStart;}
		set { ms_bIntroStart = value;}
	}

	int m_nNumber = 0;
	static bool ms_bIntroStart = false;
	bool m_bDestroy = false;
	// Use this for initialization
	void Start () {
		m_bIntroEnd = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Destruction is deferred to Update, so OnSceneEnd only records the request.
		if(m_bDestroy == true)
		{
			DoDestroy();
			m_bDestroy = false;
		}
	}

	public void OnSceneEnd(int nNumber)
	{
		m_nNumber = nNumber;
		m_bDestroy = true;
	}

	void DoDestroy()
	{
		// Scene 1 reveals ActiveObject and loads the second prologue scene additively before
		// destroying this root.
		if(m_nNumber == 1)
		{
			if(ActiveObject != null)
				ActiveObject.SetActive(true);
			Application.LoadLevelAdditiveAsync("Prologue_S2");
			Object.Destroy (transform.root.gameObject);

		}
		else if(m_nNumber == 2)
		{
			// Scene 2 ends the prologue, so the end flag is set and the start flag cleared.
			Object.Destroy (transform.root.gameObject);
			m_bIntroEnd = true;
			ms_bIntroStart = false;

		}
	}
}
