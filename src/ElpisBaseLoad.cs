/*
 * Builds the town scene over several frames from a coroutine that Start launches. The coroutine
 * sets up the tile map, waits for three upgrade anchor nodes, creates and places a facility for
 * each unit in the land inventory, loads the placement plane and expansion cursor props, and
 * spawns avatars according to their condition and behavior. It fills m_LoadingObjects and
 * m_LoadingActors, which CheckLoadingObjects polls until everything has loaded; it then signals
 * back through bCheckLoadingObjects. After that it loads the hero, waits for the camera and for
 * GameMain.OnElpisLoadEnd to be assigned, runs optional notice and download processes and may play
 * the prologue. Finally it invokes OnElpisLoadEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class ElpisBaseLoad : MonoBehaviour
{
    static Tile_Expand m_ExpandCusor;
    static Facility_Plane m_FacilityPlane = null;
    public static Tile_Expand ExpandCusor
    {
        get { return m_ExpandCusor; }
        set { m_ExpandCusor = value; }
    }
    public static Facility_Plane FacilityPlane
    {
        get { return m_FacilityPlane; }
        set { m_FacilityPlane = value; }
    }

    public static CClientFriend CheckFriend;
    /// <summary>
    /// CheckLoadingObjects clears this flag when it starts and sets it when both wait phases
    /// finish; Coroutine_ElpisLoad polls it each frame.
    /// </summary>
    bool bCheckLoadingObjects = false;
    List<GameFacility> m_LoadingObjects = new List<GameFacility>();
    List<GameActor> m_LoadingActors = new List<GameActor>();
    CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    void Start()
    {

        // Frees unused assets and forces a collection before the heavy loading starts, then hands
        // all work to the coroutine.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StartCoroutine(Coroutine_ElpisLoad());
    }

    /// <summary>
    /// The first pass returns false as soon as any of avatar01 to avatar03 is missing, so the
    /// caller retries next frame. Only when all three exist is ms_UpgradeNodes rebuilt, in name
    /// order, so index 0 is avatar01.
    /// </summary>
    bool FindUpgradeNodes()
    {
        int loop = 0;
        for (loop = 1; loop <= 3; ++loop)
        {
            Transform node = CSnapshotRule.This.FindChildNodeRecursively(gameObject, "avatar0" + loop.ToString());
            if (node == null)
                return false;
        }

        GameMain.ms_UpgradeNodes = new List<GameObject>();
        for (loop = 1; loop <= 3; ++loop)
        {
            Transform node = CSnapshotRule.This.FindChildNodeRecursively(gameObject, "avatar0" + loop.ToString());
            if(node != null)
            {
                // Skips a node already in the list, so two names resolving to the same object give
                // one entry.
                if (GameMain.ms_UpgradeNodes.Contains(node.gameObject) == false)
                    GameMain.ms_UpgradeNodes.Add(node.gameObject);
            }
        }

        return true;
    }
    /// <summary>
    /// Clears the static references to the plane and cursor that the coroutine assigned.
    /// </summary>
    public void Close()
    {
        FacilityPlane = null;
        ExpandCusor = null;
    }
    void OnDestroy()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "Call ElpisBaseLoad::OnDestroy()");

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// Runs in two phases. It first waits for every facility to finish loading, then refreshes
    /// links and snaps auto-positioned facilities. After that it waits for every actor's parts, so
    /// an empty list passes a phase at once.
    /// </summary>
    IEnumerator CheckLoadingObjects()
    {
        bCheckLoadingObjects = false;

        CDebugRule.Log(LOG_TYPE.DEBUG, "CheckLoadingObjects()...");

        while (true)
        {
            bool bAllLoad = true;
            // Stops at the first unfinished object and yields one frame; the whole list is scanned
            // again next frame.
            foreach (ION_Object obj in m_LoadingObjects)
            {
                if (obj.IsLoadEnd == false)
                {
                    bAllLoad = false;
                    break;
                }
            }

            if (bAllLoad == false)
                yield return null;
            else
                break;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "m_LoadingObjects RefreshLinkInfo Start..");
        foreach (ION_Object obj in m_LoadingObjects)
        {
            // The as-cast yields null for entries that are not facilities, and those are skipped.
            GameFacility facility = obj as GameFacility;

            if (facility != null)
            {
                facility.RefreshLinkInfo();

                // A facility whose ItemIndex is listed in the auto-position table takes the
                // position and rotation of the child node named by that index; for example,
                // ItemIndex 1203 looks for a child called "1203".
                if(AutoPositionUnitDataTable.This != null && AutoPositionUnitDataTable.This.FindData(facility.SimulPlacementUnit.ItemIndex))
                {
                    Transform node = CSnapshotRule.This.FindChildNodeRecursively(this.gameObject, facility.SimulPlacementUnit.ItemIndex.ToString());

                    if (node != null)
                    {
                        facility.gameObject.transform.position = node.position;
                        facility.gameObject.transform.rotation = node.rotation;
                    }
                }
            }
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "m_LoadingObjects RefreshLinkInfo Start..end");

        CDebugRule.Log(LOG_TYPE.DEBUG, "m_LoadingActors Check Start..");
        while (true)
        {
            bool bAllLoad = true;
            foreach (GameActor obj in m_LoadingActors)
            {
                if (obj.AllPartsLoadEnd == false)
                {
                    bAllLoad = false;
                    break;
                }
            }

            if (bAllLoad == false)
                yield return null;
            else
                break;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "m_LoadingActors Check Start...end");

        bCheckLoadingObjects = true;

        CDebugRule.Log(LOG_TYPE.DEBUG, "CheckLoadingObjects()...end");
    }
    IEnumerator Coroutine_ElpisLoad()
    {
        // On a new login that may show the intro, the town ambience object is stored and hidden
        // and the prologue plays later under the same test. Otherwise the town music starts now.
        if (UISavedValue.IsNewLogin == true && UIHelper.IsCanOpen_Intro() == true)
        {
            PrologueController.ActiveObject = GameObject.Find("AMB_Town");
            if (PrologueController.ActiveObject != null)
            {
                PrologueController.ActiveObject.SetActive(false);
            }
        }
        else
        {
            //사운드 플레이 부분
            ION_GameSoundManager.This.PlayMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, "Sound/BGM/Town", 0f);
        }
        //Tile 설정
        GameMain.ElpisTileMapSetting();

        // Keeps yielding until all three upgrade anchors exist, because the metamorphosis case
        // indexes ms_UpgradeNodes.
        while (FindUpgradeNodes() == false)
            yield return null;

        //Facility
        Dictionary<ulong, GameFacility> _TrainUnits = new Dictionary<ulong, GameFacility>();
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Units Making...");
        foreach (CClientUnit unit in SimulationComponent.Land.UnitInventory.IterateContent())
        {
            Vector3 vPos = CUnityRule.ConvertVector(unit.Location);

            //loading list insert for spped done
            GameObject UnitGameObject = GameMain.ObjectFactory.CreateFacility(unit);
            GameFacility facility = UnitGameObject.GetComponent<GameFacility>();

            // Queued for the load wait before placement, so it is waited on whether or not
            // placement succeeds.
            m_LoadingObjects.Add(facility);

            // Tiles are marked as used only when placement succeeds.
            if (GameMain.TileMap.SetPlacement(vPos, ref facility, ref facility.PlaceTileList, false) == true)
            {
                GameMain.TileMap.AddUseTile(ref facility.PlaceTileList, facility.Walkable);
            }

            // Dictionary.Add throws ArgumentException if two training units share an identity.
            if (unit.RoleType == UNIT_ROLE_TYPE.URT_TRAINING && !unit.IsEmptyObserver())
                _TrainUnits.Add(unit.Self.Identity, facility);
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Units Making...end");


        //Tile UI
        Object obj = GameMain.AssetManager.LoadAsset("Background/Props/arrange_plane", typeof(GameObject));
        GameObject go = Instantiate(obj) as GameObject;
        // The placement plane is created hidden.
        m_FacilityPlane = CSnapshotRule.CheckAddControl<Facility_Plane>(go);
        go.SetActive(false);

        //Tile Extend UI
        obj = GameMain.AssetManager.LoadAsset("Background/Props/Tile_Extend_Select", typeof(GameObject));
        go = Instantiate(obj) as GameObject;
        ExpandCusor = go.GetComponent<Tile_Expand>();

        //Avatar
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Avatar Making...");
        GameObject LoadActor = null;
        foreach (CClientAvatar avatar in SimulationComponent.Land.AvatarInventory.IterateContent())
        {
            CClientAvatar rAvatar = avatar;
            switch (rAvatar.ConditionType)
            {
                case CONDITION_TYPE.CONDITION_HEALTH:
                    if (rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_WANDER)
                        LoadActor = GameMain.TileMap.SpawnAvatar(rAvatar);
                    else if (rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_TRAINING)
                    {
                        //작업한 유닛에 만들어 줍니다. 트레이닝 아바타가 진가입니다.                       
                        LoadActor = GameMain.ObjectFactory.CreateTownAvatar(ref rAvatar);
                        // Attaches the trainer to the first observed work whose unit is a tracked
                        // training facility, then stops, so one avatar trains at most one
                        // facility.
                        foreach(CClientWork work in rAvatar.IterateObserver())
                        {
                            if (_TrainUnits.ContainsKey(work.UnitIdentity.Identity) == true)
                            {
                                GameFacility facility = _TrainUnits[work.UnitIdentity.Identity];
                                facility.Trainer = LoadActor;
                                LoadActor.GetComponent<ActorController>().DoTraining();
                                break;
                            }
                        }
                    }
                    break;
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    if (rAvatar.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_CHANGING)
                        CDebugRule.Error();
                    else
                    {
                        LoadActor = GameMain.ObjectFactory.CreateTownAvatar(ref rAvatar);

                        // Seat is 1-based: Seat 2 gives index 1, which is avatar02. A seat outside
                        // 1 to 3 leaves the avatar created but without the upgrade pose.
                        int index = rAvatar.UpgradeProxy.Seat - 1;
                        if (index >= 0 && index < GameMain.ms_UpgradeNodes.Count)
                        {
                            GameObject _go = GameMain.ms_UpgradeNodes[index];
                            CSnapshotRule.CheckAddControl<TrainControl>(LoadActor).SetUpgrading(_go.transform);
                            LoadActor.GetComponent<ActorController>().DoUpgrading();
                        }
                    }
                    break;
                // Suspended and dead avatars are both spawned on the tile map and switched to
                // ghost mode.
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                case CONDITION_TYPE.CONDITION_DEATH:
                    LoadActor = GameMain.TileMap.SpawnAvatar(rAvatar);

                    if (LoadActor != null)
                    {
                        ActorController ctrl = LoadActor.GetComponent<ActorController>();
                        ctrl.SetDeathGhostMode();
                    }

                    break;
                default:
                    CDebugRule.Error();
                    break;
            }

            //list insert?
            if (LoadActor != null)
            {
                // Collected so CheckLoadingObjects can wait for all the avatar's parts.
                m_LoadingActors.Add(LoadActor.GetComponent<GameActor>());
            }

            //for tile setting done stop..
            yield return null;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Avatar Making...end.");

        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Unit&Avatar Load Wait...");
        // Runs the wait as a separate coroutine and polls its completion flag.
        StartCoroutine(CheckLoadingObjects());
        while (bCheckLoadingObjects == false)
        {
            yield return null;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Unit&Avatar Load Wait...end");

        //Hero
        CameraControl CameraControl = GameMain.This.ElpisHeroLoad();

        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Camera Setting Wait...");
        // The hero load returns the camera controller, which is polled until its start-up
        // finishes.
        while (CameraControl.IsStartOK() == false)
        {
            yield return null;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "Elpis Camera Setting Wait...end.");

        //on elpis load end 등록 된거 있음 마무이 처리 기다림
        while (GameMain.This.OnElpisLoadEnd == null)
            yield return null;

        // Runs the notice download only on a new login with a patch root link, and blocks until it
        // is done before disposing it.
        if (UISavedValue.IsNewLogin && !string.IsNullOrEmpty(PatchProcess.m_strPatchRootLink))
        {
            NoticeProcess _NoticeProcess = NoticeProcess.StartDownLoad(PatchProcess.m_strPatchRootLink, null);
            while (_NoticeProcess.isDone == false)
                yield return null;
            _NoticeProcess.Dispose();
            _NoticeProcess = null;
        }
        // The download option process runs whenever a patch root link exists, on a new login or
        // not.
        if (!string.IsNullOrEmpty(PatchProcess.m_strPatchRootLink))
        {
            DownLoadOption _Process = DownLoadOption.StartDownLoad(PatchProcess.m_strPatchRootLink, null);
            while (_Process.isDone == false)
                yield return null;
            _Process.Dispose();
            _Process = null;
        }


        // For the prologue, the UI, input and camera are switched off. The prologue scene is
        // loaded additively, and control stays here until IntroEnd becomes true. The settings are
        // then restored.
        if (UISavedValue.IsNewLogin == true && UIHelper.IsCanOpen_Intro() == true)
        {            
            // Reset before loading so a leftover true from earlier cannot skip the wait.
            PrologueController.IntroEnd = false;

            // The reference is kept because GameObject.Find returns only active objects, so the
            // root could not be found again to reactivate it.
            GameObject uiroot = GameObject.Find("UIRoot");
            uiroot.SetActive(false);
            ElpisCommandController.ElpisCommandControl.InpuEnable = false;
            CameraControl.CameraEnable(false);

            ION_GameSoundManager.This.PlayMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, "Sound/BGM/Prologue_BGM", 0f);

            Application.LoadLevelAdditiveAsync("Prologue_S1");
            CDebugRule.Log(LOG_TYPE.WARNING, "PrologueController.IntroEnd : " + PrologueController.IntroEnd);
            while (!PrologueController.IntroEnd)
            {
                yield return null;
            }

            ION_GameSoundManager.This.PlayMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, "Sound/BGM/Town", 0f);

            CameraControl.CameraEnable(true);

            ElpisCommandController.ElpisCommandControl.InpuEnable = true;
            uiroot.SetActive(true);
        }

        // The earlier wait guarantees this delegate is non-null here.
        GameMain.This.OnElpisLoadEnd();

        gameObject.AddComponent<CloudeGenerator>();

        if (CClientRule.ServiceType == SERVICE_TYPE.SERVICE_ALPHA && CheckFriend != null && CheckFriend.SortType == FRIEND_SORT_TYPE.FST_NPC)
        {
        }

        // CheckFriend is reset once each load completes.
        CheckFriend = null;
    }
}
