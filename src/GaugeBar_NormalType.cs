/*
 * Shows a CPointProxy as "current/maximum" text plus a slider set to its percent; 30 of 120 gives
 * the label "30/120". ForceUpdate makes the slider redraw immediately.
 */
using ION.Simulation;
using UnityEngine;

public class GaugeBar_NormalType : MonoBehaviour
{
	public UILabel Label;
	public UISlider Slider;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void Set(CPointProxy point)
	{
		this.Label.text = string.Format("{0}/{1}", point.Current, point.Maximum);
		this.Slider.sliderValue = (float)point.GetPercent();
		this.Slider.ForceUpdate();
	}

	private void Clear()
	{
		this.Label.text = string.Empty;
		this.Slider.sliderValue = 0f;
	}
}
