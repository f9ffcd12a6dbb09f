/*
 * Controls the page for visiting a town other than the player's own. It reports itself as neither
 * town nor dungeon, and its main unit is Dlg_AnotherTownMain. On connect it waits for the game's
 * load-end event, or handles it at once in test mode. When loading ends, it enables land updates,
 * refreshes, opens either an NPC talk or the main dialog based on IsNpcTown, and hides the loading
 * image.
 */
using System;

using UnityEngine;



using ION.Share;
using ION.Rule;
using ION.Simulation;



public class NGUI_PageController_AnotherTown : NGUI_PageControllerBase {

	#region property
	public static bool IsNpcTown															{ get; set; }
	public static CClientFriend OwnerFriend												{ get; set; }
	#endregion

	#region field
	public static string imageURL;
	#endregion

	#region initialize
	protected override void Awake() {

		CDebugRule.Log( LOG_TYPE.DEBUG, "=========== NGUI_PageController_AnotherTown::Awake() ==========" );

		base.Awake();
	}

	/// <summary>
	/// Connection also waits until every UI table has loaded.
	/// </summary>
	protected override bool		 IsCanConnect() {
		return base.IsCanConnect() && UITableHelper.instance.IsAllReadyTable;
	}

	protected override void OnConnect() {
		
		base.OnConnect();

		// The subscription is removed in OnDisconnect, so the handler is not added twice across
		// reconnects.
		if(NGUI_Main.IsTest == false)
			GameMain.This.OnElpisLoadEnd += OnElpisLoadEnd;
		else
			OnElpisLoadEnd();

		CFaceAtlasMgr.instance.ClearAtlasAll();
		HeroFaceView.HeroID = null;
	}

	public override void OnDisconnect() {
		
		base.OnDisconnect();

		if(NGUI_Main.IsTest == false)
			GameMain.This.OnElpisLoadEnd -= OnElpisLoadEnd;

		HeroFaceView.HeroID = null;
	}

	public override UI_UNIT_ID GetMainUnitID() {
		return UI_UNIT_ID.Dlg_AnotherTownMain;
	}

	public override bool IsTown() {
		return false;
	}

	public override bool IsDungeon() {
		return false;
	}
	#endregion initialize

	void OnElpisLoadEnd() {
		CDebugRule.Log(LOG_TYPE.DEBUG, "============ NGUI_PageController_AnotherTown::OnElpisLoadEnd() =============" );

		if(NGUI_Main.IsTest == false) {
			CClientLand land = CClientSimulationComponent.Instance.Land;
			CDebugRule.Assert(string.Empty, land != null);

			land.IsUpdate = true;
		}

		Refresh();	

		if( IsNpcTown ) {
			UIOpenHelper.OpenHeroTalk( new View_HeroTalk.NpcConfig { eType = View_HeroTalk.Type.NpcTalk } );
		} else {
			DlgMgr.instance.OpenMainDlg();
		}

		NGUI_Main.Instance.ShowLoadingImage(false);
	}

	public override void OnClick_Actor(GameActor game_actor) {
		base.OnClick_Actor(game_actor);

		// 마우스 클릭 행동의 기본 처리
		if (game_actor.actorType == GameActor.ActorType.Type_Player) {
			CClientAvatar client = game_actor.SimulActor as CClientAvatar;
			CDebugRule.Assert(string.Empty, client != null);

			OpenNpcTalk(client, true);
		}
	}


	public override void OnClick_Facility(GameFacility facility) {
		base.OnClick_Facility(facility);
	}

	protected override void CheckTestPage() {
		
		// When no NGUI_Main exists, the page hides itself, registers as the test page and loads
		// the Main scene additively.
		if(NGUI_Main.Instance == null) {
			NGUITools.SetActive(base.gameObject, false);
			NGUI_Main.TestPage = this;
			Application.LoadLevelAdditive("Main");
		}
	}
}
