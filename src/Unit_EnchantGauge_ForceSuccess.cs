/*
 * Plays an enchant progress bar whose result is always success, because StartGauge ignores bResult
 * and only stores the callback and restarts the timer. Update fills the slider over
 * timeDurationMax seconds and then shows an effect object. The callback fires when that effect's
 * animation reports its end, which also clears IsEnchantNow.
 */
using System;
using ION.Rule;
using ION.Simulation;
using UnityEngine;

public class Unit_EnchantGauge_ForceSuccess : MonoBehaviour
{
	public bool IsEnchantNow
	{
		get
		{
			return this.m_bEnchatNow;
		}
	}

	/// <summary>
	/// Start can run from Unity or be called early by Init or ResetGauge, and m_bStarted keeps the
	/// effect child from being created twice.
	/// </summary>
	private void Start()
	{
		if (this.m_bStarted)
		{
			return;
		}
		this.m_bStarted = true;
		this.m_EffectObject = NGUITools.AddChild_PrefabBase(base.gameObject, this.prefabEnchant);
		this.m_animationAgent = this.m_EffectObject.GetComponent<AnimationAgent>();
		this.m_animationAgent.animationEndDelegate = new AnimationAgent.AnimationEndDelegate(this.OnAnimationEnd);
		NGUITools.SetActive(this.m_EffectObject, false);
	}

	public void Init()
	{
		if (!this.m_bStarted)
		{
			this.Start();
		}
		UIHelper.ClearLabel(this.Text_Message);
		this.progress.sliderValue = 0f;
	}

	public void ResetGauge()
	{
		if (!this.m_bStarted)
		{
			this.Start();
		}
		// Countdown starts from the full duration. With a duration of zero or less, Update never
		// runs the countdown, so neither the effect nor the callback follows.
		this.m_currentTime = this.timeDurationMax;
		this.progress.sliderValue = 0f;
		this.m_bEnchatNow = true;
		NGUITools.SetActive(this.m_EffectObject, false);
		ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Enchant_Short");
	}

	public void SetItem(CClientItem rItem, int beforLevel)
	{
		if (this.ItemIcon != null)
		{
			this.ItemIcon.ItemIndex = rItem.ItemIndex;
			// The label names the item at the level passed as beforLevel rather than the item's
			// own level.
			this.Text_Message.text = UIHelper.STR(400030007u, new object[]
			{
				UITableHelper.instance.GetItemName(new CItemBundle(rItem.ItemIndex, beforLevel, 1))
			});
		}
	}

	public void StartGauge(bool bResult, Unit_EnchantGauge_ForceSuccess.Delegate del)
	{
		this.OnGaugeOver = del;
		this.ResetGauge();
	}

	private void Update()
	{
		if (this.m_currentTime > 0f)
		{
			this.m_currentTime -= Time.deltaTime;
			if (this.m_currentTime <= 0f)
			{
				this.m_currentTime = 0f;
				this.progress.sliderValue = 1f;
				this.ProgressEnd();
			}
			else
			{
				// Fill is elapsed time over total time; for example, duration 2 with 0.5 left
				// gives 1.5 / 2 = 0.75.
				float num = this.timeDurationMax - this.m_currentTime;
				this.progress.sliderValue = num / this.timeDurationMax;
			}
		}
	}

	private void ProgressEnd()
	{
		NGUITools.SetActive(this.m_EffectObject, true);
	}

	private void OnAnimationEnd(string name)
	{
		this.m_bEnchatNow = false;
		if (this.OnGaugeOver != null)
		{
			this.OnGaugeOver();
		}
	}

	public Unit_EnchantGauge_ForceSuccess.Delegate OnGaugeOver;

	public Unit_IconItem ItemIcon;

	public UILabel Text_Message;

	public UISlider progress;

	public float timeDurationMax;

	private bool m_bEnchatNow;

	private float m_currentTime;

	public GameObject prefabEnchant;

	private GameObject m_EffectObject;

	private AnimationAgent m_animationAgent;

	private bool m_bStarted;

	public delegate void Delegate();
}
