/*
 * Shows loading progress as a fraction of a maximum on a slider, with a whole-number percent
 * label. Show resets the bar to zero. SetLoadingMax sets a new maximum and zeroes the current
 * value, and SetLoadingCurrent moves progress. The slider only ever moves forward between calls to
 * Show.
 */
using UnityEngine;

using ION.Share;
using ION.Simulation;
using ION.Rule;

public class Dlg_LoadingBar : MyUIUnitBase
{
	public UISlider slider;
	public UILabel label;
	
	private float	m_fCurrent = 0;
	private float	m_fMax = 1;

	//-----------------------------------------------------------------------------------------------
	protected override	void	Start()
	{
		base.Start();
		SetPercent();
	}
	public override	void	Show()
	{
		base.Show();
		
		m_fMax			= 1;
		m_fCurrent		= 0;
		slider.sliderValue = 0;
		slider.ForceUpdate();

		SetPercent();
		SetPercentText( 0 );
	}
	//-----------------------------------------------------------------------------------------------
	public	void	SetLoadingMax( float fMax )
	{
		m_fMax		= fMax;
		m_fCurrent	= 0;
		
		SetPercent();
	}
	//-----------------------------------------------------------------------------------------------
	public	void	SetLoadingCurrent( float fCurrent )
	{
		m_fCurrent = fCurrent;
		SetPercent();
	}

	//-----------------------------------------------------------------------------------------------
	private	void SetPercent()
	{
		int nPercent = 0;
		float fPercent = 0;
		
		// Progress past the maximum is clamped to 100% and a full slider.
		if ( m_fCurrent > m_fMax ) {
			nPercent    = 100;
			fPercent	= 1.0f;
		}
		else {
			// Example: current 30 with max 120 gives 0.25, so the label reads 25%.
			fPercent	= m_fCurrent / m_fMax;
			nPercent	= (int)( fPercent * 100 );
		}

		// A fraction at or below the slider's value changes nothing, not even the label. Because
		// SetLoadingMax zeroes the current value without touching the slider, the bar stays put
		// until progress passes its old position.
		if ( slider.sliderValue >= fPercent )
			return;

		slider.sliderValue = fPercent;
		slider.ForceUpdate();

		SetPercentText( nPercent );
	}
	
	//-----------------------------------------------------------------------------------------------
	private	void SetPercentText( int nPercent )
	{
		if ( label != null ) {
			label.text = string.Format( "{0}%", nPercent );
		}
	}
}
