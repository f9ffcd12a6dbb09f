/*
 * Animates an enchant result as two competing gauges, one for success and one for failure, whose
 * outcome StartGauge fixes in advance. StartGauge gives the winning side a target of 1 and the
 * losing side a random cap. Every step interval, Update raises one side's target toward its cap.
 * Every frame, it slides the visible bars toward those targets. Once the winner's target reaches
 * 1, stepping stops, and the callback passed to StartGauge fires on the first frame a bar is drawn
 * full.
 */
using System;
using ION.Simulation;
using UnityEngine;

public class Unit_EnchantGauge : MonoBehaviour
{
	/// <summary>
	/// True from StartGauge until the winning target reaches 1, which happens before the bar
	/// finishes filling and before the callback runs.
	/// </summary>
	public bool IsEnchantNow
	{
		get
		{
			return this.m_bGaugeStepStart;
		}
	}

	private void Start()
	{
		this.gaugebarSuccess.sliderValue = 0f;
		this.gaugebarFail.sliderValue = 0f;
	}

	public void Init()
	{
		UIHelper.ClearLabel(this.Text_Message);
	}

	public void ResetGauge()
	{
		this.gaugebarSuccess.sliderValue = 0f;
		this.gaugebarFail.sliderValue = 0f;
		this.m_gaugeValue_Success = 0f;
		this.m_gaugeValue_Fail = 0f;
	}

	public void SetItem(CClientItem rItem)
	{
		if (this.ItemIcon != null)
		{
			this.ItemIcon.ItemIndex = rItem.ItemIndex;
			this.Text_Message.text = UIHelper.STR(400030007u, new object[]
			{
				UITableHelper.instance.GetItemName(rItem)
			});
		}
	}

	public void StartGauge(bool bResult, Unit_EnchantGauge.Delegate del)
	{
		this.OnGaugeOver = del;
		this.ResetGauge();
		this.m_bGaugeStepStart = true;
		this.m_gaugeStepTime = 0f;
		// The loser's cap lies in 0.1..0.9, so it stays below 1 and only the winner can end the
		// run.
		if (bResult)
		{
			this.m_fSuccessMax = 1f;
			this.m_fFailMax = UnityEngine.Random.Range(0.1f, 0.9f);
		}
		else
		{
			this.m_fSuccessMax = UnityEngine.Random.Range(0.1f, 0.9f);
			this.m_fFailMax = 1f;
		}
	}

	private void Update()
	{
		if (this.m_bGaugeOver && (this.gaugebarSuccess.sliderValue >= 1f || this.gaugebarFail.sliderValue >= 1f))
		{
			this.m_bGaugeOver = false;
			if (this.OnGaugeOver != null)
			{
				this.OnGaugeOver();
			}
			this.m_bGaugeStepStart = false;
			return;
		}
		if (this.m_bGaugeStepStart)
		{
			// Targets advance only once per m_gaugeStepTimeMax seconds (0.5 by default), and the
			// timer resets after each step.
			if (this.m_gaugeStepTime > this.m_gaugeStepTimeMax)
			{
				// Exact comparison with 1 holds because a target that reaches its cap is assigned
				// the cap itself, and the winner's cap is exactly 1f.
				if (this.m_gaugeValue_Success == 1f || this.m_gaugeValue_Fail == 1f)
				{
					this.m_bGaugeStepStart = false;
					this.m_bGaugeOver = true;
				}
				else
				{
					// Success steps when it is below its cap and either failure is already capped
					// or a coin flip says so; Range(0, 2) yields 0 or 1. Otherwise failure steps.
					// Once the loser is capped, every step goes to the winner.
					if (this.m_gaugeValue_Success != this.m_fSuccessMax && (this.m_gaugeValue_Fail == this.m_fFailMax || UnityEngine.Random.Range(0, 2) >= 1))
					{
						float num = this.m_gaugeValue_Success + 0.1f;
						if (num >= this.m_fSuccessMax)
						{
							num = this.m_fSuccessMax;
						}
						else
						{
							// Each step moves at least 0.1, then jumps to a random point up to the
							// cap and snaps to the cap above 90% of it. For example, cap 1 and
							// value 0.3 give a pick in 0.4..1, and a pick of 0.95 becomes 1.
							num = UnityEngine.Random.Range(num, this.m_fSuccessMax);
							if (num > this.m_fSuccessMax - this.m_fSuccessMax / 10f)
							{
								num = this.m_fSuccessMax;
							}
						}
						this.m_gaugeValue_Success = num;
					}
					else
					{
						float num2 = this.m_gaugeValue_Fail + 0.1f;
						if (num2 >= this.m_fFailMax)
						{
							num2 = this.m_fFailMax;
						}
						else
						{
							num2 = UnityEngine.Random.Range(num2, this.m_fFailMax);
							if (num2 > this.m_fFailMax - this.m_fFailMax / 10f)
							{
								num2 = this.m_fFailMax;
							}
						}
						this.m_gaugeValue_Fail = num2;
					}
				}
				this.m_gaugeStepTime = 0f;
			}
			else
			{
				this.m_gaugeStepTime += Time.deltaTime;
			}
		}
		// Visible bars trail the targets at one unit per second and are clamped so they never pass
		// them. Bars never move down here, which is why ResetGauge zeroes them directly.
		if (this.m_gaugeValue_Success > this.gaugebarSuccess.sliderValue)
		{
			this.gaugebarSuccess.sliderValue += Time.deltaTime;
			if (this.gaugebarSuccess.sliderValue > this.m_gaugeValue_Success)
			{
				this.gaugebarSuccess.sliderValue = this.m_gaugeValue_Success;
			}
			this.gaugebarSuccess.ForceUpdate();
		}
		if (this.m_gaugeValue_Fail > this.gaugebarFail.sliderValue)
		{
			this.gaugebarFail.sliderValue += Time.deltaTime;
			if (this.gaugebarFail.sliderValue > this.m_gaugeValue_Fail)
			{
				this.gaugebarFail.sliderValue = this.m_gaugeValue_Fail;
			}
			this.gaugebarFail.ForceUpdate();
		}
	}

	public Unit_EnchantGauge.Delegate OnGaugeOver;

	public UISlider gaugebarSuccess;

	public UISlider gaugebarFail;

	public Unit_IconItem ItemIcon;

	public UILabel Text_Message;

	private bool m_bGaugeStepStart;

	private bool m_bGaugeOver;

	private float m_gaugeStepTimeMax = 0.5f;

	private float m_gaugeStepTime;

	private float m_fSuccessMax;

	private float m_fFailMax;

	private float m_gaugeValue_Success;

	private float m_gaugeValue_Fail;

	public delegate void Delegate();
}
