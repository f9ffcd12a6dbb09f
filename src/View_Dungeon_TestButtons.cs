/*
 * A test-only dungeon panel whose buttons open popups, effects and message boxes with fixed table
 * indices so they can be checked by hand. SetShow passes through to the base only in test mode, so
 * outside it this call leaves the panel hidden. The hit-mark button keeps at most one mark alive
 * by destroying the previous one before creating another.
 */
using System;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class View_Dungeon_TestButtons : MyUIUnitBase
{
	public override void SetShow()
	{
		if (NGUI_Main.IsTest)
		{
			base.SetShow();
		}
	}

	private void OnClick_OpenChangeItemDlg()
	{
		CDungeonStageText cdungeonStageText = null;
		if (UITableHelper.instance.LookupDungeonStageText(1u, 1u, 4u, ref cdungeonStageText))
		{
			UIOpenHelper.OpenNpcEffect(cdungeonStageText);
		}
	}

	private void OnClick_MBEmptyEp()
	{
		MessageBoxMgr.MB_EmptyEnergy();
	}

	private void OnClick_DungeonReward()
	{
		MessageBoxMgr.MB_OK("test");
		UIOpenHelper.OpenPopup_DungeonReward(9801u);
	}

	private void OnClick_DungeonBox_Keep()
	{
		UIOpenHelper.OpenEffect_DungeonBox_Keep(80000u);
		UIOpenHelper.OpenEffect_DungeonBox_Keep(80000u);
	}

	private void OnClick_DungeonBox_Pull()
	{
		UISavedValue.IsNeedDungeonClearReturnPopup = true;
		CItemBundle citemBundle = new CItemBundle(11002u, 5, 1);
		UIOpenHelper.OpenEffect_DungeonBox_Pull(80000u, citemBundle);
		citemBundle = new CItemBundle(12003u, 5, 1);
		citemBundle.ItemIndex = 12003u;
		UIOpenHelper.OpenEffect_DungeonBox_Pull(80001u, citemBundle);
	}

	private void OnClick_StageClear()
	{
		UIOpenHelper.Open_DungeonStageClear(new CSimulationIdentity(), new CSimulationIdentity());
	}

	private void OnClick_Tutorial()
	{
		UIOpenHelper.OpenTutorial(200100100u);
	}

	private void OnClick_ActorStatusBar()
	{
		UIOpenHelper.OpenActorStatusbar(null);
	}

	private void OnClick_HitMark()
	{
		if (this.hitmark != null)
		{
			UnityEngine.Object.Destroy(this.hitmark);
		}
		// The new mark uses the inspector-chosen HitMarkType with its hit animation turned on, and
		// it is kept so the next click can destroy it.
		Unit_HitMark unit_HitMark = Mgr_HitMark.instance.CreateHitMarkObject(this.HitMarkType, false);
		unit_HitMark.UseHitAni = true;
		this.hitmark = unit_HitMark.gameObject;
	}

	private void OnClick_Scenario()
	{
		UIOpenHelper.OpenMB_ReturnTown_WorldMap();
	}

	private GameObject hitmark;

	/// <summary>
	/// Defaults to Reduce and can be changed in the inspector.
	/// </summary>
	public Mgr_HitMark.HIT_FONT_TYPE HitMarkType = Mgr_HitMark.HIT_FONT_TYPE.Reduce;
}
