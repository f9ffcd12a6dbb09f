/*
 * Count picker message box: a label shows current/max and a slider shows the fraction, starting at
 * the Config's nStartCount. The slider and the left and right buttons change the count. OK sends
 * an OutputData holding the count, the money type and the caller's UserData to the event target,
 * then closes.
 */
using UnityEngine;

public class View_MB_CountGauge : View_PrefabBase {

	public UILabel Text_Count;
	public UISlider ProgressBar;

	int m_currentCount;
	int m_maxCount;
	
	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.CountGauge; }
		public override string Message { get{return message;} }

		public string	message;
		public GameObject	Event_Target;
		public string		Event_ButtonFunctionName;
		public int			nStartCount;
		public int			nMaxCount;
		public ION.Rule.MONEY_TYPE	eMoneyType;
		public object		UserData;
	}

	public class OutputData
	{
		public object	UserData;
		public ION.Rule.MONEY_TYPE	eMoneyType;
		public int		nCurrentCount;
	}

	protected override void 	Start ()
	{
		if(IsStarted == true)
			return;
		base.Start();

		Config config = (Config)UserData;
		Text_Count.text = string.Format("{0}/{1}", config.nStartCount, config.nMaxCount);
		m_currentCount = config.nStartCount;
		m_maxCount = config.nMaxCount;

		SetGauge();
	}

	void	SetGauge()
	{
		// For example, a count of 3 with a maximum of 10 sets the slider to 0.3.
		ProgressBar.sliderValue = (float)m_currentCount / (float)m_maxCount;
		ProgressBar.ForceUpdate();
	}
	
	void OnSliderChange(float fStepValue)
	{
		Config config = (Config)UserData;
		// Rounds the fraction to the nearest whole count: 0.36 × 10 + 0.5 = 4.1, which truncates
		// to 4. This handler updates the label but does not redraw the gauge.
		m_currentCount = (int)(fStepValue * config.nMaxCount + 0.5f);
		Text_Count.text = string.Format("{0}/{1}", m_currentCount, config.nMaxCount);
	}

	void OnClick_OK()
	{
		Config config = (Config)UserData;
		OutputData outputData = new OutputData();
		// Carries the count as last set by the slider or the buttons.
		outputData.nCurrentCount = m_currentCount;
		outputData.UserData = config.UserData;
		outputData.eMoneyType = config.eMoneyType;

		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_ButtonFunctionName))
		{
			config.Event_Target.SendMessage(config.Event_ButtonFunctionName, outputData, SendMessageOptions.DontRequireReceiver);
		}

		Close();
	}
	
	void OnClick_Close()
	{
		Close();
	}

	void OnClick_Left()
	{
		// The lower bound is 1; stepping below it clamps to 1 and skips the redraw.
		m_currentCount--;
		if(m_currentCount < 1)
		{
			m_currentCount = 1;
			return;
		}
		
		SetGauge();
	}

	/// <summary>
	/// Going past the maximum clamps the value and returns without a redraw, because the gauge
	/// already shows that value.
	/// </summary>
	void OnClick_Right()
	{
		m_currentCount++;
		if(m_currentCount > m_maxCount)
		{
			m_currentCount = m_maxCount;
			return;
		}
		
		SetGauge();
	}
}
