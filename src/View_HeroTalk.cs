/*
 * Shows a timed speech bubble with a talking 3D character, for either an avatar or an NPC. Show
 * calls SetData, which reads the Config passed in UserData, sets the text, plays a voice clip and
 * spawns the character under ActorPosition. Show also hides the town menu bar, and Hide shows it
 * again. Each frame, Update counts the close timer down and, once the character's parts have
 * loaded, moves the character onto the UI layer, resets its transform and starts the talk
 * animation. Closing happens one frame after the timer runs out, through a flag.
 */
using UnityEngine;

public class View_HeroTalk : View_PrefabBase {

	public UILabel	Text_Talk;
	public GameObject ActorPosition;
	public float fMaxCloseTime = 3.0f;		//	3.0초 후에 닫힌다.

	/// <summary>
	/// Set when the timer runs out; the next Update clears it and closes the view.
	/// </summary>
	bool	bClose;
	float	fAccumCloseTime;
	GameObject actorObject;
	/// <summary>
	/// True from the moment CreateHero or CreateNpc spawns a character until Update finds all its
	/// parts loaded and poses it.
	/// </summary>
	bool bActorObjectLoad;

	/********************************************************
	 *	초기화와 관련.
	 * ******************************************************/
	public class Config
	{
		//////////////////////////////////////////////////////
		//	필드.
		public Type eType = Type.None;
	}

	/// <summary>
	/// Used for every type except NpcTalk; SetData asserts that UserData is this subtype in that
	/// case.
	/// </summary>
	public class AvatarConfig : Config
	{
		///////////////////////////////////////////////////
		//	필드.
		public ION.Simulation.CClientAvatar	rActor;
		/// <summary>
		/// Becomes the bubble text for avatar types other than HeroTalk, since HeroTalk looks its
		/// text up by kind index instead.
		/// </summary>
		public string message;
	}

	public class NpcConfig : Config
	{
		public uint idxFigure;
	}

	public enum Type
	{
		None=0,
		HeroTalk,		//	영웅이 말한다.
		WorkWithdraw,	//	채집기의 탈퇴를 말한다.
		NpcTalk,		//	NPC가 말한다.
		AvatarMission,	//	Avatar가 Mission에 대해서 한다.
	}

	public override void	Show()
	{
		base.Show();

		SetData( true );	//	Event 발생. 대화창 정보외에 다른 정보 업데이트.

		//	TownMenu UnVisible			
		UIOpenHelper.VisibleTownMenuBar(false);
	}

	public override void	Hide()
	{
		base.Hide();

		//	TownMenu Visible
		UIOpenHelper.VisibleTownMenuBar(true);
	}

	// Update is called once per frame
	protected override void	Update ()
	{
		base.Update ();
		
		if(bClose)
		{
			bClose = false;
			this.Close();
			return;
		}
		
		// Counts down only while the timer is positive, so a max close time of zero or less turns
		// auto-close off. With the default 3.0 at 60 fps, the flag is set after about 180 frames.
		if(fAccumCloseTime > 0.0f)
		{
			fAccumCloseTime -= Time.deltaTime;
			if(fAccumCloseTime <= 0.0f)
			{
				//	한 Frame 아껴서 닫는다.
				bClose = true;
			}
		}
		
		
		//	if canvas's ui renderers are loaded..
		if(bActorObjectLoad == true)
		{
			// Polled every frame because the character's parts load over time, and the layer and
			// transform reset must wait until they are all done.
			GameActor gameActor = actorObject.GetComponent<GameActor>();
			if(gameActor.AllPartsLoadEnd == true)
			{
				// SetLayer moves the whole hierarchy onto the ActorPosition layer so it renders
				// with this UI; position, scale and rotation are then reset relative to
				// ActorPosition, which is its parent.
				NGUITools.SetLayer(actorObject, ActorPosition.layer);
				actorObject.transform.localPosition = Vector3.zero;
				actorObject.transform.localScale = Vector3.one;
				actorObject.transform.localRotation = Quaternion.identity;
				
				AnimationAgent animAgent = actorObject.GetComponentInChildren<AnimationAgent>();
				animAgent.Animation_Play(ION.Rule.AniType.TALK);
				// Cleared here so the pose and the talk animation run only once per spawned
				// character.
				bActorObjectLoad = false;
			}
		}
	}

	/********************************************************
	 *	내부 작업들..
	 * ******************************************************/
	private void	SetData(bool bStart)
	{
		// The timer is reset before the test check, so the view still closes itself after
		// fMaxCloseTime in test mode.
		fAccumCloseTime = fMaxCloseTime;
		if(NGUI_Main.IsTest == true)
		{
			return;
		}

		//	Null이든지 아니든지 간에 Clear해주고
		Clear();
		// UserData must hold a Config; any type other than NpcTalk is treated as an AvatarConfig.
		Config config = (Config)UserData;
		if(config.eType != Type.NpcTalk)
		{
			AvatarConfig avatarConfig = config as AvatarConfig;
			ION.Rule.CDebugRule.Assert(string.Empty, avatarConfig != null);
			ION.Simulation.CClientAvatar	rActor = avatarConfig.rActor;
			
			// Any gender other than male gets the female voice.
			if(rActor.GenderType == ION.Rule.GENDER_TYPE.GENDER_MALE)
			{
				//	Voice_Event_Male
				ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Male/Voice_Event_Male");
			}
			else
			{
				//	Voice_Event_Female
				ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Female/Voice_Event_Female");
			}

			//	말풍선에 대한 처리.
			if(avatarConfig.eType == Type.HeroTalk)
			{
				// HeroTalk reports the talk to the mission inventory twice, first by kind index
				// and then with the avatar's Self. If either report fails, it logs an error and
				// returns before CreateHero, so no character is spawned.
				Text_Talk.text = UIHelper.GetHeroTalk(rActor.KindIndex);
				ION.Simulation.CClientLand rLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
				ION.Rule.CDebugRule.Assert(string.Empty, rLand != null);
				uint	idxKind = rActor.KindIndex;
				if(rLand.MissionInventory.PerformAvatarTalk(idxKind) == false)
				{
					ION.Rule.CDebugRule.Error();
					return;
				}
				
				if(rLand.MissionInventory.PerformAvatarTalk(rActor.Self, idxKind) == false)
				{
					ION.Rule.CDebugRule.Error();
					return;
				}
			}
			else
			{
				Text_Talk.text = avatarConfig.message;
			}
			
			//	Actor 3dModel...
			CreateHero(rActor);
		}
		else
		{
			NpcConfig npcConfig = config as NpcConfig;
			ION.Rule.CDebugRule.Assert(string.Empty, npcConfig != null);
			//	Voice_Event_Female
			ION_GameSoundManager.PlaySoundOneshot("Sound/Character/Female/Voice_Event_Female");
			
			uint	idxFigure = 90000;
			// NPC text comes from UIHelper.GetHeroTalk with a fixed index, not from the config.
			Text_Talk.text = UIHelper.GetHeroTalk(idxFigure);
			uint	idxNpcFigure = 1;
			if(idxNpcFigure != 0)
			{
				CreateNpc(idxNpcFigure);
			}
		}
	}
	
	//	actorObject를 생성한다.
	private void CreateHero(ION.Simulation.CClientAvatar rAvatar)
	{
		// Destroys any character left from an earlier Show, so only one actor sits under
		// ActorPosition. The transform is not reset here because Update resets it after loading.
		if(actorObject != null)
		{
			Destroy(actorObject);
		}
		actorObject = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
		ION.Rule.CDebugRule.Assert(string.Empty, actorObject != null);
		actorObject.transform.parent = ActorPosition.transform;
		bActorObjectLoad = true;
	}
	
	//	NPC...
	private void CreateNpc(uint idxFigure)
	{
		// Same steps as CreateHero, but the character is built from a figure index.
		if(actorObject != null)
		{
			Destroy(actorObject);
		}
		actorObject = GameMain.ObjectFactory.CreateVisualCharacter(idxFigure);
		ION.Rule.CDebugRule.Assert(string.Empty, actorObject != null);
		actorObject.transform.parent = ActorPosition.transform;
		bActorObjectLoad = true;
	}
	
	//	Clear..
	private void 	Clear()
	{
		Text_Talk.text = string.Empty;
	}

	void OnClick_Close()
	{
		// Clears any pending close flag so that Update does not call Close a second time.
		bClose = false;
		Close();
	}
}
