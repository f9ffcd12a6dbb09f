/*
 * Maps an abstract animation request (an AniType, a weapon animation type and a variant number) to
 * a concrete clip name, then plays, cross-fades or blends that clip on the object's legacy
 * Animation component. Awake resolves the Animation component and the AniList for this object, and
 * Start then replays the saved animation, so lookups depend on Awake having run. Each Ani_ method
 * first mirrors its request to the optional face agent. It then looks the clip up through
 * AniClipInfo, lets the actor controller reposition the weapon, sets the clip speed where needed
 * and starts playback. AniClipInfo records the last non-DAMAGE lookup so WeaponAnimationInvalidate
 * can replay that clip for another weapon type. Events embedded in clips are forwarded to the
 * actor controller, while UI end events are queued and handed to a delegate one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;

// 애니메이션을 제어하는 Agent //

public sealed class AnimationAgent : ActorAgentBase
{
	/// <summary>
	/// State names from UI end events, appended only while a delegate is set and drained one per
	/// frame in Update, so the callback runs from Update rather than inside the animation event.
	/// </summary>
	List<string> queueAnimationEnd				= new List<string>();
	public AnimationEndDelegate      animationEndDelegate = null;
	
	/// <summary>
	/// In the code here this multiplier is applied only by Ani_Idle(int) and Ani_Run; other clips
	/// keep their own speeds.
	/// </summary>
	float m_fAniSpeedScale = 1.0f;          // 스케일 (하위에게도 전부 전파)

	/// <summary>
	/// Set by Ani_Attack and read by IsPlayingAttackAni; it stays null until the first attack clip
	/// is found.
	/// </summary>
	string m_CurrentAttackAniName   ; // 현재 플레이중인 공격 Ani의 이름
    /// <summary>
    /// Divisor that turns move speed into run clip speed in Ani_Run; it must be nonzero or the clip
    /// speed becomes infinite.
    /// </summary>
    public float RunAniMovement_ms;
    /// <summary>
    /// Divisor used the same way for walk clips in both Ani_Walk overloads.
    /// </summary>
    public float WalkAniMovement_ms;
    
	Animation m_Ani                 ; // 애니메이션을 적용시킬 본체
	/// <summary>
	/// First type ever passed to Animation_Play; PlaySaveAni replays it when there is no actor
	/// controller.
	/// </summary>
	AniType		m_eStartAniType     ;

	/// <summary>
	/// Resolved in Awake by the object's name; while it is null every clip lookup returns null and
	/// no Ani_ method plays anything.
	/// </summary>
	AniList m_AniList                    ; // OM에서 로딩된 Actor Animation List의 참조
	/// <summary>
	/// Overwritten by every AniClipInfo call with the list for the weapon type looked up last.
	/// </summary>
	TypeAniList m_TypeAniList                ; // OM에서 로딩된 Actor Animation List의 참조

    /// <summary>
    /// Last non-DAMAGE type and clip returned by AniClipInfo; WeaponAnimationInvalidate reads it to
    /// replay the same motion after a weapon change.
    /// </summary>
    LAST_ANI_INFO m_LastAniInfo = new LAST_ANI_INFO();

    public WEAPON_INFO EmptyWeaponInfo = new WEAPON_INFO();

    public LAST_ANI_INFO LastAniInfo
    {
        get { return m_LastAniInfo; }
        set { m_LastAniInfo = value; }
    }
	
	/// <summary>
	/// When set, every Ani_ method and Animation_Play first asks this agent to play the same type
	/// and number through FaceAni, so the face clip follows the body clip.
	/// </summary>
	AnimationAgent m_FaceAniAgent = null;   // 최상위 얼굴만 따로 재생하기 위함

	/// <summary>
	/// Active hit pauses; an entry is dropped once its Update returns false.
	/// </summary>
	List<ANIPAUSE> m_PauseList = new List<ANIPAUSE>();

	public AniList AniList { get { return m_AniList; } set { m_AniList = value; } }
	/// <summary>
	/// Write-only; it is assigned from outside and only read inside this class.
	/// </summary>
	public AnimationAgent FaceAniAgent { set{ m_FaceAniAgent = value; } }
    public float AniSpeedScale
    {
		get { return m_fAniSpeedScale; }
        set { m_fAniSpeedScale = value; }
    }
    

	/// <summary>
	/// The coroutine is started only when the list goes from empty to one entry, because a running
	/// coroutine already updates later additions and a second one would advance every pause twice
	/// per frame.
	/// </summary>
	void AniPauseADD(ANIPAUSE pause)
	{
		m_PauseList.Add(pause);
		
		if(m_PauseList.Count == 1)
			StartCoroutine(Coroutine_AniPauseList());
	}

	IEnumerator Coroutine_AniPauseList()
	{
		// The loop ends once the list is empty, so the next AniPauseADD call starts a fresh
		// coroutine.
		while(m_PauseList.Count > 0)
		{
			float fDeltataTime = Time.deltaTime;
			// Expired entries are collected first because removing from m_PauseList while
			// enumerating it with foreach would throw.
			List<ANIPAUSE> delList = new List<ANIPAUSE>();
			
			foreach(ANIPAUSE _pause in m_PauseList)
			{
				if(_pause.Update(fDeltataTime)) continue;
				delList.Add(_pause);
			}
			foreach(ANIPAUSE delItem in delList)
			{
				m_PauseList.Remove(delItem);				
			}

			// Each pass of the loop advances every pause by one frame's delta time.
			yield return null;
		}
	}

	/// <summary>
	/// 재생되고 있는가
	/// </summary>
	public bool IsPlaying(string name)
	{
		return m_Ani.IsPlaying(name);
	}

	/// <summary>
	/// Restores the animation saved on the actor controller. It returns true whenever a controller
	/// exists, even if no clip was found, and false otherwise.
	/// </summary>
	public bool PlaySaveAni()
	{
		if(m_ActorController != null)
		{
			if(m_ActorController.SaveAniType == AniType.AT_NONE)
			{
				// AT_NONE and any type not listed below fall back to the idle variant chosen by
				// the controller.
				Ani_Idle(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.CheckIdleNumber());
			}
			else
			{
				switch(m_ActorController.SaveAniType)
				{
				case AniType.IDLE:
					Ani_Idle(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.CheckIdleNumber());
					break;
				case AniType.RUN:
					// Run and walk are restored with variant 1 and the actor's current move speed.
					Ani_Run(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.gameActor.MoveSpeed, 1);
					break;
				case AniType.DIE:
					// A death can be restored frozen on its last frame, which
					// SaveAniLastFrameFreeze decides.
					Ani_Die(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.SaveAniLastFrameFreeze);
					break;
				case AniType.WORK_LOOP:
					Ani_WorkLoop(ref m_ActorController.gameActor.CurWeaponInfo);	
					break;
				case AniType.WALK:
					Ani_Walk(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.gameActor.MoveSpeed_Walk, 1);	
					break;
				case AniType.TRAINING:
					Ani_Traning();	
					break;
				case AniType.UPGRADE:
					Ani_UpGrading();	
					break;
				case AniType.DESTROY:
					Ani_Destroy(m_ActorController.SaveAniNumber);		
					break;
				default:
					Ani_Idle(ref m_ActorController.gameActor.CurWeaponInfo, m_ActorController.CheckIdleNumber());
					break;
				}
			}
			return true;
		}
		else
		{
			// Without a controller this replays the first type given to Animation_Play, if there
			// was one.
			if(m_eStartAniType != AniType.AT_NONE)
				Animation_Play(m_eStartAniType);
		}
		return false;
	}


	void Awake()
	{
		m_Ani = gameObject.GetComponent<Animation>();
		// Strips the instantiation suffix so the name matches the table key, for example
		// "Name(Clone)" becomes "Name"; FindAniList is then called with that name.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
	   
		// When the table is absent, m_AniList keeps whatever value it already has, which may have
		// been set through the AniList property.
		if(AniListTable.This != null)
			m_AniList = AniListTable.This.FindAniList( gameObject.name );      
	}

	protected override void Start () 
	{
		base.Start();

        PlaySaveAni();
	}

	void Update()
	{
		// Only one queued end event is delivered per frame, so several events queued in the same
		// frame reach the delegate over successive frames.
		if (queueAnimationEnd.Count > 0)
		{
			string id = queueAnimationEnd[0];
			queueAnimationEnd.RemoveAt(0);
			if(animationEndDelegate != null)
				animationEndDelegate(id);
		}
	}

	// 공격 애니메이션 플레이중인가
	public bool IsPlayingAttackAni()
	{
		// Returns false until an attack clip has been played.
		if(!string.IsNullOrEmpty(m_CurrentAttackAniName))
			return m_Ani.IsPlaying(m_CurrentAttackAniName);
        
		return false;
	}

    /// <summary>
    /// Receives the animation state name taken from a UI end event.
    /// </summary>
    public delegate void     AnimationEndDelegate(string aniName);

    // 이하 애니메이션에게 호출되는 함수들 //
	public void OnAniEvent_UIAnimationEnd(AnimationEvent evt)
    {
        if (animationEndDelegate != null)
        {
            // Events that arrive while no delegate is set are not queued and so are never
            // delivered.
            queueAnimationEnd.Add(evt.animationState.name);
        }
    }
	public void OnAniEvent_BulletShotPoint(AnimationEvent evt)
	{
		m_ActorController.On_OnAniEvent_BulletShotPoint();
	}
	
	public void OnAniEvent_AttackHitPoint(AnimationEvent evt)
	{
		if(m_ActorController.gameActor.IsHero)
			CDebugRule.Log(LOG_TYPE.DEBUG, "OnAniEvent_AttackHitPoint()  call time : " + Time.realtimeSinceStartup);

		// evt.floatParameter >0 히트판정이 켜짐. 0은 꺼짐.
		if(0.0f < evt.floatParameter)
		{
			if(null != m_ActorController.HitCheck && m_ActorController.HitCheck.Hit)
			{
				AniPauseADD(new ANIPAUSE(evt.animationState, evt.floatParameter));
				m_ActorController.AddAttackTime(evt.floatParameter);
				m_ActorController.PauseTrailEffect(evt.floatParameter);
				m_ActorController.HitCheck = null;
			}
			// The hit-point callback reaches the controller in every branch, whether or not a
			// pause was added.
			m_ActorController.On_OnAniEvent_AttackHitPoint();
		}
		else
			m_ActorController.On_OnAniEvent_AttackHitPoint();
	}


	// 현재 플레이중인 공격 Animation에 박혀있는 On_OnAniEvent_AttackEnd 이벤트 호출됨
	public void OnAniEvent_AttackEnd(AnimationEvent evt)
	{
        m_ActorController.On_OnAniEvent_AttackEnd();
	}

	void OnAniEvent_TrailRendererStart(AnimationEvent evt)
	{
		// The current state's speed is passed along, so the trail can follow a clip that has been
		// sped up or slowed down.
		m_ActorController.On_OnAniEvent_TrailRendererStart(evt.objectReferenceParameter, evt.stringParameter, evt.animationState.speed);
	}

	void OnAniEvent_Effect_Use(string strData)
	{
		// Expects at least two '@'-separated parts; parts after the second are ignored. The true
		// argument below marks the effect as attached.
		string[] splitStr = strData.Split('@');

		if(splitStr == null || splitStr.Length < 2)
		{
			Debug.LogError("OnAniEvent_Effect_Use Error Check String Parameter...");
			return;
		}

		if(m_ActorController != null)
			m_ActorController.On_OnAniEvent_Effect(splitStr[0], splitStr[1], true);
	}
    
	void OnAniEvent_NoAttach_Effect_Use(string strData)
	{
		string[] splitStr = strData.Split('@');

		if(splitStr == null || splitStr.Length < 2)
		{
			Debug.LogError("OnAniEvent_NoAttach_Effect_Use Error Check String Parameter...");
			return;
		}

		if(m_ActorController != null)
			m_ActorController.On_OnAniEvent_Effect(splitStr[0], splitStr[1], false);
	}

	void OnAniEvent_SoundEvent_Use(string strPath)
	{
		// Uses Unity's object truth test. Without a controller the sound plays once at the world
		// origin.
		if(m_ActorController)
			m_ActorController.On_OnAniEvent_SoundEvent(strPath);
		else
			ION_GameSoundManager.PlaySoundOneshot(strPath, Vector3.zero);
	}

	void OnAniEvent_SoundEvent_OnlyMe_Use(string strData)
	{
		if(m_ActorController)
			m_ActorController.On_OnAniEvent_SoundEvent_OnlyMe(strData);
		else
			ION_GameSoundManager.PlaySoundOneshot(strData);
	}

	void OnAniEvent_TraningSound_Use(string strData)
	{
		m_ActorController.On_OnAniEvent_TraningSound(strData);
	}

	void OnAniEvent_Skill_Invoke(AnimationEvent evt)
	{			
		// The event's int parameter is passed on as the skill index.
		m_ActorController.On_OnAniEvent_Skill_Invoke(evt.intParameter);
	}

	void OnAniEvent_Skill_Invoke_Target(AnimationEvent evt)
	{			
		m_ActorController.On_OnAniEvent_Skill_Invoke_Target(evt.intParameter);
	}

	void OnAniEvent_Skill_Start(AnimationEvent evt)
	{			
		// 에셋 제작시 해당 애니메이션 이벤트에 파라미터로 스킬 인덱스 하나만 넣어주면 됨.
		m_ActorController.On_OnAniEvent_Skill_Start(evt.intParameter);
	}

	void OnAniEvent_RevivalEnd(AnimationEvent evt)
	{
		m_ActorController.On_OnAniEvent_RevivalEnd();
	}

	public void WeaponAnimationInvalidate(ref WEAPON_INFO info)
	{
		// Acts only after a non-DAMAGE lookup has recorded a clip.
		if(LastAniInfo.m_eType != AniType.AT_NONE && LastAniInfo.m_LastAniClipInfo != null)
		{
			AniClip AniData = null;

            // Looks up the same type and number in the new weapon's list. Because the lookup is
            // not DAMAGE, it also rewrites m_LastAniInfo, and if that number is missing the
            // recorded clip becomes null and later calls do nothing.
            AniData = AniClipInfo(info.m_WeponType, LastAniInfo.m_eType, LastAniInfo.m_LastAniClipInfo.m_Number);
			if(AniData == null)
				return;

			// Weapon repositioning is skipped for an empty hand.
			if(info.m_WeponType != WEAPON_ANI_TYPE.WAT_EMPTY_HAND)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			// Cross-fades only when the clip is not already playing, so a clip already shared by
			// both weapon lists is not restarted.
			if(m_Ani.IsPlaying(AniData.m_ClipName) == false)
				m_Ani.CrossFade(AniData.m_ClipName);
		}
	}

	/// <summary>
	/// The lookup walks AniList, then the weapon type list, then the clip list for the type, then
	/// the clip by number, and returns null if any level is missing. Non-DAMAGE results are stored
	/// in m_LastAniInfo even when the number is not found, which stores null. DAMAGE results are
	/// left out so a brief hit reaction does not replace the motion that WeaponAnimationInvalidate
	/// restores.
	/// </summary>
	AniClip AniClipInfo(WEAPON_ANI_TYPE weponType, AniType eType, int num)
	{
		// DAMAGE 이외의 타입은 마지막으로 찾은 애니 정보를 기억해 둔다.

		if(m_AniList != null)
		{
			m_TypeAniList = m_AniList.FindAniList(weponType);
			if(m_TypeAniList != null)
			{
				AniClipList AniData = m_TypeAniList.FindAniClipList(eType);
				if(AniData != null)
				{
					if (eType != AniType.DAMAGE)
					{
						m_LastAniInfo.m_eType = eType;
						m_LastAniInfo.m_LastAniClipInfo = AniData.FindClipInfo(num);

						return m_LastAniInfo.m_LastAniClipInfo;
					}
					else
					{
						return AniData.FindClipInfo(num);
					}
				}
			}
		}
		return null;
	}

	AniClip AniClipInfo(WEAPON_ANI_TYPE weponType, AniType eType)
	{
		// Shorthand for variant 1.
		return AniClipInfo(weponType, eType, 1); /// 주어진 mType 중에서 Default 값만 가지고 온다 (알아서 체크함)
	}

	/// <summary>
	/// Called on the face agent by the main agent. Its lookup also updates this agent's own
	/// last-played info.
	/// </summary>
	public bool FaceAni(WEAPON_ANI_TYPE eWeaponAniType, AniType eType, int number)
	{
		AniClip AniData = AniClipInfo(eWeaponAniType, eType, number);

		if(AniData != null)
			return m_Ani.Play(AniData.m_ClipName);
		return false;
	}

	public void Animation_Stop(AniType eType)
	{
		// Always looks in the empty-hand list with variant ANI_NUMBER1, whatever weapon is held.
		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, eType, ANI.ANI_NUMBER1);
		if(AniData != null)
				m_Ani.Stop(AniData.m_ClipName);
	}

	public void Animation_BlendPlay(AniType eType)
	{
		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, eType, ANI.ANI_NUMBER1);
		if(AniData != null)
		{
			// Blends in only a clip that is not already playing.
			if(m_Ani.IsPlaying(AniData.m_ClipName) == false)
				m_Ani.Blend(AniData.m_ClipName);
		}
	}

    void OnEnable()
    {
    }

    public AnimationState Animation_Play(AniType eType)
	{
		// Only the first call sets the start type; later calls leave it unchanged.
		if(m_eStartAniType == AniType.AT_NONE)
			m_eStartAniType = eType;
		
		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, eType, ANI.ANI_NUMBER1);

		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, eType, ANI.ANI_NUMBER1);

		if(AniData != null)
		{
            // Returns the playing state so the caller can adjust it. It returns null when the clip
            // is missing or Play fails.
            if(m_Ani.Play(AniData.m_ClipName) == true)
            {
                return m_Ani[AniData.m_ClipName];
            }
			else
				CDebugRule.Log( LOG_TYPE.ERROR, "Animation_Play(AniType eType) fail 1" );
		}        

		return null;
	}


	public AnimationState UIAnimation_Play(string strName)
	{
        // Plays by raw clip name with no table lookup, no face agent and no effect on
        // m_LastAniInfo.
        if (m_Ani.Play(strName) == true)
        {
            return m_Ani[strName];
        }

		return null;
	}

	/// <summary>
	/// Begins the revival animation.
	/// </summary>
	/// <returns><c>true</c>, if revival was aniced, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	public bool Ani_Revival(ref WEAPON_INFO info)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.REVIVAL, ANI.ANI_NUMBER1);
		
		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.REVIVAL, ANI.ANI_NUMBER1);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			
			// A fade time of 0 switches to revival immediately.
			m_Ani.CrossFade(AniData.m_ClipName, 0.0f);
				
			return true;
		}
		return false;
	}

	/// <summary>
	/// Anies the idle.
	/// </summary>
	public bool Ani_Idle(ref WEAPON_INFO info, int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.IDLE, nNumber);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.IDLE, nNumber);
		
		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 이곳으로 기동 아이들 애니요청을 하는것은
	/// 무기체크를 하지 않도록 하기 위함이다.
	/// </summary>
	/// <returns><c>true</c>, if idle was aniced, <c>false</c> otherwise.</returns>
	/// <param name="nNumber">Number.</param>
	public bool Ani_Idle(int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.IDLE, nNumber);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.IDLE, nNumber);
		
		if(AniData != null)
		{
			// This idle variant applies the speed scale and skips weapon repositioning.
			m_Ani[AniData.m_ClipName].speed = m_fAniSpeedScale;
			m_Ani.CrossFade(AniData.m_ClipName);

			return true;
		}
		return false;
	}

	/// <summary>
	/// 관전창에서 보스의 대사 연출시 하는 Anim
	/// 다른모든 모션 마지막부분에 이체에니를 해줍니다
	/// </summary>
	/// <returns><c>true</c>, if talk was aniced, <c>false</c> otherwise.</returns>
	/// <param name="nNumber">Number.</param>
	public bool Ani_Talk(int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.TALK, nNumber);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.TALK, nNumber);
		if(AniData != null)
		{
			// Layers the talk clip toward full weight over 0.03 seconds, leaving the current
			// motion playing.
			m_Ani.Blend(AniData.m_ClipName, 1.0f,0.03f);
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the run.
	/// </summary>
	/// <returns><c>true</c>, if run was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="fMoveSpeed">Movespeed.</param>
	/// <param name="nNumber">Number.</param>
	public bool Ani_Run(ref WEAPON_INFO info, float fMoveSpeed, int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.RUN, nNumber);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.RUN, nNumber);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			// Clip speed scales with move speed, for example move speed 6, RunAniMovement_ms 3 and
			// scale 1 give speed 2.
			m_Ani[AniData.m_ClipName].speed = fMoveSpeed / RunAniMovement_ms * m_fAniSpeedScale;
			m_Ani.CrossFade(AniData.m_ClipName);
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the walk.
	/// </summary>
	/// <returns><c>true</c>, if walk was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="fMoveSpeed">Movespeed.</param>
	/// <param name="nNumber">Number.</param>
	public bool Ani_Walk(ref WEAPON_INFO info, float fMoveSpeed, int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.WALK, nNumber);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.WALK, nNumber);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			// Walk speed is move speed divided by WalkAniMovement_ms, for example 2 / 4 gives 0.5;
			// m_fAniSpeedScale is not applied.
			m_Ani[AniData.m_ClipName].speed = fMoveSpeed / WalkAniMovement_ms;
			m_Ani.CrossFade(AniData.m_ClipName);
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the walk.
	/// </summary>
	/// <returns><c>true</c>, if walk was aned, <c>false</c> otherwise.</returns>
	/// <param name="fMoveSpeed">Movespeed.</param>
	/// <param name="nNumber">Number.</param>
	public bool Ani_Walk(float fMoveSpeed, int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.WALK, nNumber);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.WALK, nNumber);

		if(AniData != null)
		{
			m_Ani[AniData.m_ClipName].speed = fMoveSpeed / WalkAniMovement_ms;
			m_Ani.CrossFade(AniData.m_ClipName);
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Aneidie the.
	/// </summary>
	/// <returns>The and .</returns>
	/// <param name="info">Info.</param>
	/// <param name="bLastFrameFreeze">If set to <c>true</c> b last frame freeze.</param>
    /// @attention 데스테임 후 다음 셀에서 들어와 그시점에서 죽은정도의 체력으로 들어와서
    ///             바로 죽는 캐릭터의 애니(캐릭터가 막 서있는 정도의 클립이었다)가.
    ///             CrossFade된 랜덤함수에 출력될 때 때문에 발생한 Flags. 문제를 해결하기 위해 강제 마지막 프레임 출력 시킴.
	public AnimationState Ani_Die(ref WEAPON_INFO info, bool bLastFrameFreeze)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.DIE, ANI.ANI_NUMBER1);

		// Death always uses variant 1 through the two-argument overload.
		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.DIE);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			
			m_Ani.CrossFade(AniData.m_ClipName, 0.0f);
			if(bLastFrameFreeze == true)
			{
					// Jumping to the clip length shows the final pose at once instead of playing
					// the fall.
					m_Ani[AniData.m_ClipName].time = m_Ani[AniData.m_ClipName].length;
			}

			return m_Ani[AniData.m_ClipName];
		}
		return null;
	}

	public bool Ani_Block(ref WEAPON_INFO info, float BlendWeight)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.BLOCK, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.BLOCK);
		if(AniData != null)
		{
			// Blends with the caller's weight over 0.03 seconds, so blocking layers over the
			// current clip.
			m_Ani.Blend(AniData.m_ClipName, BlendWeight, 0.03f);
			return true;
		}
		return false;
	}

	public bool Ani_Envasion(ref WEAPON_INFO info, float BlendWeight)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.EVASION, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.EVASION);
		if(AniData != null)
		{
			// Evasion blends in faster, over 0.01 seconds.
			m_Ani.Blend(AniData.m_ClipName, BlendWeight, 0.01f);
			return true;
		}
		return false;
	}

	public bool Ani_Damage(ref WEAPON_INFO info, float BlendWeight)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.DAMAGE, ANI.ANI_NUMBER1);

		// A DAMAGE lookup leaves m_LastAniInfo untouched.
		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.DAMAGE);
		if(AniData != null)
		{
			m_Ani.Blend(AniData.m_ClipName, BlendWeight, 0.03f);
			return true;
		}
		return false;
	}

	public bool Ani_Attack(ref WEAPON_INFO info, int nAttackNumber, float fAttackTime)
	{
		// Non-positive attack times are rejected before any lookup, returning false through
		// CDebugRule.ErrorReturn.
		if (fAttackTime <= 0)
			return CDebugRule.ErrorReturn( "Ani_Attack() fAttackTime is 0", false );

		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.ATTACK, nAttackNumber);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.ATTACK, nAttackNumber);
	
		if(AniData != null)
		{
            m_CurrentAttackAniName = AniData.m_ClipName;
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			// Stop rewinds the state, so a repeated attack restarts from its first frame.
			if(m_Ani.IsPlaying(m_CurrentAttackAniName) == true)
				m_Ani.Stop(m_CurrentAttackAniName);

			if (m_CurrentAttackAniName.Length > 0)
			{
				float fNewSpeed = 0;

				if (fAttackTime <= 0)
					fNewSpeed = m_Ani[m_CurrentAttackAniName].length;
				else
					fNewSpeed = m_Ani[m_CurrentAttackAniName].length / fAttackTime;

				m_Ani[m_CurrentAttackAniName].speed = fNewSpeed;
				m_Ani.CrossFade(m_CurrentAttackAniName, 0.0f);

				return true;
			}
		}
		else
		{
			CDebugRule.Error("Attack Number ( "+ nAttackNumber + ") is Unknown!!!!!!!!!!!!!!!!!!!!!!");
		}

		return false;
	}
    
	/// <summary>
	/// Ani_s the skill start.
	/// </summary>
	/// <returns><c>true</c>, if skill start was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	/// <param name="fCastTime">Cast time.</param>
	public bool Ani_SkillStart(ref WEAPON_INFO info, int num, float fCastTime)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_START, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_START, num);
		
		if(AniData != null)
		{
			float fNewSpeed = 0;

			// With no cast time the speed equals the clip length, for example 0.8. Otherwise
			// length 2.0 over a cast time of 4 gives speed 0.5, so the clip lasts as long as the
			// cast.
			if (fCastTime <= 0)
				fNewSpeed = m_Ani[AniData.m_ClipName].length;
			else
				fNewSpeed = m_Ani[AniData.m_ClipName].length / fCastTime;

			m_Ani[AniData.m_ClipName].speed = fNewSpeed;

			m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);

			m_Ani.CrossFade(AniData.m_ClipName, 0.0f);
			m_Ani.Play(AniData.m_ClipName);				

			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the skill start loop.
	/// </summary>
	/// <returns><c>true</c>, if skill start loop was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	public bool Ani_SkillStartLoop(ref WEAPON_INFO info, int num)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_STARTLOOP, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_STARTLOOP, num);
		
		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the skill invoke.
	/// </summary>
	/// <returns><c>true</c>, if skill invoke was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	public bool Ani_SkillInvoke(ref WEAPON_INFO info, int num)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_INVOKE, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_INVOKE, num);
		
		if(AniData != null)
		{
			if(m_ActorController != null)
			{
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			}

			m_Ani.CrossFade(AniData.m_ClipName, 0.0f);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Ani_s the skill invoke.
	/// </summary>
	/// <returns><c>true</c>, if skill invoke was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	/// <param name="fAniLength">Animation length.</param>
	public bool Ani_SkillInvoke(ref WEAPON_INFO info, int num, ref float fAniLength)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_INVOKE, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_INVOKE, num);

		if(AniData != null)
		{
			if(m_ActorController != null)
			{
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			}
			
			m_Ani.CrossFade(AniData.m_ClipName, 0.0f);

			// Reports the clip's length in seconds at normal speed; the state speed set elsewhere
			// does not change it.
			fAniLength = m_Ani[AniData.m_ClipName].length;

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Ani_s the skill invoke loop.
	/// </summary>
	/// <returns><c>true</c>, if skill invoke loop was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	public bool Ani_SkillInvokeLoop(ref WEAPON_INFO info, int num)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_INVOKE_LOOP, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_INVOKE_LOOP, num);
		
		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the skill complete.
	/// </summary>
	/// <returns><c>true</c>, if skill complete was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	public bool Ani_SkillComplete(ref WEAPON_INFO info, int num)
	{		
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_COMPLETE, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_COMPLETE, num);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ani_s the skill complete.
	/// </summary>
	/// <returns><c>true</c>, if skill complete was aned, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	/// <param name="num">Number.</param>
	/// <param name="fAniLength">Animation length.</param>
	public bool Ani_SkillComplete(ref WEAPON_INFO info, int num, ref float fAniLength)
	{		
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.SKILL_COMPLETE, num);

		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.SKILL_COMPLETE, num);

		if(AniData != null)
		{
			if(m_ActorController != null)
				m_ActorController.ChangeWeaponPosition(ref info, AniData.m_AniArmedType);
			
			m_Ani.CrossFade(AniData.m_ClipName);

			// Same output as the other overload: the unscaled clip length.
			fAniLength = m_Ani[AniData.m_ClipName].length;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Anies the work loop.
	/// </summary>
	/// <returns><c>true</c>, if work loop was aniced, <c>false</c> otherwise.</returns>
	/// <param name="info">Info.</param>
	public bool Ani_WorkLoop(ref WEAPON_INFO info)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(info.m_WeponType, AniType.WORK_LOOP, ANI.ANI_NUMBER1);
		AniClip AniData = AniClipInfo(info.m_WeponType, AniType.WORK_LOOP, ANI.ANI_NUMBER1);

		if(AniData != null)
		{
			// Work loop never repositions the weapon.
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
		}
		return false;
	}

    /// <summary>
    /// Anies the lazy.
    /// </summary>
    /// <returns><c>true</c>, if lazy was aniced, <c>false</c> otherwise.</returns>
    public bool Ani_Lazy()
    {
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.LAZY, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.LAZY, ANI.ANI_NUMBER1);
        if (AniData != null)
		{
			m_Ani.CrossFade(AniData.m_ClipName);
			return true;
        }
        return false;
    }
    
    /// <summary>
    /// Anies the wake up.
    /// </summary>
    /// <returns>The length of the wake up clip, or 0 if there is none.</returns>
    public float Ani_WakeUp()
    {
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.WAKE, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.WAKE, ANI.ANI_NUMBER1);
        if (AniData != null)
        {
			m_Ani.CrossFade(AniData.m_ClipName);
			// Returns the nominal clip length so the caller can wait for the wake-up to finish; it
			// returns 0 when there is no clip.
			return m_Ani[AniData.m_ClipName].length;
        }
        return 0.0f;
    }

	/// <summary>
	/// Anies the traning.
	/// </summary>
	public void Ani_Traning()
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.TRAINING, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.TRAINING, ANI.ANI_NUMBER1);
        if (AniData != null)
			m_Ani.CrossFade(AniData.m_ClipName);
	}

	/// <summary>
	/// Anies the up grading.
	/// </summary>
	public void Ani_UpGrading()
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.UPGRADE, ANI.ANI_NUMBER1);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.UPGRADE, ANI.ANI_NUMBER1);
        if (AniData != null)
			m_Ani.CrossFade(AniData.m_ClipName);
	}
	
	/// <summary>
	/// Anies the destroy.
	/// </summary>
	public void Ani_Destroy(int nNumber)
	{
		if(m_FaceAniAgent != null)
			m_FaceAniAgent.FaceAni(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.DESTROY, nNumber);

		AniClip AniData = AniClipInfo(WEAPON_ANI_TYPE.WAT_EMPTY_HAND, AniType.DESTROY, nNumber);
        if (AniData != null)
			m_Ani.Play(AniData.m_ClipName);
	}
}
