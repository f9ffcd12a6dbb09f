/*
 * Scrolls a label with a TweenPosition. Play resets the tween to the start position, sets its
 * target and duration from the label size, and either starts it or waits DelayTime seconds. Update
 * counts the delay down, and once the delay is zero and the tween is off it calls Play again, so
 * the text loops until Stop.
 */
using UnityEngine;

public class LabelMover : MonoBehaviour {
	public enum Arrangement {
		Horizontal,
		Vertical,
	}
	
	public Arrangement arrangement;
	public UILabel label;
	public TweenPosition tweenPosition;
	public float offset;
	public float DelayTime = 3.0f;
	private float m_fDelayTime;

	private bool m_bStop;
	private bool m_bStarted = false;

	public string text {
		get {
			return label.text;
		}
		set {
			label.text = value;
			Play();
		}
	}

	void Start () {
		if(m_bStarted)
			return ;

		m_bStarted = true;

		if( !tweenPosition )
			tweenPosition = GetComponent<TweenPosition>();
		if( !label )
			label = GetComponent<UILabel>();
		tweenPosition.to = tweenPosition.from = transform.localPosition;
		tweenPosition.enabled = false;


	}
	
	// Update is called once per frame
	void Update () {
		if(m_bStop)
			return ;
		
		if(m_fDelayTime > 0.0f)
		{
			m_fDelayTime -= Time.deltaTime;
			if(m_fDelayTime <= 0.0f)
			{
				tweenPosition.enabled = true;
				m_fDelayTime = 0.0f;
			}
		}

		if(m_fDelayTime == 0.0f && tweenPosition.enabled == false)
			Play();
		

	}

	public void Play()
	{
		// Play, Reset and Stop call Start themselves, so the tween's home position is captured
		// even before Unity runs Start.
		if(!m_bStarted) Start();

		m_fDelayTime = DelayTime;
		tweenPosition.Reset();
		
		Vector2 labelSize = UIHelper.GetObjectSize(label.transform);
		
		if(Arrangement.Horizontal == arrangement)
		{
			// Horizontal moves left by the width plus 100 at 100 units per second, so a width of
			// 300 gives a 400 move over 4 s. Vertical moves up by height plus offset at 30 units
			// per second.
			labelSize.x += 100;
			transform.localPosition = tweenPosition.from;
			tweenPosition.to.x = tweenPosition.from.x - labelSize.x;
			tweenPosition.duration = labelSize.x / 100.0f;
		}
		else
		{
			float diff = labelSize.y + offset;
			transform.localPosition = tweenPosition.from;
			tweenPosition.to.y = tweenPosition.from.y + diff ;
			tweenPosition.duration = diff/30.0f;
		}

		if(DelayTime == 0)
			tweenPosition.enabled = true;
		else
			tweenPosition.enabled = false;
	}

	public void Clear()
	{
		UIHelper.ClearLabel(label);
		this.Reset();
	}

	public void Reset()
	{
		if(!m_bStarted) Start();

		if(tweenPosition != null)
		{
			tweenPosition.Reset();
			tweenPosition.enabled = false;
			m_fDelayTime = 0.0f;
			m_bStop = false;
		}
	}

	public void Stop()
	{
		if(!m_bStarted) Start();

		this.Reset();
		m_bStop = true;
	}

}
