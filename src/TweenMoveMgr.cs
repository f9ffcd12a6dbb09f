/*
 * Plays one of two tweens picked from this object's UITweeners by tweenGroup 100 (open) or 200
 * (close). An open flag makes repeated Open or Close calls do nothing.
 */
using UnityEngine;

public class TweenMoveMgr : MonoBehaviour
{
	private const int Tween_Group_Open	= 100;
	private const int Tween_Group_Close	= 200;

	private UITweener	tp_Open			= null;
	private UITweener	tp_Close		= null;



	private bool		 m_bOpend		= false;

	private bool		m_bStarted		= false;

	void Start()
	{
		// Open may call Start before Unity does; this guard stops the later call from scanning and
		// resetting again.
		if(m_bStarted == true)
		{
			return;
		}
	
		UITweener[] tweeners			= GetComponents<UITweener>();
		// If several tweeners share a group, the last one found wins.
		foreach(UITweener objTween in tweeners)
		{
			if(objTween.tweenGroup == Tween_Group_Open)		tp_Open	= objTween;
			else if(objTween.tweenGroup == Tween_Group_Close)	tp_Close	= objTween;
		}

		ION.Rule.CDebugRule.Assert("", tp_Open != null);
		ION.Rule.CDebugRule.Assert("", tp_Close != null);

		// Articial iPhone play animation issue
		tp_Open.Reset();

		m_bStarted					= true;
	}

	public void Open()
	{
		if(m_bStarted == false)
			Start();

		if(m_bOpend)
			return;

		m_bOpend					= true;
		tp_Open.Reset();
		tp_Open.Play(true);
	}

	public void Close()
	{
		// A Close before any Open returns here, so tp_Close is only used after Start has run.
		if(m_bOpend == false)
			return;

		m_bOpend					= false;
		tp_Close.Reset();
		tp_Close.Play(true);
	}
}
