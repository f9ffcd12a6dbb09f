/*
 * Drives the player's hero on the client. It turns mouse or touch input into clicks, camera
 * drag-panning and zoom, and sends clicks on the ground, actors or items to movement, targeting,
 * combat and item pickup. Each frame, Update passes input through LButtonDownEvent, LButtonUpEvent
 * and UpdateControl. A press released within 0.3 seconds counts as a click and is raycast into
 * ClickHitCheck. Overrides of the base move, action and skill methods add a move-cursor decal,
 * switch auto-hunting off, and raise skill-reservation delegates. A static field exposes the last
 * awakened instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using UnityEngine;
using ION.Simulation;
using static ION.Rule.GameRule;
public class ActorController_Hero : ActorController_AI
{
    // 마우스 커서 오브젝트
    private GameObject m_MoveCursorObject = null;

    // NGUI Control
    private CameraControl m_CameraControl = null;
    /// <summary>
    /// Set in Start to the single bit of the "NGUI" layer.
    /// </summary>
    private static int ms_UIClickMask = 0;

    // 체킹 관련 변수.
    private bool m_bUICheck = true;
    public bool UICheck { get { return m_bUICheck; } set { m_bUICheck = value; } }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    // Terrain에 클릭 체킹을 위한 레이어 마스크
    private static int ms_ClickMask = 0;

    // 오토 기능 관련
    protected bool m_bAutoHunting = false;
    /// <summary>
    /// Setting the same value again does nothing. On a real change, turning it on picks which race
    /// is banned from auto-hunting, and both directions refresh the dungeon main dialog. DoDie,
    /// AllStop, application pause, a successful DoMovePoint and non-combat DoMoveTarget calls all
    /// switch it off. AI_NotCombatMode reads it to decide whether to search for enemies.
    /// </summary>
    public bool AutoHunting
    {
        get { return m_bAutoHunting; }
        set
        {
            if (m_bAutoHunting != value)
            {
                m_bAutoHunting = value;

                // Only assigned when switching on with an area present. Switching off leaves the
                // banned race as it was.
                if (m_bAutoHunting == true && SimulationComponent.Area != null)
                {
                    if (SimulationComponent.Area.IsPlayerKill == true)
                    {
                        m_BanAutoHuntingRaceType = ION.Rule.RACE_TYPE.RACE_TOWER;
                    }
                    else
                    {
                        m_BanAutoHuntingRaceType = ION.Rule.RACE_TYPE.RACE_UNKNOWN;
                    }
                }

                if (DlgMgr.instance != null)
                    DlgMgr.instance.Refresh(UI_UNIT_ID.Dlg_DungeonMain);
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    // Controller 가져오기
    private static ActorController_Hero ms_Controller = null;
    /// <summary>
    /// Awake assigns it and OnDestroy clears it. With two heroes, the later Awake wins, and
    /// destroying either one clears it.
    /// </summary>
    public static ActorController_Hero Controller
    {
        get { return ms_Controller; }
        set { ms_Controller = value; }
    }


    // Event
    public delegate void DelegateSKillReserved(CSimulationIdentity Self);
    /// <summary>
    /// Raised through OnSkillReserved from OnChangeAction, DoSkillMove and DoSkillStart, always
    /// with the skill's identity.
    /// </summary>
    public DelegateSKillReserved OnSKillReserved_Delegate;

    public delegate void DelegateReservedSkillUse(CSimulationIdentity Self);
    /// <summary>
    /// Raised by DoSkillInvoke before the base invoke runs.
    /// </summary>
    public DelegateReservedSkillUse OnReservedSkillUse_Delegate;

    public delegate void DelegateReservedSkillRelease();
    /// <summary>
    /// Raised by OnChangeAction when a skill action is replaced by an action of a different type.
    /// </summary>
    public DelegateReservedSkillRelease OnReservedSkillRelease_Delegate;

    // 마우스 클릭 체킹 관련 변수들.
    #region 클릭관련
    bool m_bLButtonDownClickChecking = false;
    /// <summary>
    /// Uses wall-clock DateTime, so Unity's time scale does not stretch the click window.
    /// </summary>
    DateTime m_LButtonDownTimeForClickCheck = DateTime.Now;
    /// <summary>
    /// Holds the screen position seen in the last UpdateControl while held, and serves as the start
    /// point of each drag-pan step.
    /// </summary>
    Vector3 m_LButtonPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Fixed at the moment of the press. It is the reference for the drag-start threshold.
    /// </summary>
    Vector3 m_LButtonDownPosition = new Vector3(0, 0, 0);
    bool m_LButtonDown = false;
    bool m_Draging = false;

    // 좌클릭 여부.
    public bool LButtonDown
    {
        get { return m_LButtonDown; }

        // Only a false-to-true change restarts the timer and starts a coroutine, so repeated true
        // writes while held do not extend the click window. Writing false ends the window, and the
        // running coroutine exits on its next frame.
        set
        {
            if (true == value)
            {
                if (m_LButtonDown == false)
                {
                    m_bLButtonDownClickChecking = value;
                    m_LButtonDownTimeForClickCheck = DateTime.Now;
                    StartCoroutine(CheckClickTime_LButton());
                }
            }
            else
            {
                m_bLButtonDownClickChecking = value;
            }

            m_LButtonDown = value;
        }
    }

    // 특정 초 이상이면 클릭이 아니라 드래그로 판단.
    IEnumerator CheckClickTime_LButton()
    {
        // Example: a press held for 0.5 seconds leaves the loop at about 0.3 seconds with the flag
        // cleared, so its release is not a click. A release at 0.1 seconds clears the flag first,
        // and the loop exits on the next frame.
        while (m_bLButtonDownClickChecking == true &&
            ((DateTime.Now - m_LButtonDownTimeForClickCheck).TotalSeconds < 0.3f))
        {
            yield return null;
        }

        m_bLButtonDownClickChecking = false;
    }

    // 드래그 상태.
    public bool Draging
    {
        // Write-only. It also switches the camera's scroll mode on or off when the camera control
        // is known.
        set
        {
            m_Draging = value;

            if (m_CameraControl != null)
                m_CameraControl.ScrollMode = m_Draging;
        }
    }

    /// <summary>
    /// Compared with a squared distance, so dragging starts past about 2.24 pixels. A 2-pixel move
    /// gives 4, which is not above 5, so there is no drag. A 3-pixel move gives 9, which starts the
    /// drag.
    /// </summary>
    float m_DragingStartCheckDeltaValue = 5.0f;
    #endregion

    // 터치 관련.
    #region Touch 관련
    Vector2 m_TouchPos0 = new Vector2(0, 0);
    Vector2 m_TouchPos1 = new Vector2(0, 0);
    /// <summary>
    /// Set once two live touches are being tracked. Until then the first two-touch frame only
    /// records a baseline distance.
    /// </summary>
    bool m_bTwoTouchCheck = false;
    float m_fOldDistance = 0.0f;
    #endregion

    // 고유 함수.
    protected override void Awake()
    {
        base.Awake();
        // Registers this instance as the static Controller.
        ms_Controller = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ms_Controller = null;
    }

    protected override void Start()
    {
        base.Start();
        // Flags the actor as the hero and starts polling for the camera pivot before the layer
        // masks are built.
        m_GameActor.IsHero = true;
        StartCoroutine(SetCameraControl());

        ms_ClickMask = (1 << LayerMask.NameToLayer("Default"));
        ms_ClickMask |= (1 << LayerMask.NameToLayer("Player"));
        ms_ClickMask |= (1 << LayerMask.NameToLayer("NonPlayer"));
        ms_ClickMask |= (1 << LayerMask.NameToLayer("Ground"));

        ms_UIClickMask = (1 << LayerMask.NameToLayer("NGUI"));
    }

    void OnApplicationPause(bool bPause)
    {
        // Runs only when the debug rule enables it. The bPause argument is not checked, so both
        // pausing and resuming cancel combat, skill, any reserved action and auto-hunting.
        if (CDebugRule.IsUsePause == true)
        {
            DoCombatCancel();
            DoSkillCancel();
            ReservedAction = null;
            AutoHunting = false;
        }
    }

    public override void DoDie(bool bStart)
    {
        base.DoDie(bStart);
        // Auto-hunting is cleared after the base death handling, and the main UI is told only when
        // it is live.
        AutoHunting = false;

        if (NGUI_Main.IsLive == true)
            NGUI_Main.Instance.HeroDie();
    }

    public void AllStop()
    {
        // Stops at the current position and facing. The DoMoveStop override also removes the move
        // cursor.
        if (m_MoveAgent.IsMove == true)
            DoMoveStop(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);

        if (m_CombatAgent)
            m_CombatAgent.ReleaseCombatMode();

        if (m_SkillAgent)
            m_SkillAgent.CancelSkill();

        AutoHunting = false;
    }

    // GUI에 카메라를 설정한다.
    IEnumerator SetCameraControl()
    {
        // Polls every frame for a child named "CameraPoivot" and waits forever if it never
        // appears. It yields once more after finding it, so the camera control is set one frame
        // later.
        GameObject pivot = null;

        // 카메라 피벗이 세팅이 될때까지 기다린다.
        while (pivot == null)
        {
            Transform trans = this.gameObject.transform.FindChild("CameraPoivot");

            if (trans != null)
            {
                pivot = trans.gameObject;
            }

            yield return null;
        }

        // 카메라 피벗의 카메라 컨트롤 스크립트를 얻어온다.
        m_CameraControl = pivot.GetComponent<CameraControl>();
    }

    protected override void Update()
    {
        // While a camera direction is active, all hero input is skipped but base.Update still
        // runs.
        if (CameraDirection.IsExistDirection() == false)
        {
            if (GameMain.TouchInput == true)
            {
                if (m_bUICheck == true)
                {
                    if (NGUI_Main.Instance.IsSelectedUI() == false)
                        SmartPhoneCheck();
                }
                else
                {
                    SmartPhoneCheck();
                }
            }
            else
            {
                if (m_bUICheck == true)
                {
                    if (NGUI_Main.Instance.IsSelectedUI() == false)
                        PCInputCheck();
                }
                else
                {
                    PCInputCheck();
                }
            }
        }
        
        base.Update();
    }

    public override void DoUnderAttack(GameObject attacker)
    {
        // Hits taken while already in combat are ignored. Otherwise the attacker becomes the
        // current target and DoTargetAction tries to fight back, so the attacker must have an
        // ION_Object.
        if (m_CombatAgent.IsCombatMode() == false)
        {
            m_TargetAgent.CurrentTarget = attacker;

            DoTargetAction(attacker.GetComponent<ION_Object>());
        }
    }

    private void SetMoveCurSor(Vector3 point)
    {
        // Only one cursor object exists. The first call loads the move-point effect, and later
        // calls rewind its animation instead. The decal is placed once by OnceUpdateDecals, and
        // per-frame raycasting is then turned off.
        if (m_MoveCursorObject == null)
        {
            m_MoveCursorObject = new GameObject();

            m_MoveCursorObject.AddComponent<GroundDecalController>();
        }

        m_MoveCursorObject.transform.position = point;

        GroundDecalController Controller = m_MoveCursorObject.GetComponent<GroundDecalController>();
        GameObject decal = Controller.GetDecalObject(GroundDecalController.Type.Type_MoveCusor);

        if (decal == null)
            Controller.SetDecalLoad(GameMain.AssetManager, GroundDecalController.Type.Type_MoveCusor, "Effects/Common/sfx_common_movepoint");
        else
        {
            EffectAniAgent effectAni = decal.GetComponentInChildren<EffectAniAgent>();

            if (effectAni != null)
                effectAni.RewindToStartPosition();
        }

        Controller.OnceUpdateDecals();
        Controller.UpdateRacast = false;
    }

    public void DisableMoveCursor()
    {
        if (m_MoveCursorObject)
        {
            Destroy(m_MoveCursorObject);
            m_MoveCursorObject = null;
        }
    }

    public override void On_SetCurrentTarget(GameObject newTarget,
                                              GameObject currentTarget,
                                              GameObject actionTarget)
    {
        // Shows the cursor_1 marker on the newly selected object and removes it from the old one.
        // An object that is also the action target is left alone, because it carries cursor_2 from
        // On_SetActionTarget. Both objects need a GroundDecalController.
        if (newTarget != currentTarget)
        {
            if (currentTarget != null)
            {
                if (currentTarget != actionTarget)
                    currentTarget.GetComponent<GroundDecalController>().SetDecalObject(GroundDecalController.Type.Type_TargetCursor, null);
            }

            if (newTarget != null)
            {
                if (newTarget != actionTarget)
                    newTarget.GetComponent<GroundDecalController>().SetDecalLoad(GameMain.AssetManager, GroundDecalController.Type.Type_TargetCursor, "Effects/Common/cursor_1");
            }
        }
    }

    public override void On_SetActionTarget(GameObject newTarget,
                                             GameObject currentTarget,
                                             GameObject actionTarget)
    {
        // Moves the cursor_2 marker from the old action target to the new one. When the action
        // target is cleared and a current target exists, that target gets cursor_1 back. Example:
        // with current and action both A, clearing the action swaps A from cursor_2 to cursor_1.
        if (newTarget != actionTarget)
        {
            if (actionTarget != null)
                actionTarget.GetComponent<GroundDecalController>().SetDecalObject(GroundDecalController.Type.Type_TargetCursor, null);

            if (newTarget != null)
            {
                UnityEngine.Object prefabDecal = GameMain.AssetManager.LoadAsset("Effects/Common/cursor_2", typeof(GameObject));

                newTarget.GetComponent<GroundDecalController>().SetDecalObject(GroundDecalController.Type.Type_TargetCursor,
                    Instantiate(prefabDecal) as GameObject);
            }
            else
            {
                if (currentTarget != null)
                {
                    UnityEngine.Object prefabDecal = GameMain.AssetManager.LoadAsset("Effects/Common/cursor_1", typeof(GameObject));

                    currentTarget.GetComponent<GroundDecalController>().SetDecalObject(GroundDecalController.Type.Type_TargetCursor,
                        Instantiate(prefabDecal) as GameObject);
                }
            }
        }
    }

    private void ClickHitCheck(RaycastHit hitInfo)
    {
        // Clicks are ignored in free-camera mode and while the actor cannot be controlled.
        if (GameMain.ms_bFreeCamera == true)
            return;

        if (true == IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_CONTROL))
            return;

        GameObject hitObject = hitInfo.collider.gameObject;

        // 땅인경우.
        if (hitObject.tag == "Ground")
        {
            // Ground clicks reserve a move-point action only while auto-hunting is off. The
            // DoReserveAction override then places the cursor.
            if (m_bAutoHunting == false)
            {
                CAction action = new CAction(hitInfo.point);
                DoReserveAction(ref action);
            }
        }

        // 터레인 클릭 처리.
        if (NGUI_Main.Instance.PageController != null)
            NGUI_Main.Instance.PageController.ClickGround();

        // ION_Object select
        if (hitObject.transform.parent != null)
        {			// 클릭한 Object가 Mesh일때
            // The collider may sit on a child mesh. The parent is used if it has an ION_Object,
            // otherwise the grandparent is used without checking it.
            if (hitObject.transform.parent.gameObject.GetComponent<ION_Object>() != null)
                hitObject = hitObject.transform.parent.gameObject;
            else if (hitObject.transform.parent.parent != null)
                hitObject = hitObject.transform.parent.parent.gameObject;
        }

        ION_Object ionObject = hitObject.GetComponent<ION_Object>();
        if (ionObject != null)
        {
            if (ionObject.Object_Type == SNAPSHOT_TYPE.Type_Item)
            {
                // An equipment item attached to an actor redirects the click to its parent's
                // ION_Object, so clicking gear selects the wearer. If the parent has none, an
                // error is logged and the item itself stays selected.
                GameEquipItem equipItem = ionObject as GameEquipItem;
                if (equipItem != null &&
                    ionObject.transform.parent != null)
                {
                    ION_Object parentObject_ION = ionObject.transform.parent.gameObject.GetComponent<ION_Object>();
                    if (parentObject_ION != null)
                    {
                        ionObject = parentObject_ION;
                    }
                    else
                    {
                        CDebugRule.Error("ParentObject is not ION_Object GameEquipItem SnapShot Name : " + ionObject.SnapShot.name);
                    }
                    hitObject = ionObject.gameObject;
                }
            }

            if (ionObject.Object_Type == SNAPSHOT_TYPE.Type_Actor)
            {
                GameActor gameActor = ionObject as GameActor;

                // Mission hooks run on every actor click, before targeting is decided.
                OnClickActor(gameActor);

                // The first click on an actor makes it the current target. A second click on the
                // same target enters combat, but only when CombatAgent.IsForce is false and
                // auto-hunting is off.
                bool bIsCurrentTarget = m_TargetAgent.isCurrentTarget(hitObject);

                if (bIsCurrentTarget == true)
                {
                    if (CombatAgent.IsForce(this.gameActor, gameActor) == false)
                    {
                        if (m_bAutoHunting == false)
                            DoCombatMode(hitObject);
                    }
                }
                else
                {
                    m_TargetAgent.CurrentTarget = hitObject;
                }
            }

            // Every click that resolves to an ION_Object is reported to the page controller.
            NGUI_Main.Instance.PageController.ClickObject(ionObject);
        }
    }

    private float GetCameraRotate(Vector2 CurPos, Vector2 deltaPos)
    {
        // Turns a 2D drag delta into one rotation amount whose sign depends on the screen
        // quadrant. With Unity's bottom-left origin on a 1000x800 screen, a touch at (800,200)
        // flips both axes, so a delta of (10,4) gives (-10 + -4) * 0.5 = -7.
        float x = deltaPos.x;
        float y = deltaPos.y;

        if (Screen.height * 0.5f > CurPos.y)
        {
            x = -x;
        }

        if (Screen.width * 0.5f < CurPos.x)
        {
            y = -y;
        }

        float fRotate = (x + y) * 0.5f;

        return (fRotate);
    }

    private void PickItem(CClientItem item, Vector3 pos)
    {
        // Does nothing for a null item, when energy is empty, or when the hero is dead. A full
        // inventory shows a system message that includes OutItemIndex and the inventory maximum,
        // and sends no request.
        if (item != null)
        {
            if (UIHelper.IsEmpty_Energy() == true)
                return;

            if (IsDie == true)
                return;

            int OutItemIndex = 0;

            if (UIHelper.IsEnoughInventory(item.ItemIndex, item.Number, ref OutItemIndex) == true)
            {
                // Sends the pickup request with the drop position converted to the simulation's
                // vector type.
                SimulationComponent.SendItemPickup((m_GameActor.SimulActor as CClientAvatar),
                                                   item.Self,
                                                   CUnityRule.ConvertVector(pos));
            }
            else
            {
                Mgr_SystemMessage.SM(UIHelper.STR(410010010u, new object[] { OutItemIndex, NGUI_Main.Instance.InventoryMaxCount, 1 }));
            }
        }
    }

    public override void On_CombatMode()
    {
    }

    public override bool DoTargetAction(ION_Object target)
    {
        // Returns true only when a chase move starts or an item is handled. In-range auto attack
        // and the magic default skill fall through to false.
        if (target == null)
            return false;

        switch (target.Object_Type)
        {
            case SNAPSHOT_TYPE.Type_Actor:
                {
                    GameActor gameActor = target as GameActor;
                    // Acts only on actors for which CombatAgent.IsForce is false, and only if
                    // entering combat mode succeeds.
                    if (gameActor != null &&
                        CombatAgent.IsForce(this.gameActor, gameActor) == false)
                    {
                        if (DoCombatMode(target.gameObject) == true)
                        {
                            // Magic-offense heroes cast the default skill right away and do not
                            // walk into range here.
                            if (m_GameActor.SimulActor.OffenseType == OFFENSE_TYPE.OFFENSE_MAGIC)
                            {
                                DoDefaultSkill(target.gameObject);
                            }
                            else
                            {
                                float distance = m_MoveAgent.CheckDistance(m_ThisTransform.position, target.transform.position,
                                    m_GameActor.SimulActor.Shape.Radius, gameActor.SimulActor.Shape.Radius, m_GameActor.AttackDistance);

                                // A positive distance from CheckDistance means the target is still
                                // out of reach after both shape radii and the attack distance are
                                // taken into account, so the hero chases it. Otherwise it attacks
                                // in place.
                                if (distance > 0.0f)
                                {
                                    // 타겟 추격.
                                    if (DoMoveTarget(m_ThisTransform.position, target.gameObject, target.transform.position,
                                                     MOVE_TYPE.MT_COMBAT, m_GameActor.AttackDistance) == true)
                                    {
                                        // A combat chase hides the move cursor.
                                        DisableMoveCursor();

                                        return true;
                                    }
                                }
                                else
                                {
                                    AutoAttack(target.gameObject);
                                }
                            }
                        }
                    }

                    break;
                }
            case SNAPSHOT_TYPE.Type_Item:
                {
                    // Drop items are cast without a check and return true even if PickItem rejects
                    // the pickup.
                    GameDropItem gameItem = target as GameDropItem;

                    PickItem(gameItem.SimulItem, gameItem.WorldPos);

                    return true;
                }
        }

        return false;
    }

    #region Move

    public override bool DoMovePoint(Vector3 startPoint, Vector3 destPoint, MOVE_TYPE eMoveType)
    {
        // A successful point move shows the cursor at the destination, tells the combat agent a
        // move has begun, and ends auto-hunting. A failed move removes any cursor.
        if (base.DoMovePoint(startPoint, destPoint, eMoveType) == true)
        {
            SetMoveCurSor(destPoint);
            m_CombatAgent.OnMoveStart(null);

            AutoHunting = false;
            return true;
        }
        else
        {
            DisableMoveCursor();
        }

        return false;
    }

    public override bool DoMoveTarget(Vector3 startPoint, GameObject targetObject, Vector3 targetPos,
                                      MOVE_TYPE eMoveType, float fTargetGap)
    {
        if (base.DoMoveTarget(startPoint, targetObject, targetPos, eMoveType, fTargetGap) == true)
        {
            // Combat and skill chases keep auto-hunting on. Every other successful target move
            // switches it off.
            if (eMoveType != MOVE_TYPE.MT_COMBAT && eMoveType != MOVE_TYPE.MT_SKILL)
                AutoHunting = false;

            return true;
        }
        return false;
    }

    public bool DoNpcWorkIconClick(GameObject Npc, ION.Rule.MOVE_TYPE eMoveType)
    {
        // Always returns false without acting.
        return false;
    }

    public override bool DoReserveAction(ref CAction action)
    {
        bool bReserved = base.DoReserveAction(ref action);

        if (bReserved == true)
        {
            // Only accepted reservations change the cursor. Skill and combat actions hide it,
            // move-point actions show it at the reserved point, and other types leave it as it is.
            switch (action.ActionType)
            {
                case ION.Rule.ACTION_TYPE.Skill:
                case ION.Rule.ACTION_TYPE.Combat:
                    DisableMoveCursor();
                    break;
                case ION.Rule.ACTION_TYPE.MovePoint:
                    SetMoveCurSor(action.ActionMovePoint);
                    break;
            }
        }

        return bReserved;
    }

    public override void DoMoveStop(Vector3 point, float DirAngle)
    {
        base.DoMoveStop(point, DirAngle);

        // Every stop removes the move cursor after the base stop.
        DisableMoveCursor();
    }

    #endregion

    private void LButtonDownEvent(Vector2 pt2dCurPos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        LButtonDownEvent(pt3dCurPos);
    }

    private void LButtonDownEvent(Vector3 pt3dCurPos)
    {
        // Setting LButtonDown starts the click timer. Both positions start at the press point, so
        // the drag threshold and the first pan step measure from here.
        LButtonDown = true;

        m_LButtonPosition = pt3dCurPos;
        m_LButtonDownPosition = pt3dCurPos;
    }

    private void HitCheckLButtonDown(RaycastHit hitInfo)
    {

    }

    private void HitCheckLButtonUp(RaycastHit hitInfo)
    {

    }

    private void LButtonUpEvent(Vector2 pt2dCurPos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        LButtonUpEvent(pt3dCurPos);
    }

    private void LButtonUpEvent(Vector3 pt3dCurPos)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LButtonUpEvent call");

        // Only a release inside the 0.3-second window is treated as a click. The test looks at
        // time only, so a quick release after a short drag still clicks.
        if (m_bLButtonDownClickChecking == true)
        {  
            Vector2 ptClickPosition = new Vector2(pt3dCurPos.x, pt3dCurPos.y);
            Ray ray = CameraControl.ms_Camera.ScreenPointToRay(ptClickPosition);

            RaycastHit hitInfo; // You can store the impact data in this variable.

            // The raycast uses the shared click mask. A miss produces no click handling.
            if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, ms_ClickMask))
            {
                ClickHitCheck(hitInfo);
            }
        }

        // The press and any drag end on every release, clicked or not.
        LButtonDown = false;
        Draging = false;
    }

    private bool FindLandPos(Vector2 rScreenPos, ref Vector3 rLandPos)
    {
        // rLandPos is left unchanged when the ray misses land, and the method then returns false.
        Ray ray = CameraControl.ms_Camera.ScreenPointToRay(rScreenPos);

        RaycastHit hitInfo; // You can store the impact data in this variable.

        if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, GameMain.ms_LandMask))
        {
            rLandPos = hitInfo.point;
            return (true);
        }

        return (false);
    }

    private void UpdateControl(float fZoomValue, Vector2 pt2dCurPos, bool bUsePos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        UpdateControl(fZoomValue, pt3dCurPos, bUsePos);
    }

    private void UpdateControl(float fZoomValue, Vector3 pt3dCurPos, bool bUsePos)
    {
        Vector3 draggingPos = Vector3.zero;

        // While held, dragging starts once the squared distance from the press point passes the
        // threshold, and then stays on until release.
        if (m_LButtonDown)
        {
            if (m_Draging == false)
            {
                Vector3 deltaValue = (m_LButtonDownPosition - pt3dCurPos);

                if (Vector3.SqrMagnitude(deltaValue) > m_DragingStartCheckDeltaValue)
                {
                    Draging = true;
                }
            }

            // Projects the previous and current screen points onto land and moves the camera by
            // their difference, so the ground follows the pointer. Example: previous hit (10,0,5)
            // and current hit (12,0,5) give (-2,0,0).
            if (m_Draging == true && m_LButtonPosition != pt3dCurPos)
            {
                Vector3 sourcePos = Vector3.zero;

                if (FindLandPos(new Vector2(m_LButtonPosition.x, m_LButtonPosition.y), ref sourcePos))
                {
                    Vector3 targetPos = Vector3.zero;

                    if (FindLandPos(new Vector2(pt3dCurPos.x, pt3dCurPos.y), ref targetPos))
                    {
                        draggingPos = sourcePos - targetPos;

                        if (draggingPos != Vector3.zero)
                        {
                            m_CameraControl.AddPos(draggingPos);
                        }
                    }
                }
            }
            // Updated even when a land ray misses, so the next pan step starts from the current
            // point.
            m_LButtonPosition = pt3dCurPos;
        }
        else
        {
            // With no press held, dragging is cleared every frame.
            Draging = false;
        }

        // 휠을 굴리면서 줌인아웃.
        if (m_CameraControl && (fZoomValue != 0.0f))
        {
            // The value is negated before being passed as a zoom-out amount. A positive wheel
            // value or a widening pinch zooms out by a negative amount.
            m_CameraControl.ZoomOutValue(-fZoomValue);
        }
    }

    private void PCInputCheck()
    {
        // A press and a release in the same frame are both handled, down first. The wheel axis
        // feeds zoom every frame.
        if (Input.GetMouseButtonDown(0))
        {
            LButtonDownEvent(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            LButtonUpEvent(Input.mousePosition);
        }
        UpdateControl(Input.GetAxisRaw("Mouse ScrollWheel"), Input.mousePosition, true);
    }

	// 모바일 디바이스 체크.
	private void SmartPhoneCheck()
	{
		// Handles one finger as a mouse button. A second finger switches to pinch zoom and cancels
		// any pending tap.
		int iTouchCount = Input.touchCount;
        float fZoomValue = 0.0f;

		if (iTouchCount > 0)
		{
			Touch firstTouch = Input.GetTouch(0);

			if (iTouchCount > 1)
			{
				Touch secondTouch = Input.GetTouch(1);

				// 기존 터치 체크 상황을 적용.
				if (m_bTwoTouchCheck == true)
				{
					// The zoom step is the change in pinch distance times 0.3. For example, 200 to
					// 220 pixels gives 6. No zoom is applied while drag-panning or before the
					// camera control exists.
					if (firstTouch.phase == TouchPhase.Moved || secondTouch.phase == TouchPhase.Moved)
					{
						float fCurDistance = Vector2.Distance(firstTouch.position, secondTouch.position);

						if (m_CameraControl != null && m_Draging == false)
							fZoomValue = (fCurDistance - m_fOldDistance) * 0.3f;

						m_fOldDistance = fCurDistance;
					}

					// Two Touch 상황에서는 드래그만 가능하도록. Tap 의 경우는 동작하지 않도록.
					if (LButtonDown == true)
					{
						// Clearing the press ends the click window, so lifting the fingers does
						// not tap. UpdateControl then also clears dragging.
						LButtonDown = false;
					}
				}
				else
				{
					// Pinch tracking starts only if neither touch ended this frame, and it records
					// the baseline distance.
					if (firstTouch.phase != TouchPhase.Ended &&
						secondTouch.phase != TouchPhase.Ended)
					{
						m_bTwoTouchCheck = true;
						m_fOldDistance = Vector2.Distance(firstTouch.position, secondTouch.position);
					}
				}
			}
			else
			{
				// Returning to one touch drops pinch tracking, so the next two-finger frame takes
				// a new baseline.
				m_bTwoTouchCheck = false;

				if (firstTouch.phase == TouchPhase.Began)
				{
					LButtonDownEvent(firstTouch.position);
				}
				else if (firstTouch.phase == TouchPhase.Ended)
				{
					// A lift dispatches a release only if the press is still marked, so a touch
					// whose press was cleared by the two-finger logic does not click.
					if (m_LButtonDown == true)
					{
						LButtonUpEvent(firstTouch.position);
					} 
				}
			}

			// Drag-panning always follows the first touch. The pinch zoom computed above is passed
			// along with it.
			UpdateControl(fZoomValue, firstTouch.position, true);
		}
		else
		{
			m_bTwoTouchCheck = false;
			// Still called with no touches, so dragging ends once no press remains.
			UpdateControl(fZoomValue, Vector3.zero, false);
		}
	}

    protected override void OnChangeAction(CAction currentAction, CAction newAction)
    {
        base.OnChangeAction(currentAction, newAction);

        // Events fire only when CAction.IsSameType is false. Leaving a skill raises release first,
        // then entering a skill raises reserved with the skill's identity.
        if (CAction.IsSameType(currentAction, newAction) == false)
        {
            if (currentAction != null)
            {
                // 스킬만 사용중이던것에 대한 예외처리.
                if (currentAction.ActionType == ION.Rule.ACTION_TYPE.Skill)
                {
                    OnReservedSkillRelease();
                }

                // 다른 타입으로 변경.
                if (newAction != null)
                {
                    if (newAction.ActionType == ION.Rule.ACTION_TYPE.Skill)
                        OnSkillReserved(newAction.ActionSkill.Self);
                }
            }
            else
            {
                if (newAction != null)
                {
                    if (newAction.ActionType == ION.Rule.ACTION_TYPE.Skill)
                        OnSkillReserved(newAction.ActionSkill.Self);
                }
            }
        }

    }

    public void OnSkillReserved(CSimulationIdentity Self)
    {
        // Invoking is skipped when nothing is subscribed.
        if (OnSKillReserved_Delegate != null)
            OnSKillReserved_Delegate(Self);
    }

    public void OnReservedSkillUse(CSimulationIdentity Self)
    {
        if (OnReservedSkillUse_Delegate != null)
        {
            OnReservedSkillUse_Delegate(Self);
        }
    }

    public void OnReservedSkillRelease()
    {
        if (OnReservedSkillRelease_Delegate != null)
        {
            OnReservedSkillRelease_Delegate();
        }
    }

    /// <param name="idSkill">스킬의 Self</param>
    public override bool DoSkillMove(CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        // The reserved event is raised only when the base skill move succeeds.
        if (base.DoSkillMove(idSkill, idxSkill, nLevel, CurTarget) == true)
        {
            OnSkillReserved(idSkill);
            return true;
        }

        return false;
    }

    /// <param name="idSkill">스킬의 Self</param>
    public override bool DoSkillStart(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        // On success the reserved event is raised, and the mission inventory is told which skill
        // index the hero used.
        if (base.DoSkillStart(pos, idSkill, idxSkill, nLevel, CurTarget) == true)
        {
            OnSkillReserved(idSkill);

            CClientSimulationComponent.Instance.Land.MissionInventory.PerformSkillUse(
                gameActor.SimulActor.Self,
                idxSkill);

            return true;
        }
        return false;
    }

    /// <param name="idSkill">스킬의 Self</param>
    public override bool DoSkillInvoke(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        // The use event is raised before the base call and whatever that call returns.
        OnReservedSkillUse(idSkill);

        return base.DoSkillInvoke(pos, idSkill, idxSkill, nLevel, CurTarget);
    }

    void OnClickActor(GameActor actor)
    {
        // Only non-player actors with simulation data are processed. If the first mission
        // targeting call fails, an error is logged and the second call is skipped.
        if (actor.SimulActor != null && actor.actorType == GameActor.ActorType.Type_NonPlayer)
        {
            CClientLand clientLand = SimulationComponent.Land;

            if (clientLand.MissionInventory.PerformMobTargeting(actor.SimulActor.KindIndex) == false)
            {
                CDebugRule.Error();
                return;
            }

            if (clientLand.MissionInventory.PerformMobTargeting(
                gameActor.SimulActor.Self,
                actor.SimulActor.KindIndex) == false)
            {
                CDebugRule.Error();
                return;
            }
        }
    }

    protected override bool AI_NotCombatMode()
    {
        // A false base result is passed on. Otherwise an enemy search runs while auto-hunting or
        // while the AC_CANT_DISTINGGUISH flag is set, and true is returned.
        if (base.AI_NotCombatMode() == false) return (false);

        if (m_bAutoHunting == true || IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH))
        {
            EnemyFindAndAction();
        }

        return (true);
    }

    public override void ActiveDynashotIcon(uint index)
    {
    }

    public override void DeactiveDynashotIcon(uint index)
    {
    }

    public override void On_OnAniEvent_AttackHitPoint()
    {
        base.On_OnAniEvent_AttackHitPoint();
    }
}
