/*
 * Shows a lock mark and required-level label, redrawing lazily: the setters and OnEnable raise a
 * dirty flag, and Update redraws once and clears it, so several changes in one frame cost one
 * redraw.
 */
using UnityEngine;

public class LockMarkMgr : MonoBehaviour {
	
	public GameObject MainRoot;

	public UILabel Text_Lable;
	public string levelFormat;

	int		m_needLv;
	bool	m_bSet	= false;

	bool	m_bLock = false;
	
	/// <summary>
	/// A positive level also locks; zero or less leaves IsLock as it was.
	/// </summary>
	public int NeedLevel {	set{ m_needLv = value; if(0 < m_needLv) IsLock = true; m_bSet = true; } }
	public bool IsLock {	get{return m_bLock; } set{ m_bLock = value; m_bSet = true; } }

	// Use this for initialization
	void Start () {
		Set ();
	}
	void OnEnable()
	{
		m_bSet = true;
	}
	// Update is called once per frame
	void Update () {
		if(m_bSet)
		{
			Set();
			m_bSet = false;
		}
	}

	//마크를 그린다
	void Set()
	{
		if (Text_Lable != null) {
			Text_Lable.text = string.Empty;
			// Any nonzero level, negative included, is written; with no levelFormat, 5 shows as
			// "Lv.5".
			if (m_needLv != 0) {
				if (!string.IsNullOrEmpty(levelFormat)) {
					Text_Lable.text = string.Format(levelFormat, m_needLv);
				} else {
					Text_Lable.text = string.Format("Lv.{0}", m_needLv);
				}
			}
		}

		NGUITools.SetActive(MainRoot, IsLock);
	}
}
