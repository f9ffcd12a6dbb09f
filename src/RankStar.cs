/*
 * Shows the first nRank star objects and asks the UIGrid to lay them out again. Start has a guard
 * so that SetRank can run it before Unity does.
 */
using UnityEngine;

public class RankStar : MonoBehaviour 
{
	public GameObject[]	stars = new GameObject[0];
	UIGrid				m_grid;

	bool				m_bStarted = false;

	// Use this for initialization
	void Start () 
	{
		// The guard keeps an early call from SetRank and the later Unity call from running setup
		// twice.
		if ( m_bStarted == true )
		{
			return ;
		}

		m_bStarted = true;

		m_grid = GetComponentInChildren<UIGrid>();

		Clear();
	}

	public void Clear()
	{
		foreach ( GameObject obj in stars )
		{
			NGUITools.SetActive( obj, false );
		}
	}

	public void SetRank(int nRank)
	{
		if ( m_bStarted == false )
		{
			Start();
		}
		else 
		{
			Clear();
		}

		// nRank must not exceed stars.Length. Zero or a negative value shows no stars.
		for ( int i = 0; i < nRank; i++ )
		{
			NGUITools.SetActive( stars[i], true );
		}

		if ( m_grid != null )
		{
			m_grid.repositionNow = true;
		}
	}
}
