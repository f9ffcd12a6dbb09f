/*
 * Plays a short celebration scene for a hero: dungeon clear, level-up, recruit, upgrade or random
 * recruit. Show reads a Config from UserData and finds the hero's kind, class and gender, either
 * from the land's avatar inventory or, for RandomRecruit, from the avatar data table. It then
 * spawns the visual character under posHero. Update polls until the character's parts have loaded,
 * places it, plays its body animation and starts the UI animation for the open type. When that
 * animation ends, AnimationEnd closes the dialog or opens the talk box, and OnMessageOver later
 * closes it or moves on to the upgrade popup. Hide sends the recruit request for random recruits
 * and destroys the spawned character.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;
using ION.Share;

//=====================================================
public class Dlg_HeroEffect : MyUIUnit_DLG
{
    /// <summary>
    /// Values are used directly as indexes into animation_select and heroAniType, so the order here
    /// must match both arrays; for example Upgrade is 3, which picks "hero_state_Upgrade" and
    /// AniType.WIN, and a new value needs an entry in each array.
    /// </summary>
    public enum Type
    {
        DungeonClear,           // 던전 완료
        Levelup,                // 레벨업 되었을때
        Recruit,                // 영웅 영입
        Upgrade,                // 업그레이드 되었을때
        RandomRecruit,          // 임시 랜덤 영입
    }

    /// <summary>
    /// Passed in through UserData; for every type except RandomRecruit, idHero is looked up in the
    /// land's avatar inventory to find the hero shown.
    /// </summary>
    public class Config
    {
        public Type           eType;
        public CSimulationIdentity  idHero;
    }

    /// <summary>
    /// Used when eType is RandomRecruit: idxKind selects the avatar data row, and rItemBundle
    /// supplies the wing item index and level that Hide sends with the recruit request.
    /// </summary>
    public class Config_RandomRecruit : Config
    {
        public uint   idxKind;
        public CAvatarAbilityData rAbilityData;
        public CItemBundle          rItemBundle = null;
    }
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 다시 그려질 오브젝트
    /// </summary>
    public GameObject posHero;
    public AnimationAgent aniAgent;                             //!< 캐릭터 애니매이션 에이전트
    public ClickableTalkBox groupTalkBox;                       //!< 레벨업 멘트 출력 박스

    /// <summary>
    /// Read only when NGUI_Main.IsTest is true, in place of the real kind index in Show,
    /// OpenTalkBox and OpenPopup_Upgrade.
    /// </summary>
    public int            testKindIndex;

    /// <summary>
    /// Set by CreateHero and cleared by Update once loading finishes; while it is true, Update
    /// checks the character every frame.
    /// </summary>
    private bool          bHeroObjectLoad = false;
    private GameObject    heroObject = null;

    private Type                        m_OpenType = Type.DungeonClear;
    private CSimulationIdentity         m_selectedTargetID = null;
    private CClientAvatar               m_TargetHero = null;

    /// <summary>
    /// Kind and wing item choose the actor text row and actor name; gender chooses the voice clip
    /// in AnimationEnd.
    /// </summary>
    uint m_idxKind = 0;
    CLASS_TYPE m_eClassType = CLASS_TYPE.CLASS_QUESTER;
    CItemBundle m_rWingItem = null;
    GENDER_TYPE m_eGenderType = GENDER_TYPE.GENDER_MALE;

    /// <summary>
    /// Indexed by (int)m_OpenType, one entry per Type value.
    /// </summary>
    private string[] animation_select = new string[] { "hero_state_DungeonClear", "hero_state_Levelup",
                                                       "hero_state_Scout", "hero_state_Upgrade",
                                                       "hero_state_gamble" };

    /// <summary>
    /// Body animation per Type value; RandomRecruit is the only type that uses IDLE.
    /// </summary>
    private AniType[] heroAniType = new AniType[] { AniType.WIN ,AniType.WIN ,AniType.WIN ,AniType.WIN,AniType.IDLE };
    //-------------------------------------------------------------------------------------------------------
    //!< Init
    protected override void Start()
    {
        base.Start();
        // The end of the UI animation drives the rest of the flow: talk box, voice, or closing.
        aniAgent.animationEndDelegate = AnimationEnd;
    }
    //-------------------------------------------------------------------------------------------------------
    //!< Show
    public override void Show ()
    {
        base.Show ();

        NGUITools.SetActive(aniAgent.gameObject, true);
        // Hidden on every Show so the talk box appears only after the animation has ended.
        NGUITools.SetActive(groupTalkBox.gameObject, false);

        if (NGUI_Main.IsTest == false)
        {
            Config rConfig = (Config)UserData;

            m_OpenType = rConfig.eType;

            if (m_OpenType != Type.RandomRecruit)
            {
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                // On a failed lookup the method returns before CreateHero, so no character is
                // spawned and no animation starts.
                if (rLand.AvatarInventory.LookupContent(rConfig.idHero, out m_TargetHero) == false)
                {
                    CDebugRule.Error();
                    return;
                }

                m_idxKind = m_TargetHero.KindIndex;
                m_eClassType = m_TargetHero.ClassType;
                m_eGenderType = m_TargetHero.GenderType;
                // A null wing item makes the actor name lookups below use item index 0.
                m_rWingItem = null;
            }
            else
            {
                Config_RandomRecruit rRandomConfig = rConfig as Config_RandomRecruit;

                m_idxKind = rRandomConfig.idxKind;
                m_rWingItem = rRandomConfig.rItemBundle;

                // No owned avatar exists yet, so class and gender come from the avatar data table
                // row for idxKind.
                CAvatarData temp = null;
                if (UITableHelper.instance.AvatarDataTable.LookupData(m_idxKind, ref temp) == false)
                {
                    CDebugRule.Error();
                    return;
                }

                m_eClassType = temp.ClassType;
                m_eGenderType = temp.GenderType;
            }
        }
        else
        {
            m_TargetHero = null;

            // Test mode always behaves as a level-up, using testKindIndex.
            m_OpenType = Type.Levelup;

            m_idxKind = (uint)testKindIndex;
            m_eClassType = CLASS_TYPE.CLASS_ARCHER;
        }

        // Normally the UI animation waits in Update for the character to load; test mode spawns
        // nothing and starts the animation at once.
        if (NGUI_Main.IsTest == false)
        {
            CreateHero(m_TargetHero);
        }
        else
        {
            Start_Ani();
        }
        
        
        // The level-up system message needs a real hero, so it is skipped in test mode, where
        // m_TargetHero is null.
        if (m_OpenType == Type.Levelup
            && NGUI_Main.IsTest == false)
        {
            string levelupMessage = MessageBoxMgr.GetLevelupMessage(m_TargetHero);
            Mgr_SystemMessage.SM(levelupMessage);
        }
    }
    //-------------------------------------------------------------------------------------------------------
    public override void Hide ()
    {
        base.Hide();

        switch(m_OpenType)
        {            
            // Only a random recruit has a side effect on closing: the recruit request with kind
            // index, wing item index and level is sent once the scene has played. Clear then runs
            // for every type.
            case Type.RandomRecruit:
                if (CClientSimulationComponent.Instance.SendAvatarRecruit(m_idxKind, m_rWingItem.ItemIndex, m_rWingItem.Level) == false)
                {
                    CDebugRule.Error();
                }
                break;
        }
        Clear();
    }
    //-------------------------------------------------------------------------------------------------------
    protected override void Update()
    {
        base.Update();


        if (bHeroObjectLoad)
        {
            GameActor rGameActor = heroObject.GetComponent<GameActor>();

            if (rGameActor.AllPartsLoadEnd)
            {
                // Moves the whole character hierarchy onto posHero's layer so it renders with this
                // UI.
                NGUITools.SetLayer(heroObject, posHero.layer);

                // Resets the transform relative to posHero, its new parent, so the model sits
                // exactly at the anchor.
                heroObject.transform.localPosition = Vector3.zero;
                heroObject.transform.localScale = Vector3.one;
                heroObject.transform.localRotation = Quaternion.identity;

                AnimationAgent rAnimationAgent = heroObject.GetComponentInChildren<AnimationAgent>();
                rAnimationAgent.Animation_Play(heroAniType[(int)m_OpenType]);

                // Cleared before Start_Ani so this setup runs only once per spawned character.
                bHeroObjectLoad = false;

                Start_Ani();
            }
        }
    }
    //-------------------------------------------------------------------------------------------------------
    private void Start_Ani()
    {
        // For example RandomRecruit is 4, which selects "hero_state_gamble".
        string aniName = animation_select[(int)m_OpenType];
        aniAgent.UIAnimation_Play(aniName);
    }
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 캐릭터를 만듬
    /// </summary>
    private void CreateHero(CClientAvatar rHero)
    {        
        // Parts finish loading later; Update waits for GameActor.AllPartsLoadEnd before
        // positioning and animating.
        heroObject = GameMain.ObjectFactory.CreateVisualCharacter(rHero);        
        CDebugRule.Assert("", heroObject != null);

        heroObject.transform.parent = posHero.transform;
        bHeroObjectLoad = true;
    }
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 캐릭터를 눕힘
    /// </summary>
    void Clear()
    {
        // In test mode no character is created, so heroObject can still be null here.
        if (heroObject != null)
        {
            DestroyObject(heroObject);
        }
    }
    //-------------------------------------------------------------------------------------------------------
    void AnimationEnd(string aniName)
    {
        // Ignores animation end events that arrive after the dialog has been hidden.
        if (IsShow == false)
            return;

        CDebugRule.Log(LOG_TYPE.DEBUG, "AnimationEnd : " + aniName);

        // A random recruit skips the talk box and closes straight away, and Hide then sends the
        // recruit request.
        if (m_OpenType == Type.RandomRecruit)
        {
            Close();
            return;
        }

        OpenTalkBox(m_OpenType);

        // The same level-up voice clips play for every type that reaches here, chosen only by
        // gender.
        if (m_eGenderType == GENDER_TYPE.GENDER_MALE)
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Male/Voice_Levelup_Male");
        }
        else
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Female/Voice_Levelup_Female");
        }
    }
    //-------------------------------------------------------------------------------------------------------
    void OpenTalkBox(Type openType)
    {
        Mgr_SystemMessage.Accelerate();

        NGUITools.SetActive(groupTalkBox.gameObject, true);

        CActorText rData = null;
        uint rActorKind = m_idxKind;
        if (NGUI_Main.IsTest)
        {
            rActorKind = (uint)testKindIndex;
        }
                
        // When the actor text table has no row for the kind, SetData is not called for this
        // showing.
        if (UITableHelper.instance.ActorTextTable.LookupData(rActorKind, ref rData))
        {
            switch (openType)
            {
                   
                // Recruit falls through to Upgrade, so both show the whole recruit talk list.
                // DungeonClear has no case here.
                case Type.Recruit:

                case Type.Upgrade:
                    {
                        string[] aryTalk = rData.ListRecruitTalk.ToArray();
                        string actorName = UITableHelper.instance.GetActorName(rActorKind, (m_rWingItem != null) ? m_rWingItem.ItemIndex : 0);
                        groupTalkBox.SetData(actorName, aryTalk);
                    }
                    break;

                case Type.Levelup:
                    {
                        // 랜덤으로 하나의 문장을 실제로 보여준다. 그 이유는 문장이 많을경우 산만하기 때문에.
                        string[] aryTalk = new string[1];
                        int nMessageMaxCount = rData.ListLevelUp.Count;
                        CDebugRule.Assert("", nMessageMaxCount > 0);
                        // Random.Range with int arguments excludes the maximum; with three lines
                        // the index is 0, 1 or 2.
                        int nUseIndex = Random.Range(0, nMessageMaxCount);
                        aryTalk[0] = rData.ListLevelUp[nUseIndex];

                        string actorName = UITableHelper.instance.GetActorName(rActorKind, (m_rWingItem != null) ? m_rWingItem.ItemIndex : 0);
                        groupTalkBox.SetData(actorName, aryTalk);
                    }
                    break;
            }
        }
    }
    //-------------------------------------------------------------------------------------------------------
    void OnMessageOver ()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnMessageOver()");

        NGUITools.SetActive(groupTalkBox.gameObject, false);

        // Once the talk box is done, Upgrade goes on to the upgrade popup and every other type
        // simply closes.
        switch (m_OpenType)
        {      
            case Type.Upgrade:
                OpenPopup_Upgrade();
                break;
            default:
                Close();                     // 다이얼로그 스스로 닫혀야 합니다.
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 업그레이드 UI 열기
    /// </summary>
    void OpenPopup_Upgrade()
    {
        uint nowKindIndex;
        // Falls back to testKindIndex when there is no real hero, as in test mode.
        if (m_TargetHero != null)
        {
            nowKindIndex = m_TargetHero.KindIndex;
        }
        else
        {
            nowKindIndex = (uint)testKindIndex;
        }

        // The dialog closes before the upgrade popup opens, so the two are not shown together.
        Close();
        UIOpenHelper.OpenPopup_AvatarUpgrad(nowKindIndex);
    }
}
