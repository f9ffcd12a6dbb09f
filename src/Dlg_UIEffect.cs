/*
 * Shows a UI effect prefab picked by type. Show reads a Config from UserData, finds the matching
 * EffectGroup in the Effects array, hands its prefab to PrefabView, then runs the base Show and
 * turns the resulting TargetView 180 degrees about Y. If no group matches, an error is reported
 * and the base Show never runs.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using ION.Rule;

public class Dlg_UIEffect : Dlg_PrefabBase
{
	public enum Effect_Type
	{
		UIEffect_Forge
	}

	[Serializable]
	public class EffectGroup
	{
		public Effect_Type effectType;
		public GameObject prefabEffectView;
	}

	public class Config
	{
		public Effect_Type EffectType;
		public object UserData;
	}

	public Dlg_UIEffect.EffectGroup[] Effects = new Dlg_UIEffect.EffectGroup[0];

	public override void Show()
	{
		Dlg_UIEffect.Config config = (Dlg_UIEffect.Config)this.UserData;
		this.PrefabView = null;
		if (!this.LookupEffect(config.EffectType, ref this.PrefabView))
		{
			CDebugRule.Error();
			return;
		}
		base.Show();
		this.TargetView.transform.Rotate(new Vector3(0f, 180f, 0f));
	}

	private bool LookupEffect(Dlg_UIEffect.Effect_Type type, ref GameObject rPrefab)
	{
		// Array.Find returns the first group of that type, so later duplicates are ignored; null
		// means none matched.
		Dlg_UIEffect.EffectGroup effectGroup = Array.Find<Dlg_UIEffect.EffectGroup>(this.Effects, (Dlg_UIEffect.EffectGroup effect) => effect.effectType == type);
		if (effectGroup != null)
		{
			rPrefab = effectGroup.prefabEffectView;
			return true;
		}
		return false;
	}
} //Dlg_UIEffect : Dlg_PrefabBase
