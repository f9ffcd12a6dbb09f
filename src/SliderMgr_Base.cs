/*
 * Drives a vertical scroll indicator from the position of scrolled content inside a clipped panel.
 * SetSize shows the slider, sizes the thumb to the visible fraction, stores the scroll range and,
 * on the first call, the start position. After that, Update maps the content's offset from that
 * start onto the slider value every frame.
 */
using UnityEngine;
using ION.Rule;

public class SliderMgr_Base : MonoBehaviour 
{
	public UISlider		slider;
	public GameObject	sliderBackground;
	
	public UIPanel		tablePanel;
	public Transform	targetTrans;

	
	protected bool		m_bSetSize = false;
	Vector3				m_firstObjectPos;

	float				m_fSliderValueMax = 1;

	public float minY = 20;

	// Use this for initialization
	protected virtual void Start () 
	{
		NGUITools.SetActive(slider.gameObject, false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing happens until SetSize has run, and nothing happens while the content fits inside
		// the clip.
		if ( m_bSetSize == true && m_fSliderValueMax > 0 )
		{
			SetValue();
		}
	}
	

	public virtual void SetSize()
	{
		SetSize(true);
	}

	public virtual void SetSize(bool bFirst)
	{
		m_bSetSize = true;
		
		NGUITools.SetActive(slider.gameObject, true);
		Vector2 bgSize = UIHelper.GetObjectSize( sliderBackground.transform );
		Vector2 objectSize = UIHelper.GetObjectSize( targetTrans );

		Vector3 thumbScale = slider.thumb.localScale;
		// Worked example: a 300 background, 400 clip height and 1200 content give a thumb of 100.
		// The result is then clamped to the range from minY to the background height.
		float thumbY = (bgSize.y * tablePanel.clipRange.w) / objectSize.y;
		thumbY = Mathf.Min( bgSize.y, thumbY );
		thumbY = Mathf.Max( thumbY, minY );

		thumbScale.y = thumbY;
		slider.thumb.localScale = thumbScale;

		Vector2 fullSize = slider.fullSize;
		fullSize.y = -bgSize.y + thumbY;
		slider.fullSize = fullSize;

		m_fSliderValueMax = objectSize.y - tablePanel.clipRange.w;

		if ( bFirst )
		{
			m_firstObjectPos = targetTrans.localPosition;
		}

		slider.ForceUpdate();
	}

	void SetValue()
	{
		Vector3		curPos = targetTrans.localPosition;
		float		move_y = curPos.y - m_firstObjectPos.y;
		
		// At the start position the value is 1. Moving 400 out of a range of 800 gives 0.5.
		// Results are clamped to the range 0 to 1.
		float		value = 1 - (move_y / m_fSliderValueMax);
		value = Mathf.Min( value, 1 );
		value = Mathf.Max( value, 0 );
		slider.sliderValue = value;
		slider.ForceUpdate();
	}
}
