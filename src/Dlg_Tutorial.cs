/*
 * Runs a table-driven tutorial overlay. A tutorial index passed in UserData selects a
 * CTutorialData whose steps are played one at a time through SetTutorialStep. Show only raises
 * m_bReshow, and the next Update resets the talk boxes, helpers and focus, then starts at step 0.
 * Instant steps call straight into the next step; talk, pause and most focus steps stop and wait
 * for the next button, which a click or Escape uses to advance. Helper characters load
 * asynchronously and are cached by figure index, TutorialUnit objects register named focus targets
 * here, and the static CheckTutorial methods map game events to the tutorial that should open.
 */
using UnityEngine;
using System.Collections;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class Dlg_Tutorial : MyUIUnit_DLG
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy; TutorialUnit components register focus targets
    /// through it, so it is null until this dialog has started.
    /// </summary>
    public static Dlg_Tutorial This;

    public GameObject posLeft;
    public GameObject posRight;

    public GameObject talkBox_Left;
    public GameObject talkBox_Right;

    public UILabel textTalk_Left;
    public UILabel textTalk_Right;

    public UILabel textName_Left;
    public UILabel textName_Right;

    public TutorialBGMgr tutorialBgMgr;

    public GameObject nextButton;

    /// <summary>
    /// bHelperObjectLoad and loadingHelperObject track at most one helper being loaded; Update
    /// polls that object until all its parts are loaded.
    /// </summary>
    bool bHelperObjectLoad = false;
    GameObject loadingHelperObject = null;

    // String Focus Units.
    System.Collections.Hashtable m_StringFocusUnits = new System.Collections.Hashtable();

    // Cur Data.
    CTutorialData m_tutorialData = null;
    /// <summary>
    /// Index into m_tutorialData.stepList of the step now shown; Update re-runs this step once a
    /// helper finishes loading.
    /// </summary>
    int m_nStep = 0;
    /// <summary>
    /// Maps idxFigure to the loaded helper GameObject. Show_impl only hides these, so each figure
    /// is created once for the dialog's lifetime and reused by later tutorials.
    /// </summary>
    System.Collections.Hashtable m_mapHelpers = new System.Collections.Hashtable();

    // Re Tutorial.
    bool m_bReshow = false;

    ///////////////////////////////////////////////////////

    static string[] townMenuUnitIDs = new string[] {
        "TOWN_MENU_WING",
		"TOWN_MENU_POST",
		"TOWN_MENU_SHOP",
		"TOWN_MENU_HERO",
		"TOWN_MENU_REDESIGN",
		"TOWN_MENU_FRIEND",
		"TOWN_MENU_SETTING",
		"TOWN_MENU_INVENTORY"
    };


    /// <summary>
    /// Sets the static instance before any TutorialUnit can register, and parks the focus at its
    /// clear position.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        This = this;


        NGUITools.SetActive(tutorialBgMgr.gameObject, true);
        tutorialBgMgr.Clear();
    }

    void OnDestroy()
    {
        This = null;
    }

    /// <summary>
    /// UserData must hold a boxed uint tutorial index. A tutorial already saved as complete closes
    /// at once; otherwise the real setup is deferred to the next Update through m_bReshow.
    /// </summary>
    public override void Show()
    {
        base.Show();

        uint idxTutorial = (uint)UserData;
        if (UIHelper.IsCompleteTutorial(idxTutorial) == true)
        {
            Close();
            return;
        }


        // 리셋 데이터.
        m_bReshow = true;

        // 메인메뉴 확인.
        CheckMainMenu();
    }

    /// <summary>
    /// Escape acts like pressing the next button, so it does nothing while that button is hidden.
    /// </summary>
    public override void Escape()
    {
        OnClick_Next();
    }


    /// <summary>
    /// A duplicate name logs an error and keeps the first registered object.
    /// </summary>
    public void AddFocusUnit(string strName, GameObject go)
    {
        if (m_StringFocusUnits.Contains(strName) == true)
        {
            CDebugRule.Error("AddFocusUnit() UI : " + strName + "   Name : " + go.name);
            return;
        }

        m_StringFocusUnits.Add(strName, go);
    }

    /// <summary>
    /// Hashtable.Remove does nothing when the name is not registered.
    /// </summary>
    public void RemoveFocusUnit(string strName)
    {
        m_StringFocusUnits.Remove(strName);
    }

    /// <summary>
    /// Hides the talk boxes, next button, helpers and focus before loading step data. If the table
    /// has no entry for the index, the error is logged and no step runs.
    /// </summary>
    void Show_impl()
    {
        ClearTalkBox();
        ShowNextButton(false);
        
        HideHelpers();

        tutorialBgMgr.Clear();


        uint idxTutorial = (uint)UserData;
        if (UITableHelper.instance.LookupTutorialData(idxTutorial, ref m_tutorialData) == false)
        {
            CDebugRule.Error("idxTutorial : " + idxTutorial);
            return;
        }

        m_nStep = 0;
        SetTutorialStep(0);
    }

    void HideHelpers()
    {
        foreach(GameObject go in m_mapHelpers.Values)
        {
            NGUITools.SetActive(go, false);
        }
    }


    /// <summary>
    /// A pending reshow is handled first and returns early, so helper polling waits until the
    /// following frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (m_bReshow == true)
        {
            m_bReshow = false;
            
            Show_impl();
            return;
        }

        // The step that created the helper stopped without advancing; this waits until the actor
        // reports all parts loaded.
        if (bHelperObjectLoad == true)
        {
            GameObject objHelper = loadingHelperObject;
            GameActor helperActor = objHelper.GetComponent<GameActor>();
            if (helperActor.AllPartsLoadEnd == true)
            {
                // The helper takes the UI layer of posLeft and is reset to its parent's origin so
                // it shows up inside the dialog's view.
                NGUITools.SetLayer(helperActor.gameObject, posLeft.layer);

                helperActor.transform.localPosition = Vector3.zero;
                helperActor.transform.localScale = Vector3.one;
                helperActor.transform.localRotation = Quaternion.identity;

                CCustomData customData = objHelper.GetComponent<CCustomData>();
                NPC_STEP_DATA stepData = customData.UserData as NPC_STEP_DATA;
                // The key comes from the step data copied onto the object in CreateHelper;
                // Hashtable.Add throws if that figure index is already cached.
                m_mapHelpers.Add(stepData.idxFigure, objHelper);

                loadingHelperObject = null;
                // The flags are cleared before the step is re-run, so that step finds the helper
                // in m_mapHelpers and advances instead of calling CreateHelper again.
                bHelperObjectLoad = false;

                // 묶어 놓은 다음 스텝 다시 실행
                SetTutorialStep(m_nStep);
            }
        }
    }

    /// <summary>
    /// Plays the animation stored in the helper's own step data, and only when the helper is active
    /// and has an AnimationAgent child.
    /// </summary>
    public void HelperAni(GameObject go)
    {
        if (go != null && NGUITools.GetActive(go) == true)
        {
            CCustomData customData = go.GetComponent<CCustomData>();
            NPC_STEP_DATA stepData = customData.UserData as NPC_STEP_DATA;

            AnimationAgent agent = go.GetComponentInChildren<AnimationAgent>();
            if (agent != null)
            {
                agent.Animation_Play(stepData.aniType);
            }
        }
    }

    /// <summary>
    /// Returns early while another helper is loading. The step data is copied onto the new object
    /// so ShowHelper can later change its side and animation without touching the table's step.
    /// </summary>
    void CreateHelper(NPC_STEP_DATA npcStepData)
    {
        if (loadingHelperObject != null)
        {
            return;
        }


        GameObject objFigure = GameMain.ObjectFactory.CreateVisualCharacter(npcStepData.idxFigure);

        CDebugRule.Assert(string.Empty, objFigure != null);
        // The figure is parented to the left or right anchor given by the step's bLeft.
        objFigure.transform.parent = (npcStepData.bLeft == true) ? posLeft.transform : posRight.transform;

        CCustomData customData = objFigure.AddComponent<CCustomData>();
        NPC_STEP_DATA stepData = new NPC_STEP_DATA();
        stepData.CopyFrom(npcStepData);
        customData.UserData = stepData;


        loadingHelperObject = objFigure;
        bHelperObjectLoad = true;
    }

    /// <summary>
    /// Drops the step data so a later SetTutorialStep closes the dialog instead of continuing a
    /// hidden tutorial.
    /// </summary>
    void Clear()
    {
        m_nStep = 0;
        m_tutorialData = null;
    }

    public override void Hide()
    {
        Clear();

        base.Hide();
    }

    /// <summary>
    /// Acts only while the next button is visible, which prevents repeated advances. When
    /// NEXT_MISSION has set m_bReshow, advancing is skipped because Update restarts with the new
    /// tutorial.
    /// </summary>
    void OnClick_Next()
    {
        if (IsShowNextButton() == true)
        {
            ShowNextButton(false);
            ClearTalkBox();

            if (m_bReshow == false)
            {
                NextTutorialStep();
            }
        }
    }

    /// <summary>
    /// The message index is resolved to text and written only into the box on the chosen side; the
    /// other box stays hidden.
    /// </summary>
    void OpenTalkBox(bool bLeft, uint idxMessage)
    {
        if (bLeft == true)
        {
            textTalk_Left.text = UIHelper.STR(idxMessage);
        }
        else
        {
            textTalk_Right.text = UIHelper.STR(idxMessage);
        }

        ShowTalkBox(bLeft);
    }


    void NextTutorialStep()
    {
        SetTutorialStep(m_nStep + 1);
    }

    /// <summary>
    /// Dispatches a single step. Steps that need no input call NextTutorialStep, which re-enters
    /// this method, so a run of instant steps completes within one call. Null data or an index past
    /// StepCount closes the dialog; for example, with 5 steps, asking for step 5 closes it.
    /// </summary>
    void SetTutorialStep(int nStep)
    {
        // 더 이상 진행할 스텝이 없으면 튜토리얼 종료.
        if (m_tutorialData == null || nStep >= m_tutorialData.StepCount)
        {
            Close();
            return;
        }


        m_nStep = nStep;
        CTutorialStep step = m_tutorialData.stepList[nStep];

        switch (step.stepType)
        {
            // Returns the UI to the main dialog and continues at once.
            case TUTORIAL_STEP_TYPE.UI_CLEAR:
                DlgMgr.instance.OpenMainDlg();
                NextTutorialStep();
                break;
            case TUTORIAL_STEP_TYPE.FOCUS_CLEAR:
                tutorialBgMgr.Clear();
                NextTutorialStep();
                break;

            case TUTORIAL_STEP_TYPE.HELPER:
            case TUTORIAL_STEP_TYPE.NPC:
                NPC_STEP_DATA npcStepData = null;
                // HELPER steps carry only a bool for visibility, so the figure, left side and talk
                // animation are fixed here to build an equivalent NPC step.
                if (step.stepType == TUTORIAL_STEP_TYPE.HELPER)
                {
                    // 이쪽으로 들어오면 이전 데이터 형식.
                    // 호환을 맞추기 위해서 강제로 만든다.
                    npcStepData = new NPC_STEP_DATA();
                    npcStepData.idxFigure = 2;  // 엔진.
                    npcStepData.bLeft = true;   // 왼쪽.
                    npcStepData.aniType = AniType.TALK; // 말하는 애니.
                    npcStepData.bShow = (bool)step.Data;
                }
                else
                {
                    // new
                    npcStepData = (NPC_STEP_DATA)step.Data;
                }

                // 생성 안되있으면 만들게.
                if (m_mapHelpers.Contains(npcStepData.idxFigure) == false)
                {
                    // Breaks without advancing; Update re-runs this same step once the helper has
                    // loaded.
                    CreateHelper(npcStepData);
                    break;
                }

                // 만들어져 있으면.
                // 보여주기.
                GameObject objHelper = m_mapHelpers[npcStepData.idxFigure] as GameObject;

                bool bShow = npcStepData.bShow;
                // A cached helper is shown or hidden immediately and the tutorial moves on without
                // waiting for input.
                ShowHelper(objHelper, npcStepData.aniType, npcStepData.bLeft, bShow);

                // 다음으로.
                NextTutorialStep();
                break;

            // Switches UserData to another tutorial index and does not advance. The next Update
            // runs Show_impl, which starts that tutorial at step 0.
            case TUTORIAL_STEP_TYPE.NEXT_MISSION:
                {
                    uint idxTutorial = (uint)step.Data;
                    UserData = idxTutorial;

                    // 튜토리얼 다시 시작.
                    m_bReshow = true;
                }
                break;

            case TUTORIAL_STEP_TYPE.TALK:
            case TUTORIAL_STEP_TYPE.TALK_RIGHT:
                {
                    uint idxMessage = (uint)step.Data;
                    // TALK uses the left box and TALK_RIGHT the right one; both then wait for the
                    // next button.
                    OpenTalkBox(step.stepType == TUTORIAL_STEP_TYPE.TALK, idxMessage);

                    // 계속 버튼 보이기.
                    ShowNextButton(true);
                }
                break;

            case TUTORIAL_STEP_TYPE.PAUSE:
                // 이동 버튼 표시.
                ShowNextButton(true);
                break;

            // In test mode the focus is skipped and only the next button is shown. Otherwise the
            // step data is an int cast to a role type, which the focus manager looks up in the
            // land's units.
            case TUTORIAL_STEP_TYPE.FOCUS_ROLE_TYPE:
                ////////////////////////////////////////////////////////////////////////////////
                // 포커스.
                ////////////////////////////////////////////////////////////////////////////////
                // 테스트 코드.
                if (NGUI_Main.IsTest == true)
                {
                    ShowNextButton(true);
                    break;
                }
                // 테스트 코드.
                ////////////////////////////////////////////////////////////////////////////////

                UNIT_ROLE_TYPE unitType1 = (UNIT_ROLE_TYPE)((int)step.Data);
                tutorialBgMgr.SetPosition(unitType1);

                // 이동 버튼 표시.
                ShowNextButton(true);
                break;

            // Opens the dialog for the unit with this role and advances without waiting.
            case TUTORIAL_STEP_TYPE.FOCUS_ROLE_TYPE_CLICK:
                ////////////////////////////////////////////////////////////////////////////////
                // 포커스.
                ////////////////////////////////////////////////////////////////////////////////
                // 테스트 코드.
                if (NGUI_Main.IsTest == true)
                {
                    ShowNextButton(true);
                    break;
                }
                ////////////////////////////////////////////////////////////////////////////////
                // 테스트 코드.

                tutorialBgMgr.Clear();

                UNIT_ROLE_TYPE unitType2 = (UNIT_ROLE_TYPE)((int)step.Data);
                UIOpenHelper.OpenDlgByUnit(unitType2);

                NextTutorialStep();
                break;

            // The uint step data selects a unit by index for the focus arrow.
            case TUTORIAL_STEP_TYPE.FOCUS_UNIT_ITEM:
                ////////////////////////////////////////////////////////////////////////////////
                // 포커스.
                ////////////////////////////////////////////////////////////////////////////////
                // 테스트 코드.
                if (NGUI_Main.IsTest == true)
                {
                    ShowNextButton(true);
                    break;
                }
                ////////////////////////////////////////////////////////////////////////////////
                // 테스트 코드.

                uint index1 = (uint)step.Data;
                tutorialBgMgr.SetPosition(index1);

                // 이동 버튼 표시.
                ShowNextButton(true);
                break;

            // Unlike the other focus-click steps, this one has no test-mode branch.
            case TUTORIAL_STEP_TYPE.FOCUS_UNIT_ITEM_CLICK:
                tutorialBgMgr.Clear();

                uint index3 = (uint)step.Data;
                UIOpenHelper.OpenDlgByUnit2(index3);

                NextTutorialStep();
                break;

            // These step types only wait for the next button.
            case TUTORIAL_STEP_TYPE.FOCUS_UNIT_NUMBER:
            case TUTORIAL_STEP_TYPE.BUTTON_CLICK:
                // 이동 버튼 표시.
                ShowNextButton(true);
                break;

            case TUTORIAL_STEP_TYPE.FOCUS_UNIT:
                // 유저 유닛 포커스.
                GameObject targetUnit = null;
                string strFocusUnitID = (string)step.Data;
                // An unregistered ID logs an error and leaves the focus where it was, but the next
                // button still appears so the tutorial can go on.
                if (LookupFocusUnit(strFocusUnitID, ref targetUnit) == true)
                {
                    Transform posTargetUnit = targetUnit.transform;
                    tutorialBgMgr.SetPosition(posTargetUnit.position);
                }

                // 이동 버튼 표시.
                ShowNextButton(true);
                break;

            case TUTORIAL_STEP_TYPE.FOCUS_UNIT_CLICK:
                // 유저 유닛 클릭.
                GameObject targetToClick = null;

                tutorialBgMgr.Clear();

                string strFocusUnitClick = (string)step.Data;
                // A registered target gets an OnClick message as if the user had tapped it, and
                // the tutorial advances. If none is found, the next button lets the user continue
                // by hand.
                if (LookupFocusUnit(strFocusUnitClick, ref targetToClick) == true)
                {
                    // 찾은 유닛 클릭발생.
                    targetToClick.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

                    NextTutorialStep();
                }
                else
                {
                    // 이동 버튼 표시.
                    ShowNextButton(true);
                }
                break;
            // Saves completion, outside test mode, and closes.
            case TUTORIAL_STEP_TYPE.TUTORIAL_FINISH:
                // 튜토리얼 종료.
                Tutorial_Finish();
                break;

            case TUTORIAL_STEP_TYPE.RETURN_TOWN:
                // Opens the return-to-town message box and then waits for the next button.
                UIOpenHelper.OpenMB_ReturnTown_WorldMap();
                ShowNextButton(true);
                break;

            case TUTORIAL_STEP_TYPE.ESCAPE_UI:
                DlgMgr.instance.BackMenu();
                NextTutorialStep();
                break;

            case TUTORIAL_STEP_TYPE.OPEN_UI:
                OPEN_UI_CONFIG OPEN_UI_Config = (OPEN_UI_CONFIG)step.Data;
                // A tabIndex of 0 leaves the shortcut tab index unchanged before the unit opens.
                if (OPEN_UI_Config.tabIndex != 0)
                {
                    UIHelper.ShortcutData_TabIndex = OPEN_UI_Config.tabIndex;
                }
                DlgMgr.instance.OpenUnit(OPEN_UI_Config.unitID, null);
                NextTutorialStep();
                break;

			// Defers the advance by one frame through the coroutine below.
			case TUTORIAL_STEP_TYPE.SKIP:
				StartCoroutine(SkipFrame());
				break;
        }
    }
	
	IEnumerator SkipFrame()
	{
		yield return null;
		NextTutorialStep();
	}

    /// <summary>
    /// The active state of nextButton doubles as the flag for whether the current step is waiting
    /// for input.
    /// </summary>
    bool IsShowNextButton()
    {
        return NGUITools.GetActive(nextButton);
    }

    void ShowNextButton(bool bShow)
    {
        NGUITools.SetActive(nextButton, bShow);
    }

    void ShowTalkBox(bool bLeft)
    {
        if (bLeft == true)
        {
            NGUITools.SetActive(talkBox_Left, true);
        }
        else
        {
            NGUITools.SetActive(talkBox_Right, true);
        }
    }

    void ClearTalkBox()
    {
        NGUITools.SetActive(talkBox_Left, false);
        NGUITools.SetActive(talkBox_Right, false);
    }

    /// <summary>
    /// Hiding only deactivates the helper. When it is shown on a different side, the stored bLeft
    /// is updated and the object is reparented to that anchor at zero position, so later steps
    /// compare against the new side. The name label is written on the side where the helper now
    /// stands.
    /// </summary>
    void ShowHelper(GameObject helperObject, AniType aniType, bool bLeft, bool bShow)
    {
        NGUITools.SetActive(helperObject, bShow);
        if (bShow == true)
        {
            CCustomData customData = helperObject.GetComponent<CCustomData>();
            NPC_STEP_DATA stepData = customData.UserData as NPC_STEP_DATA;

            if (stepData.bLeft != bLeft)
            {
                stepData.bLeft = bLeft;

                // 다른곳에 있으면 다시 부모 갱신.
                NGUITools.ChangeParent_PositionSetZero(helperObject, bLeft ? posLeft : posRight);
            }

            stepData.aniType = aniType;
            HelperAni(helperObject);

            if (bLeft == true)
            {
                textName_Left.text = UIHelper.STR(stepData.idName);
            }
            else
            {
                textName_Right.text = UIHelper.STR(stepData.idName);
            }
        }
    }

    /// <summary>
    /// Completion is saved only outside test mode, so test runs can repeat a tutorial.
    /// </summary>
    void Tutorial_Finish()
    {
        if (NGUI_Main.IsTest == false)
        {
            uint idxTutorial = (uint)UserData;
            UIHelper.SaveTutorialComplete(idxTutorial);
        }

        Close();
    }

    /// <summary>
    /// Opens the town menu bar fully when it exists and is collapsed.
    /// </summary>
    void CheckMainMenu()
    {
        if (View_TownMenuBar.instance != null && View_TownMenuBar.instance.IsBigMenu == false)
        {
            View_TownMenuBar.instance.OpenMenu(true);
        }
    }

    /// <summary>
    /// Writes go only on success; a missing ID logs an error and returns false.
    /// </summary>
    bool LookupFocusUnit(string strUnitID, ref GameObject go)
    {
        if (m_StringFocusUnits.Contains(strUnitID) == true)
        {
            go = m_StringFocusUnits[strUnitID] as GameObject;
            return true;
        }

        CDebugRule.Error("TutorialUnit Error!!! ID : " + strUnitID);
        return false;
    }

    bool IsTownMenuUnitID(string strUnitID)
    {
        return (System.Array.IndexOf<string>(townMenuUnitIDs, strUnitID) == -1) == false;
    }


    #region Static Interface

    // 튜토리얼 체크.
    ////////////////////////////////////////////////////////////////////////////////
    public static bool CheckTutorial(CClientMissionInventory rMissionInventory)
    {
        // Every static check returns false without opening anything outside live mode or before
        // the tables are ready.
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (rMissionInventory == null)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }


        // Stops at the first mission that opens a tutorial, so only one opens per call.
        foreach (CClientMission rMission in rMissionInventory.IterateContent())
        {
            if (CheckTutorial(rMission) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The mission, area and UI variants do not check completion here; Show closes a completed
    /// tutorial right after it opens.
    /// </summary>
    public static bool CheckTutorial(CClientMission rMission)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        if (UITableHelper.instance.LookupMissionBeginToTutorial(rMission.MissionIndex, ref idxTutorial) == true)
        {
            UIOpenHelper.OpenTutorial(idxTutorial, true);
            return true;
        }

        return false;
    }

    public static bool CheckTutorial(uint idxArea)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Looks up the tutorial tied to entering this area.
        if (UITableHelper.instance.LookupTutorial_EnterArea(idxArea, ref idxTutorial) == true)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    public static bool CheckTutorial(UI_UNIT_ID idUI)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Looks up the tutorial tied to opening this UI unit.
        if (UITableHelper.instance.LookupTutorial_OpenUI(idUI, ref idxTutorial) == true)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    public static bool CheckTutorial_ItemGain(uint idxItem)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }


        // The same item index can map to different tutorials in town and in the dungeon. Completed
        // tutorials are filtered out before opening, so this returns false for them.
        TUTORIAL_START_TYPE startType = (NGUI_Main.Instance.PageController.IsTown() == true) ? TUTORIAL_START_TYPE.ITEM_INDEX_GAIN_TOWN : TUTORIAL_START_TYPE.ITEM_INDEX_GAIN_DUNGEON;
        uint idxTutorial = 0;
		if (UITableHelper.instance.TutorialDataTable.Lookup(startType, idxItem, out idxTutorial) == true && 
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
		{
			UIOpenHelper.OpenTutorial(idxTutorial);
			return true;
		}
		
		return false;
    }

    public static bool CheckTutorial_ItemRankGain(ITEM_RANK_TYPE eRankType)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        // Normal-rank items never start a tutorial.
        if (eRankType == ITEM_RANK_TYPE.IRT_NORMAL)
        {
            return false;
        }

        TUTORIAL_START_TYPE startType = (NGUI_Main.Instance.PageController.IsTown() == true) ? TUTORIAL_START_TYPE.ITEM_RANK_GAIN_TOWN : TUTORIAL_START_TYPE.ITEM_RANK_GAIN_DUNGEON;

        uint idxTutorial = 0;
        if (UITableHelper.instance.TutorialDataTable.Lookup(startType, eRankType, out idxTutorial) == true &&
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 아이템 획득.
    public static bool CheckTutorial_GachaItemOpen(uint idxGacha)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        // The lookup key is the gacha box's type, not the gacha index itself.
        GACHA_TYPE gachaBoxType = UITableHelper.instance.GetGachaBoxType(idxGacha);
        TUTORIAL_START_TYPE startType = (NGUI_Main.Instance.PageController.IsTown() == true) ? TUTORIAL_START_TYPE.GACHA_ITEM_OPEN_TOWN : TUTORIAL_START_TYPE.GACHA_ITEM_OPEN_DUNGEON;

        uint idxTutorial = 0;
        if (UITableHelper.instance.TutorialDataTable.Lookup(startType, gachaBoxType, out idxTutorial) == true &&
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 캐쉬팝업.
    public static bool CheckTutorial_CachPopup(Dlg_CashShop.Type eCashShopType)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Keyed by the cash shop type under the POPUP_CASH start type.
        if (UITableHelper.instance.TutorialDataTable.Lookup(TUTORIAL_START_TYPE.POPUP_CASH, eCashShopType, out idxTutorial) == true &&
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 몬스터 첫리젠.
    public static bool CheckTutorial_MobRegen(uint idxKind)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Keyed by monster kind under MOB_REGEN; a completed tutorial is not opened again.
        if (UITableHelper.instance.TutorialDataTable.Lookup(TUTORIAL_START_TYPE.MOB_REGEN, idxKind, out idxTutorial) == true && 
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 몬스터 첫죽음.
    public static bool CheckTutorial_MobDead(uint idxKind)
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Same as the regen check but under MOB_DEAD.
        if (UITableHelper.instance.TutorialDataTable.Lookup(TUTORIAL_START_TYPE.MOB_DEAD, idxKind, out idxTutorial) == true && 
            UIHelper.IsCompleteTutorial(idxTutorial) == false)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 아이템 획득 이벤트.
    public static void OnItemGain(CClientItem rItem)
    {
        // Both checks run even when the first one opens a tutorial.
        CheckTutorial_ItemGain(rItem.ItemIndex);
        CheckTutorial_ItemRankGain(rItem.RankType);
    }

    public static bool CheckTutorial_TEST()
    {
        if (NGUI_Main.IsLive == false)
        {
            return false;
        }

        if (UITableHelper.instance.IsAllReadyTable == false)
        {
            return false;
        }

        uint idxTutorial = 0;
        // Uses the fixed key 0 under the TEST start type.
        if (UITableHelper.instance.TutorialDataTable.Lookup(TUTORIAL_START_TYPE.TEST, 0, out idxTutorial) == true)
        {
            UIOpenHelper.OpenTutorial(idxTutorial);
            return true;
        }

        return false;
    }

    // 튜토리얼 체크.
    ////////////////////////////////////////////////////////////////////////////////
    #endregion
}
