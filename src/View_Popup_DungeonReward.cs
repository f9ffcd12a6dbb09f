/*
 * Shows a dungeon reward and claims it as soon as the popup opens. Start always plays a sound,
 * reads a uint dungeon index from the popup's UserData, passes it to missionRewardMgr, and calls
 * SendReward. Outside test mode, SendReward sends the area reward for the current hero and area.
 * It then sends one chest request per item in the area's gacha inventory. When there is no such
 * item, it opens the return-to-town/world-map message box.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

/// <summary>
/// 던젼 보상 화면의 Controller이다.
/// </summary>
/// <para>클래스명 : View_Popup_DungeonReward</para>
/// <para>작성일 : 2013-06-25 </para>
public class View_Popup_DungeonReward : View_PrefabBase
{
	public MissionRewardMgr   missionRewardMgr;
		
	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

		#region Unity [ protected ]

	protected override void
			Start()
		{
			//-------------------------------
			if (IsStarted == true)
			{
				return;
			}


			//-------------------------------
			base.Start();


			//-------------------------------
			ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Mission_Complete");


			//-------------------------------
			Dlg_Popup.Config popupData = (Dlg_Popup.Config)UserData;
			uint idxDungeon = (uint)popupData.UserData;

			missionRewardMgr.SetDungeon(idxDungeon);

			// The reward is sent on opening, not on close, so closing the popup claims nothing.
			SendReward();
	} // Start()

	#endregion

		//***************************************************************

	#region function [ private ]

		//***************************************************************

		// NGUI UI Event

	private void
		OnClick_Close()
	{
		Close();
	} // OnClick_Close()

	private void
		SendReward()
	{
			CDebugRule.Log(LOG_TYPE.DEBUG, "View_Popup_DungeonReward::OnClick_Close()");


			//-------------------------------
			if (NGUI_Main.IsTest == false)
			{
				Dlg_Popup.Config popupData = (Dlg_Popup.Config)UserData;
				uint idxDungeon = (uint)popupData.UserData;
				

				CClientAvatar Hero = SimulationComponent.Hero;
				CDebugRule.Assert(string.Empty, Hero != null);


				CClientArea Area = SimulationComponent.Area;
				CDebugRule.Assert(string.Empty, Area != null);



				if (SimulationComponent.SendAreaReward(Hero, Area.Self, idxDungeon) == false)
				{
					// A failed reward send is only logged, and the chest loop still runs.
					CDebugRule.Error();
				}


			// This stays true only if the loop sees no item. The return-to-town box then opens in
			// place of any chest request.
			bool resultEmptyChest = true;

			foreach (CClientItem ClientItem in Area.GachaInventory.IterateContent())
			{ 
				if (SimulationComponent.SendAreaChest(Hero, Area.Self, ClientItem.Self) == false)
				{
					CDebugRule.Error();
				}
				resultEmptyChest = false;
			}

			if (resultEmptyChest)
				UIOpenHelper.OpenMB_ReturnTown_WorldMap();
		}

	}
	#endregion
}  // class View_Popup_DungeonReward
