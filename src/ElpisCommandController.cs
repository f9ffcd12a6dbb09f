/*
 * Turns mouse or touch input into control of a town view. A press casts a ray against a layer mask
 * and either picks a facility for moving or remembers the pressed object. Each frame, dragging
 * over land either moves the picked facility across the tile map or shifts a target point that the
 * hero object eases toward. A release drops the pick and counts as a click only if it lands on the
 * same object within 0.3 seconds. Public placement methods confirm, cancel, rotate, sell or recall
 * facilities by rechecking tiles and sending requests to the simulation component. Update feeds
 * the press and release handlers first and UpdateControl after them, and these share the press
 * flag, press position, picked object, drag offset and target point.
 */
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class ElpisCommandController : MonoBehaviour
{
    CameraControl m_CameraControl;

    /// <summary>
    /// Bit mask for the press and release raycasts. Start builds it from five layer names.
    /// </summary>
    static int ms_ClickMask;
    /// <summary>
    /// Object under the last press. The timeout coroutine clears it after 0.3 seconds, and a
    /// release clears it too, so a click needs a quick release on the same object.
    /// </summary>
    GameObject m_LButtonDownObject = null;
    bool m_bDragStart = false;
    /// <summary>
    /// Screen position of the press. Each drag step moves it to the current pointer, so the drag
    /// delta is measured per frame and not from the first press. The PickObject setter also reads
    /// it to compute the grab offset.
    /// </summary>
    Vector3 m_LButtonPosition;
    /// <summary>
    /// True between a press and its release. The touch path also clears it when a second finger
    /// lands.
    /// </summary>
    bool m_LButtonDown = false;

    Vector2 m_TouchPos0;
    Vector2 m_TouchPos1;
    /// <summary>
    /// False on the first frame with two or more fingers, which sets the pinch baseline. True on
    /// later frames, which turn distance changes into zoom.
    /// </summary>
    bool m_bTwoTouchCheck = false;
    /// <summary>
    /// Finger distance seen on the previous pinch frame. It is overwritten every moved frame, even
    /// when the change is too small to zoom.
    /// </summary>
    float m_fOldDistance;
    /// <summary>
    /// Chooses which touch gives the position while two fingers are down. It is true when touch 1
    /// began last, so touch 0 is the finger that was down first.
    /// </summary>
    bool m_b0First = true;

    static ElpisCommandController ms_ElpisCommandController = null;

    /// <summary>
    /// When false, Update skips all input handling. This also stops the hero easing and the zoom,
    /// because UpdateControl is only called from the input checks.
    /// </summary>
    public bool m_bInpuEnable = true;
    public bool InpuEnable
    {
        set { m_bInpuEnable = value; }
        get { return m_bInpuEnable; }
    }

    /// <summary>
    /// World point the hero object eases toward. Drags shift it, and the focus methods set it
    /// directly.
    /// </summary>
    public Vector3 m_ElpisTargetPos = Vector3.zero;

    GameObject RotateTransform;
    GameObject CheckTransform;


    float fScreenRatio = 1.0f;

    /// <summary>
    /// Offset from the land point under the press to the picked object's position, so the object
    /// keeps its place under the pointer. Example: object at (10,0,5) and press on land at (8,0,4)
    /// give an offset of (2,0,1). Dragging to land (12,0,4) then places it at (14,0,5).
    /// </summary>
    Vector3 m_MoveObjectPosOffset = Vector3.zero;

    CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    GameObject m_PickObject = null;
    /// <summary>
    /// Moment the current pressed object was recorded. The timeout coroutine measures from here.
    /// </summary>
    System.DateTime m_LButtonDownObjectTime = System.DateTime.Now;
    
    public bool LButtonDown
    {
        get { return m_LButtonDown; }
    }


    public Vector3 ElpisTargetPos
    {
        get { return m_ElpisTargetPos; }
        set { m_ElpisTargetPos = value; }
    }
    public static ElpisCommandController ElpisCommandControl
    {
        get { return ms_ElpisCommandController; }
    }
    /// <summary>
    /// Null until the SetCameraControl coroutine finds the pivot object, unless something assigns
    /// it first. While it is null, zoom is skipped.
    /// </summary>
    public CameraControl CameraControl
    {
        get { return m_CameraControl; }
        set { m_CameraControl = value; }
    }

    /// <summary>
    /// Works out the grab offset only when a different non-null object is assigned. Assigning the
    /// same object again keeps the old offset, and null resets it. It reads m_LButtonPosition, so
    /// the press position must already be stored, as LButtonDownEvent does before it reaches
    /// OnPickFacility.
    /// </summary>
    public GameObject PickObject
    {
        get { return m_PickObject; }
        set
        {
            if (value != null)
            {
                if (m_PickObject != value)
                {
                    Vector3 vLandPos = Vector3.zero;
                    // If the ray under the press misses land, the offset is zero, and the object's
                    // origin then follows the land point under the pointer.
                    if (FindLandPos(new Vector2(m_LButtonPosition.x, m_LButtonPosition.y), ref vLandPos))
                    {
                        m_MoveObjectPosOffset = value.transform.position - vLandPos;
                    }
                    else
                    {
                        m_MoveObjectPosOffset = Vector3.zero;
                    }
                }
            }
            else
            {
                m_MoveObjectPosOffset = Vector3.zero;
            }

            m_PickObject = value;
        }
    }

    /// <summary>
    /// The first non-null assignment stamps the time and starts one timeout coroutine. A later
    /// non-null assignment while an object is held only swaps the object and keeps the first
    /// timestamp. Null clears the object and restamps the time, which makes the running coroutine
    /// end.
    /// </summary>
    public GameObject LButtonDownObject
    {
        get { return m_LButtonDownObject; }
        set
        {
            if (value != null)
            {
                if (m_LButtonDownObject == null)
                {
                    m_LButtonDownObject = value;

                    m_LButtonDownObjectTime = System.DateTime.Now;
                    StartCoroutine(CheckLButtonObjectTime());
                }

                m_LButtonDownObject = value;
            }
            else
            {
                m_LButtonDownObject = value;
                m_LButtonDownObjectTime = System.DateTime.Now;
            }
        }
    }


    /// <summary>
    /// Checks once per frame and ends when another path clears the object or 0.3 seconds pass, then
    /// clears the object through the setter. A press held longer than this never produces a click
    /// on release.
    /// </summary>
    System.Collections.IEnumerator CheckLButtonObjectTime()
    {
        while (m_LButtonDownObject != null && (System.DateTime.Now - m_LButtonDownObjectTime).TotalSeconds < 0.3f)
        {
            yield return null;
        }

        LButtonDownObject = null;
    }


    /// <summary>
    /// Polls once per frame until an object with this name exists, then caches its CameraControl
    /// component.
    /// </summary>
    System.Collections.IEnumerator SetCameraControl()
    {
        GameObject pivot = null;

        while (pivot == null)
        {
            pivot = GameObject.Find("CameraPoivot");

            if (pivot == null)
            {
                yield return null;
            }
        }

        m_CameraControl = pivot.GetComponent<CameraControl>();
    }

    void Awake()
    {
        // Publishes this instance through the static ElpisCommandControl accessor so other scripts
        // can reach it.
        ms_ElpisCommandController = this;
    }

    /// <summary>
    /// Creates a parent and child helper object with the parent turned 45 degrees about Y, stores
    /// the screen aspect, starts the camera lookup and builds the click mask.
    /// </summary>
    void Start()
    {
        RotateTransform = new GameObject();
        CheckTransform = new GameObject();

        fScreenRatio = (float)Screen.width / (float)Screen.height;

        CheckTransform.transform.parent = RotateTransform.transform;
        RotateTransform.transform.eulerAngles = new Vector3(0.0f, 45.0f, 0.0f);


        StartCoroutine(SetCameraControl());

        ms_ClickMask = 1 << LayerMask.NameToLayer("Default") |
                       1 << LayerMask.NameToLayer("Player") |
                       1 << LayerMask.NameToLayer("NonPlayer") |
                       1 << LayerMask.NameToLayer("UI") |
                       1 << LayerMask.NameToLayer("Ground");
    }

    void Update()
    {
        // Chooses touch or mouse handling from GameMain.TouchInput. Only one path runs per frame.
        if (m_bInpuEnable)
        {
            if (GameMain.TouchInput)
            {
                SmartPhoneCheck();
            }
            else
            {
                PCInputCheck();
            }
        }
    }

    /// <summary>
    /// Clears the static instance. The Destroy(obj) calls elsewhere in this class pass an argument,
    /// so they resolve to UnityEngine.Object.Destroy and not to this method.
    /// </summary>
    void Destroy()
    {
        ms_ElpisCommandController = null;
    }

   


    /// <summary>
    /// Casts an unlimited ray from the camera through the screen point against GameMain.ms_LandMask
    /// and writes the hit point. On a miss it logs an error, leaves rLandPos unchanged and returns
    /// false. A drag off land therefore logs on every frame of UpdateControl.
    /// </summary>
    bool FindLandPos(Vector2 rScreenPos, ref Vector3 rLandPos)
    {
        Ray ray = CameraControl.ms_Camera.ScreenPointToRay(rScreenPos);

        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, GameMain.ms_LandMask))
        {
            rLandPos = hitInfo.point;
            return true;
        }
        else
        {
            if (CameraControl.ms_Camera.enabled == false)
            {
                Debug.LogError("FindLandPos() fail!! ==> Camera Disabled");
            }
            else
            {
                Debug.LogError("FindLandPos() fail!! ==> rScreenPos : " + rScreenPos);
            }
        }
        return false;
    }

    /// <summary>
    /// Creates a unit object for buying and makes it the current selection. It marks the object as
    /// shown in front and in buy mode, then tests placement at the land point under the screen
    /// centre. If that ray misses land, the object is parked on a temporary tile and marked not
    /// placeable. The tile list filled here is not kept. Tiles are only registered once placement
    /// is confirmed.
    /// </summary>
    public GameObject CreateBuyUnitObject(uint idUnit)
    {
        List<int> rPlaceTileList = new List<int>();
        Vector3 LandPos = Vector3.zero;

        GameObject FacilityObject = GameMain.This.CreateUnitObject(idUnit);
        {
            GameMain.This.CurSelectUnitObject = FacilityObject;
            GameFacility Facility = FacilityObject.GetComponent<GameFacility>();

            Facility.IsFront = true;
            Facility.IsBuyMode = true;

            if (FindLandPos(new Vector2(Screen.width * .5f, Screen.height * .5f), ref LandPos))
            {
                Facility.IsPlaceable = GameMain.TileMap.SetPlacement(LandPos, ref Facility, ref rPlaceTileList, false);
            }
            else
            {
                CDebugRule.Error("CreateBuyUnitObject() -> FindLandPos() not found!");
                Facility.SetPosition_TempTile();
                Facility.IsPlaceable = false;
            }
        }

        return FacilityObject;
    }

    /// <summary>
    /// Widens the touch position to a Vector3 with z of 0, which ScreenPointToRay accepts.
    /// </summary>
    void LButtonDownEvent(Vector2 pt2dCurPos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        LButtonDownEvent(pt3dCurPos);
    }

    /// <summary>
    /// Outside extend mode, the target is reset to the hero's current position so any easing in
    /// progress stops and a drag starts from where the hero is. The press position is stored before
    /// the raycast because the pick path reads it.
    /// </summary>
    void LButtonDownEvent(Vector3 pt3dCurPos)
    {
        m_LButtonDown = true;
        m_LButtonPosition = pt3dCurPos;

        if (GameMain.This.ExtendMode == false)
            m_ElpisTargetPos = GameMain.ms_ElpisHero.transform.position;


        Ray ray = CameraControl.ms_Camera.ScreenPointToRay(pt3dCurPos);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, ms_ClickMask))
        {
            HitCheckLButtonDown(hitInfo);
        }
    }

    void LButtonUpEvent(Vector2 pt2dCurPos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        LButtonUpEvent(pt3dCurPos);
    }

    /// <summary>
    /// If a facility was being dragged, the target is pinned to the hero so the hero does not start
    /// moving toward an older target when picking ends. The flags are cleared before the release
    /// raycast, and the name cards are hidden whether or not the ray hits anything.
    /// </summary>
    void LButtonUpEvent(Vector3 pt3dCurPos)
    {
        if (PickObject != null)
            m_ElpisTargetPos = GameMain.ms_ElpisHero.transform.position;

        PickObject = null;
        m_LButtonDown = false;
        m_bDragStart = false;

        Ray ray = CameraControl.ms_Camera.ScreenPointToRay(pt3dCurPos);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, ms_ClickMask))
        {
            HitCheckLButtonUp(hitInfo);
        }

        ShowUnitNameCard(false);
    }

    void UpdateControl(float fZoomValue, Vector2 pt2dCurPos, bool bUsePos)
    {
        Vector3 pt3dCurPos = new Vector3(pt2dCurPos.x, pt2dCurPos.y, 0.0f);

        UpdateControl(fZoomValue, pt3dCurPos, bUsePos);
    }

    /// <summary>
    /// Runs on every input frame. It moves a picked facility with the pointer, or pans the target
    /// point when nothing is picked. It then eases the hero toward the target and applies zoom.
    /// </summary>
    void UpdateControl(float fZoomValue, Vector3 pt3dCurPos, bool bUsePos)
    {
        Vector3 LandPos = Vector3.zero;
        bool bLandFound = false;
        // LandPos keeps its zero value when the button is up or the ray misses land. A picked
        // building and the view are not moved in that case.
        if (m_LButtonDown == true && FindLandPos(new Vector2(pt3dCurPos.x, pt3dCurPos.y), ref LandPos))
        {
            bLandFound = true;
        }

        // Filled by SetPlacement but then discarded. Tiles are committed only by the confirm and
        // cancel methods.
        List<int> rPlaceTileList = new List<int>();
        if (PickObject != null)
        {
            // Runs the placement test every frame of the drag, so IsPlaceable always describes the
            // current spot.
            if (bUsePos == true && bLandFound)
            {
                Vector3 MovePos = LandPos + m_MoveObjectPosOffset;

                GameFacility Facility = PickObject.GetComponent<GameFacility>();
                Facility.IsPlaceable = GameMain.TileMap.SetPlacement(MovePos, ref Facility, ref rPlaceTileList, false);
            }
        }

        // The pan moves opposite to the pointer. If the previous land point is (5,0,5) and the
        // current one is (7,0,5), vDrag is (-2,0,0), so the target moves 2 units toward negative
        // x.
        if (PickObject == null && m_LButtonDown == true && bUsePos == true && bLandFound)
        {
            Vector3 PrevLandPos = Vector3.zero;
            if (FindLandPos(new Vector2(m_LButtonPosition.x, m_LButtonPosition.y), ref PrevLandPos))
            {
                Vector3 vDrag = (PrevLandPos - LandPos);

                if (GameMain.This.ExtendMode == false)
                {
                    m_ElpisTargetPos += vDrag;


                    // Name cards open on any frame with a nonzero drag, and LButtonUpEvent hides
                    // them.
                    if (vDrag.sqrMagnitude > 0)
                    {
                        ShowUnitNameCard(true);
                    }
                }

                // Only moves forward when the previous point still hit land. Otherwise the next
                // frame measures from the older point.
                m_LButtonPosition = pt3dCurPos;
            }
        }

        if (GameMain.ms_ElpisHero)
        {

            // Easing is paused while an object is picked. A factor of 10 times deltaTime covers
            // about a sixth of the remaining distance per frame at 60 fps. Unity's Vector3
            // equality is approximate, so this stops once the hero is very close to the target.
            if (PickObject == null && m_ElpisTargetPos != GameMain.ms_ElpisHero.transform.position)
            {
                GameMain.ms_ElpisHero.transform.position = Vector3.Lerp(GameMain.ms_ElpisHero.transform.position, m_ElpisTargetPos, 10.0f * Time.deltaTime);
            }

            if (m_CameraControl && fZoomValue != 0)
            {
                // The zoom amount is passed with its sign reversed.
                m_CameraControl.ZoomOutValue(-fZoomValue);
            }
            
        }
    }

    public void FocusCamera(GameObject obj)
    {
        // Ignored in extend mode and during a press, so it cannot override a drag in progress.
        if (GameMain.This.ExtendMode == false && m_LButtonDown == false)
        {
            ElpisTargetPos = obj.transform.position;
        }
    }

    void PCInputCheck()
    {
        // While the UI holds selection, this returns before any world input and before
        // UpdateControl, so the hero also stops easing for those frames.
        if (NGUI_Main.Instance.IsSelectedUI())
            return;
        
        if (Input.GetMouseButtonDown(0))
        {
            LButtonDownEvent(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            LButtonUpEvent(Input.mousePosition);
        }

        // Uses the raw scroll wheel axis as the zoom amount and always passes the mouse position
        // as usable.
        UpdateControl(Input.GetAxisRaw("Mouse ScrollWheel"), Input.mousePosition, true);
    }

    /// <summary>
    /// With two or more fingers, it handles pinch zoom and ends any press without a release event.
    /// With one finger, it maps began and ended phases to press and release. It always finishes
    /// with UpdateControl, which is told to ignore the position when no finger is down.
    /// </summary>
    void SmartPhoneCheck()
    {
        if (NGUI_Main.Instance.IsSelectedUI())
            return;
        
        int ifingerCount = Input.touchCount;
        Vector3 touchPos = Vector3.zero;
        float zoom = 0;

        if (ifingerCount > 1)
        {
            touchPos = Input.GetTouch(0).position;

            if (PickObject == null)
            {
                if (m_bTwoTouchCheck)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        float fDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                        if (m_CameraControl != null)
                        {
                            // Example: a gap that grows 40 pixels in a frame with deltaTime 0.02
                            // gives 40 × 0.02 × 0.05 = 0.04 zoom. Changes of 3 pixels or less per
                            // frame are dropped, and because the baseline still advances they
                            // never add up.
                            float fDelta = fDistance - m_fOldDistance;
                            float fValue = fDelta * Time.deltaTime * 0.05f;

                            if (Mathf.Abs(fDelta) > 3.0f)
                                zoom = fValue;
                        }

                        m_fOldDistance = fDistance;
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                    }
                    else if (Input.GetTouch(1).phase == TouchPhase.Ended)
                    {
                    }
                }
                else
                {
                    if (Input.GetTouch(1).phase == TouchPhase.Began)
                    {
                        m_b0First = true;
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        m_b0First = false;
                    }

                    m_bTwoTouchCheck = true;
                    m_fOldDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                }

                if (m_b0First == true)
                    touchPos = Input.GetTouch(0).position;
                else
                    touchPos = Input.GetTouch(1).position;
            }



            // Clears the press flag without calling LButtonUpEvent. After this, lifting the last
            // finger does not reach the release handler, and a new press needs a fresh began
            // phase.
            m_LButtonDown = false;
        }
        else
        {
            // Resetting here makes the next two-finger gesture take a new baseline distance.
            m_bTwoTouchCheck = false;

            if (ifingerCount == 1)
            {
                touchPos = Input.GetTouch(0).position;

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // Guards against pressing twice while a press is already active.
                    if (m_LButtonDown == false)
                    {
                        LButtonDownEvent(Input.GetTouch(0).position);
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if(m_LButtonDown == true)
                        LButtonUpEvent(Input.GetTouch(0).position);
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                }
            }
        }


        // With no fingers down, UpdateControl still runs with the position marked unusable, so the
        // hero keeps easing and nothing is dragged.
        if (ifingerCount != 0)
        {
            UpdateControl(zoom, touchPos, true);
        }
        else
        {
            UpdateControl(zoom, Vector2.zero, false);
        }
    }


    /// <summary>
    /// Climbs from the clicked collider object to its owner. It takes the parent if the parent has
    /// an ION_Object, otherwise the grandparent if there is one. Items pass the click on to their
    /// parent's ION_Object. Actors go to the page controller and facilities go to OnClickFacility.
    /// When no owner is found, the collider's parent gets a CloudScript click if it has one.
    /// </summary>
    void OnClickObject(GameObject kClickTarget)
    {
        GameObject kPreClickTarget = kClickTarget;

        if (kClickTarget.transform.parent != null)
        {
            if (((Component)kClickTarget.transform.parent).gameObject.GetComponent<ION_Object>())
                kClickTarget = ((Component)kClickTarget.transform.parent).gameObject;
            else
            {
                if (kClickTarget.transform.parent.parent != null)
                {
                    kClickTarget = ((Component)kClickTarget.transform.parent.parent).gameObject;
                }
            }
        }

        ION_Object infoScript = kClickTarget.GetComponent<ION_Object>();

        if (infoScript != null && infoScript.Object_Type == ION.Rule.SNAPSHOT_TYPE.Type_Item)
        {
            infoScript = ((Component)infoScript.transform.parent).gameObject.GetComponent<ION_Object>();
        }

        if (infoScript != null)
        {
            if (infoScript.Object_Type == ION.Rule.SNAPSHOT_TYPE.Type_Actor)
            {
                GameActor NonPlayer = ((object)infoScript) as GameActor;
                if (NGUI_Main.Instance.PageController != null)
                {
                    NGUI_Main.Instance.PageController.OnClick_Actor(NonPlayer);
                }
            }
            else if (infoScript.Object_Type == ION.Rule.SNAPSHOT_TYPE.Type_Facility)
            {
                GameFacility Facility = ((Component)infoScript).gameObject.GetComponent<GameFacility>();

                OnClickFacility(Facility);
            }
        }
        else
        {
            if (kPreClickTarget.transform.parent != null)
            {
                kPreClickTarget = ((Component)kPreClickTarget.transform.parent).gameObject;

                if(kPreClickTarget.GetComponent<CloudScript>())
                    kPreClickTarget.GetComponent<CloudScript>().OnClick();
            }
        }
    }

    void HitCheckLButtonUp(RaycastHit hitInfo)
    {
        // Takes the pressed object and clears it first, which also ends the timeout coroutine.
        // Only a release ray that hits that same object counts as a click.
        GameObject kLButtonDownObject = LButtonDownObject;
        LButtonDownObject = null;

        if (((Component)hitInfo.collider).gameObject == kLButtonDownObject)
        {
            OnClickObject(kLButtonDownObject);
        }
    }



    /// <summary>
    /// Uses the build menu's picked object when there is one, otherwise the hit collider's object.
    /// It stores that as the pressed object before climbing to the owner, so the click check on
    /// release compares against the unclimbed object.
    /// </summary>
    void HitCheckLButtonDown(RaycastHit hitInfo)
    {
        GameObject pTouchFromObject = null;
        if (View_BuildMenu.PickObject != null)
        {
            pTouchFromObject = View_BuildMenu.PickObject;
        }
        else
        {
            pTouchFromObject = ((Component)hitInfo.collider).gameObject;
        }

        if (pTouchFromObject.tag == "Ground")
        {
            if (GameMain.This.ExtendMode == true && ElpisBaseLoad.ExpandCusor.IsSending == false)
            {
                int iBlockX = 0;
                int iBlockY = 0;
                // Only the X block index is kept. The Y index is looked up but not used.
                if (GameMain.TileMap.LookUpTile(hitInfo.point, ref iBlockX, ref iBlockY))
                    GameMain.This.ExtensCurBlockIndex = iBlockX;
            }


            if (NGUI_Main.Instance.PageController != null)
            {
                NGUI_Main.Instance.PageController.ClickGround();
            }
        }


        LButtonDownObject = pTouchFromObject;

        if (pTouchFromObject.transform.parent != null)
        {
            if (((Component)pTouchFromObject.transform.parent).gameObject.GetComponent<ION_Object>())
                pTouchFromObject = ((Component)pTouchFromObject.transform.parent).gameObject;
            else
            {
                if (pTouchFromObject.transform.parent.parent != null)
                    pTouchFromObject = ((Component)pTouchFromObject.transform.parent.parent).gameObject;
            }
        }

        ION_Object infoScript = pTouchFromObject.GetComponent<ION_Object>();

        if (infoScript != null)
        {
            if (infoScript.Object_Type == ION.Rule.SNAPSHOT_TYPE.Type_Actor)
            {
                GameActor NonPlayer = pTouchFromObject.GetComponent<GameActor>();

                if (NonPlayer.actorType == GameActor.ActorType.Type_NonPlayer)
                {
                }
            }
            else if (infoScript.Object_Type == ION.Rule.SNAPSHOT_TYPE.Type_Facility)
            {
                GameFacility Facility = ((Component)infoScript).gameObject.GetComponent<GameFacility>();
                // In place edit mode, only facilities with a simulation unit can be picked. Those
                // listed in the auto-position table also lose their pressed object, so they give
                // no click on release either. Outside edit mode, every facility goes to
                // OnPickFacility.
                if (GameMain.This.PlaceEditMode == true)
                {
                    if (Facility.SimulPlacementUnit != null)
                    {
                        if (AutoPositionUnitDataTable.This.FindData(Facility.SimulPlacementUnit.ItemIndex))
                        {
                            LButtonDownObject = null;
                        }
                        else
                        { 
                           OnPickFacility(Facility);
                        }
                    }
                }
                else
                {
                    OnPickFacility(Facility);
                }
            }
        }
    }

    /// <summary>
    /// Allow-list of unit roles that get a name card. Every other role, including decoration,
    /// returns false.
    /// </summary>
    bool IsShowableNameCardUnit(CClientUnit rUnit)
    {
        switch (rUnit.RoleType)
        {
            case ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE:
            case ION.Rule.UNIT_ROLE_TYPE.URT_DUNGEON:
            case ION.Rule.UNIT_ROLE_TYPE.URT_PRODUCE:
            case ION.Rule.UNIT_ROLE_TYPE.URT_ENCHANT:
            case ION.Rule.UNIT_ROLE_TYPE.URT_EXCHANGE:
            case ION.Rule.UNIT_ROLE_TYPE.URT_MASTERY:
            case ION.Rule.UNIT_ROLE_TYPE.URT_SKILL:
            case ION.Rule.UNIT_ROLE_TYPE.URT_TRAINING:
            case ION.Rule.UNIT_ROLE_TYPE.URT_RECOVERY:
            case ION.Rule.UNIT_ROLE_TYPE.URT_REVIVAL:
            case ION.Rule.UNIT_ROLE_TYPE.URT_ARENA:
            case ION.Rule.UNIT_ROLE_TYPE.URT_FORGE:
            case ION.Rule.UNIT_ROLE_TYPE.URT_GIFT:
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Acts only on the town page. Each call with true opens a sign board for every facility whose
    /// unit role is allowed, and it is called on every frame with a nonzero drag. A call with false
    /// clears all sign boards.
    /// </summary>
    void ShowUnitNameCard(bool bShow)
    {
        if (NGUI_Main.Instance.PageController != null && NGUI_Main.Instance.PageController.IsTown())
        {
            if (bShow == true)
            {
                foreach (GameFacility facility in GameFacility.All)
                {
                    if (facility.SimulPlacementUnit != null && IsShowableNameCardUnit(facility.SimulPlacementUnit))
                    {
                        UIOpenHelper.OpenUnitSignBoard(facility.SimulPlacementUnit, facility.gameObject);
                    }
                }
            }
            else
            {
                UIOpenHelper.ClearUnitSignBoard();
            }
        }
    }


    public void OnPlaceableObject(GameFacility facility, bool bPlaceable)
    {
        // Only the placeable flag is passed on, to the build menu when one exists.
        if (Mgr_BuildMenu.instance != null)
        {
            Mgr_BuildMenu.instance.ChangeBuildMenuSet(bPlaceable);
        }
    }

    /// <summary>
    /// Replaces the facility's tile list with the given tiles and registers them as used with its
    /// walkable setting. The pick, sell and recall paths undo this with RemoveUseTile.
    /// </summary>
    void SetPlaceObjectTile(GameFacility facility, ref List<int> rTileList)
    {
        facility.PlaceTileList.Clear();
        facility.PlaceTileList.AddRange(rTileList);
        GameMain.TileMap.AddUseTile(ref facility.PlaceTileList, facility.Walkable);
    }


    public void FocusFacility(GameFacility facility)
    {
        // Facilities without a simulation unit, and decorations, are not focused.
        if (facility.SimulPlacementUnit != null && facility.SimulPlacementUnit.RoleType != UNIT_ROLE_TYPE.URT_DECORATION)
        {
            m_ElpisTargetPos = facility.transform.position;
        }
    }

    void OnClickFacility(GameFacility facility)
    {
        // Facilities that are not pickable ignore clicks. These include one whose buy request has
        // been sent, or one being sold.
        if (facility.Pickable == false)
            return;

        facility.OnClick();
        if (GameMain.This.PlaceEditMode == false)
            FocusFacility(facility);


        if (GameMain.This.IsPossableClickFacility)
        {
            NGUI_Main.Instance.PageController.OnClick_Facility(facility);
        }
    }

    void OnPickFacility(GameFacility facility)
    {
        if (facility.Pickable == false)
            return;

        // Picking is refused when there is no gauge bar manager or when this facility has a gauge
        // bar.
        if (Mgr_Gaugebar.instance == null || Mgr_Gaugebar.instance.IsExistGaugebar(facility.gameObject))
            return;
        
        facility.OnPick();

        // In edit mode, selecting a different facility first tries to confirm the previously
        // selected one where it stands. The item index and money type are not used on that
        // edit-mode path. If it cannot be placed there, it is cancelled back to its origin.
        if (GameMain.This.CurSelectUnitObject != null && GameMain.This.CurSelectUnitObject != facility.gameObject &&
            GameMain.This.PlaceEditMode && !UnitPlacing_OK(GameMain.This.CurSelectUnitObject, 0, MONEY_TYPE.MONEY_UNKNOWN))
        {
            UnitPlacing_CANCEL(GameMain.This.CurSelectUnitObject);
        }

        // When facility clicks are allowed, the pick ends here and the facility is not made
        // draggable.
        if (GameMain.This.IsPossableClickFacility)
        {
            return;
        }

        if (GameMain.This.PlaceEditMode == true)
        {
            // Frees the facility's tiles while it is being moved. The confirm or cancel methods
            // register them again through SetPlaceObjectTile.
            GameMain.TileMap.RemoveUseTile(facility.PlaceTileList);
            facility.PlaceTileList.Clear();
            GameObject FacilityObject = facility.gameObject;
            {
                GameMain.This.CurSelectUnitObject = FacilityObject;
                PickObject = FacilityObject;
                facility.IsFront = true;
                if (Mgr_BuildMenu.instance != null)
                {
                    Mgr_BuildMenu.instance.CreateBuildMenu_EditMode(facility.gameObject);
                }
            }
        }
        else if (facility.IsBuyMode == true)
        {
            GameMain.TileMap.RemoveUseTile(facility.PlaceTileList);
            facility.PlaceTileList.Clear();
            GameObject FacilityObject = facility.gameObject;
            {
                GameMain.This.CurSelectUnitObject = FacilityObject;
                PickObject = FacilityObject;
                facility.IsFront = true;
            }
        }
    }

    void OnPickGround()
    {
    }

    /// <summary>
    ///  배치 지형 수락
    /// </summary>
    /// <param name="obj">건물 게임 오브젝트</param>
    public bool UnitPlacing_OK(GameObject obj, uint idxItem, MONEY_TYPE eMoneyType)
    {
        // Rechecks placement at the facility's current position and returns false if it is
        // blocked. In edit mode it registers tiles, clears the selection and sends a relocate
        // request for the facility and, for roads, each linked facility. In buy mode it needs the
        // item in the item table and a price in the gold or gem table, and any other money type is
        // an error. It then sends a build request tagged with the object's instance ID and removes
        // the local object.
        GameFacility gameFacility = obj.GetComponent<GameFacility>();

        if (GameMain.This.PlaceEditMode == true)
        {
            List<int> tileList = new List<int>();
            // Local state is changed before the relocate request below, so a false return from the
            // send does not undo the tile registration or the cleared selection.
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.transform.position, ref gameFacility, ref tileList, false);
            
            if(gameFacility.IsPlaceable == true)
            {
                gameFacility.IsFront = false;
                SetPlaceObjectTile(gameFacility, ref tileList);

                if (obj == GameMain.This.CurSelectUnitObject)
                    GameMain.This.CurSelectUnitObject = null;

                UNIT_ROTATE_TYPE ENUM_INPUT_rotate = gameFacility.UnitRotateType;
                if (SimulationComponent.SendUnitRelocate(gameFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(gameFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                if (gameFacility.UnitSortType == UNIT_SORT_TYPE.UST_ROAD)
                {
                    List<GameFacility> tLinkFacilityList = gameFacility.GetLinkFacility();
                    foreach (GameFacility LinkFacility in tLinkFacilityList)
                    {
                        ENUM_INPUT_rotate = LinkFacility.UnitRotateType;
                        if (SimulationComponent.SendUnitRelocate(LinkFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(LinkFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                    }
                }

                return true;
            }
        }
        else
        {
            List<int> tileList = new List<int>();
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.transform.position, ref gameFacility, ref tileList, false);

            if (gameFacility.IsPlaceable == true)
            {
                CItemDataTable tCItemDataTable = null;
                if (ShareComponent.LookupTable<CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref tCItemDataTable) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }


                CItemData kCItemData = null;
                if (tCItemDataTable.LookupData(idxItem, ref kCItemData) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }


                CClientLand kPlayerLand = SimulationComponent.Land;
                switch (eMoneyType)
                {
                    case MONEY_TYPE.MONEY_GOLD:
                        {
                            CGoldPriceTable kGoldPriceTable = null;
                            if (ShareComponent.LookupTable<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE, ref kGoldPriceTable) == false)
                            {
                                return CDebugRule.ErrorReturn<bool>(false);
                            }


                            CGoldPrice kGoldPrice = null;
                            if (kGoldPriceTable.LookupData(idxItem, ref kGoldPrice) == false)
                            {
                                return CDebugRule.ErrorReturn<bool>(false);
                            }

                            // Too little gold or gems returns a plain false without an error,
                            // before any tiles or requests are touched.
                            if (kPlayerLand.Money.IsEnoughGold(kGoldPrice.Gold) == false)
                                return false;
                        }
                        break;
                    case MONEY_TYPE.MONEY_GEM:
                        {
                            CGemPriceTable tCGemPriceTable = null;
                            if (ShareComponent.LookupTable<CGemPriceTable>(TABLE_TYPE.GEM_PRICE, ref tCGemPriceTable) == false)
                            {
                                return CDebugRule.ErrorReturn<bool>(false);
                            }


                            CGemPrice kGemPrice = null;
                            if (tCGemPriceTable.LookupData(idxItem, ref kGemPrice) == false)
                            {
                                return CDebugRule.ErrorReturn<bool>(false);
                            }


                            if (kPlayerLand.Money.IsEnoughGem(kGemPrice.Gem) == false)
                                return false;
                        }
                        break;
                    default:
                        return CDebugRule.ErrorReturn<bool>(false);
                }

                UNIT_ROTATE_TYPE ENUM_INPUT_rotate = gameFacility.UnitRotateType;
                if (SimulationComponent.SendUnitBuild(idxItem, eMoneyType, CUnityRule.ConvertVector(gameFacility.gameObject.transform.position), ENUM_INPUT_rotate, gameFacility.gameObject.GetInstanceID()) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                SetPlaceObjectTile(gameFacility, ref tileList);
                gameFacility.IsFront = false;

                if (obj == GameMain.This.CurSelectUnitObject)
                    GameMain.This.CurSelectUnitObject = null;

                // Blocks further clicks and picks on this object during the rest of the frame,
                // before it is destroyed.
                gameFacility.Pickable = false;

                if (gameFacility.UnitSortType == UNIT_SORT_TYPE.UST_ROAD)
                {
                    List<GameFacility> tLinkFacilityList = gameFacility.GetLinkFacility();
                    foreach (GameFacility LinkFacility in tLinkFacilityList)
                    {
                        ENUM_INPUT_rotate = LinkFacility.UnitRotateType;
                        if (SimulationComponent.SendUnitRelocate(LinkFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(LinkFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                    }
                }


                // Unity removes the object at the end of the frame, so the caller should not use
                // obj after a true result.
                Destroy(obj);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    ///  배치 지형 수락 ( 아이템 변형 )
    /// </summary>
    /// <param name="obj">건물 게임 오브젝트</param>
    public bool UnitPlacingFromItem_OK(GameObject obj, CSimulationIdentity idItem)
    {
        // Same flow as UnitPlacing_OK, with two differences in the non-edit path. It sends a
        // rebuild for an existing item identity instead of checking prices, and it keeps the
        // object instead of destroying it. Its edit-mode path also makes the facility unpickable.
        GameFacility gameFacility = obj.GetComponent<GameFacility>();

        if (GameMain.This.PlaceEditMode == true)
        {
            List<int> tileList = new List<int>();
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.transform.position, ref gameFacility, ref tileList, false);

            if (gameFacility.IsPlaceable == true)
            {
                gameFacility.IsFront = false;
                SetPlaceObjectTile(gameFacility, ref tileList);

                if (obj == GameMain.This.CurSelectUnitObject)
                    GameMain.This.CurSelectUnitObject = null;

                UNIT_ROTATE_TYPE ENUM_INPUT_rotate = gameFacility.UnitRotateType;
                if (SimulationComponent.SendUnitRelocate(gameFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(gameFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                gameFacility.Pickable = false;

                if (gameFacility.UnitSortType == UNIT_SORT_TYPE.UST_ROAD)
                {
                    List<GameFacility> tLinkFacilityList = gameFacility.GetLinkFacility();
                    foreach (GameFacility LinkFacility in tLinkFacilityList)
                    {
                        ENUM_INPUT_rotate = LinkFacility.UnitRotateType;
                        if (SimulationComponent.SendUnitRelocate(LinkFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(LinkFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                    }
                }

                return true;
            }
        }
        else
        {
            List<int> tileList = new List<int>();
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.transform.position, ref gameFacility, ref tileList, false);

            if (gameFacility.IsPlaceable == true)
            {
                SetPlaceObjectTile(gameFacility, ref tileList);
                gameFacility.IsFront = false;

                if (obj == GameMain.This.CurSelectUnitObject)
                    GameMain.This.CurSelectUnitObject = null;

                UNIT_ROTATE_TYPE ENUM_INPUT_rotate = gameFacility.UnitRotateType;
                if (SimulationComponent.SendUnitRebuild(idItem, CUnityRule.ConvertVector(gameFacility.gameObject.transform.position), ENUM_INPUT_rotate, gameFacility.gameObject.GetInstanceID()) == false)
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }


                if (gameFacility.UnitSortType == UNIT_SORT_TYPE.UST_ROAD)
                {
                    List<GameFacility> tLinkFacilityList = gameFacility.GetLinkFacility();
                    foreach (GameFacility LinkFacility in tLinkFacilityList)
                    {
                        ENUM_INPUT_rotate = LinkFacility.UnitRotateType;
                        if (SimulationComponent.SendUnitRelocate(LinkFacility.SimulPlacementUnit.Self, CUnityRule.ConvertVector(LinkFacility.gameObject.transform.position), ENUM_INPUT_rotate) == false)
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                    }
                }

                return true;
            }
        }

        return false;
    }

    public void UnitPlacing_ROTATE(GameObject targetObject)
    {
        // A null target is ignored. The placement check runs at the current position, and
        // RotateReverse is called after it.
        if (targetObject != null)
        {
            GameFacility gameFacility = targetObject.GetComponent<GameFacility>();

            List<int> tileList = new List<int>();
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.transform.position, ref gameFacility, ref tileList, false);

            gameFacility.RotateReverse();
        }
    }
    /// <summary>
    ///  배치 지형 취소
    /// </summary>
    /// <param name="targetObject">건물 게임 오브젝트</param>
    public bool UnitPlacing_CANCEL(GameObject targetObject)
    {
        // In edit mode, it returns the facility to its stored origin and registers tiles there. It
        // clears the selection and the picked field directly, which bypasses the PickObject setter
        // and keeps the drag offset. If the origin is blocked, it returns false and the object
        // stays selected. A buy-mode preview is simply destroyed.
        GameFacility gameFacility = targetObject.GetComponent<GameFacility>();

        if (GameMain.This.PlaceEditMode == true)
        {
            List<int> tileList = new List<int>();
            gameFacility.IsFront = false;
            gameFacility.ResetRotate();         /* 마지막 저장위치로 원위치 시킨다 */
            gameFacility.IsPlaceable = GameMain.TileMap.SetPlacement(gameFacility.OriginPosition, ref gameFacility, ref tileList, false);

            if (gameFacility.IsPlaceable == true)
            {

                SetPlaceObjectTile(gameFacility, ref tileList);

                if (targetObject == GameMain.This.CurSelectUnitObject)
                {
                    GameMain.This.CurSelectUnitObject = null;
                }
                if (targetObject == m_PickObject)
                {
                    m_PickObject = null;
                }
                return true;
            }
        }
        else if (gameFacility.IsBuyMode == true)
        { 
            if (targetObject == GameMain.This.CurSelectUnitObject)
            {
                GameMain.This.CurSelectUnitObject = null;
            }

            Destroy(targetObject);
            return true;
        }

        return false;
    }

    /// <summary>
    ///  건물을 판매한다
    /// </summary>
    public void UnitPlacing_SELL(GameObject obj)
    {
        // Clears the selection, asks the simulation to demolish the unit, tells the page
        // controller, frees its tiles and removes the object.
        GameFacility gameFacility = obj.GetComponent<GameFacility>();

        if (GameMain.This.CurSelectUnitObject == obj)
            GameMain.This.CurSelectUnitObject = null;

        // 기지에게 유닛 판매 요청
        SimulationComponent.SendUnitDemolish(gameFacility.SimulPlacementUnit.Self);

        NGUI_Main.Instance.PageController.OnRemoveFacility(gameFacility);

        gameFacility.Pickable = false;
        GameMain.TileMap.RemoveUseTile(gameFacility.PlaceTileList);
        Destroy(obj);
    }

    public void UnitPlacing_Recall(GameObject obj)
    {
        // Same steps as UnitPlacing_SELL, except that it asks the simulation to recall the unit
        // instead of demolishing it.
        GameFacility gameFacility = obj.GetComponent<GameFacility>();

        if (GameMain.This.CurSelectUnitObject == obj)
            GameMain.This.CurSelectUnitObject = null;

        // 기지에게 유닛 회수 요청
        SimulationComponent.SendUnitRecall(gameFacility.SimulPlacementUnit.Self);

        NGUI_Main.Instance.PageController.OnRemoveFacility(gameFacility);

        gameFacility.Pickable = false;
        GameMain.TileMap.RemoveUseTile(gameFacility.PlaceTileList);
        Destroy(obj);
    }


    public void FocusSimulationObject(CSimulationObject simulObj)
    {
        // Does nothing when no scene object matches the snapshot. Unlike FocusCamera, it moves the
        // target even in extend mode or during a press.
        GameObject gameObj = ION_ObjectManager.FindObject(simulObj.Snapshot);
        if (gameObj != null)
        {
            m_ElpisTargetPos = gameObj.transform.position;
        }
    }
}
