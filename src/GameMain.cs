using UnityEngine;
using System.Collections;
using ION;
using ION.Engine;
using ION.Share;
using ION.Network;
using ION.Link;
using ION.Simulation;
using ION.Task;
using ION.Presentation;
using ION.Rule;
using ION.Math;
using System.Collections.Generic;

#region Scene
public class GameMain : MonoBehaviour
{
    public static bool ms_bUseReduceEffect = false;
    public ION_GameMainPacketManager PacketManager
    {
        get { if (ms_PacketManager == null) ms_PacketManager = new ION_GameMainPacketManager(); return ms_PacketManager; }
        set { ms_PacketManager = value; }
    }

    public static ION_AssetManager  ms_AssetManager;
    private static ION_GameObjectFactory ms_ObjectFactory = null;
    private static ION_RegenManager ms_RegenManager = null;

    private static ION_ObjectManager ms_ObjectManager = null;
    private static ION_GameSoundManager ms_SoundManager = null;
    private static ION_GameMainPacketManager ms_PacketManager = null;

    public static ION_AssetManager AssetManager
    {
        get
        {
            if (ms_AssetManager == null)
            {
                if (Application.isPlaying)
                {
                    GameObject o = new GameObject("AssetManager");
                    ms_AssetManager = o.AddComponent<ION_AssetManager>();
                    DontDestroyOnLoad(o);
                }
                else
                {
                    GameObject o = new GameObject("AssetManager");
                    ms_AssetManager = o.AddComponent<ION_AssetManager>();
                }
            }
            return ms_AssetManager;
        }
    }

    public static ION_GameObjectFactory ObjectFactory
    {
        get
        {
            if (ms_ObjectFactory == null)
            {
                GameObject o = new GameObject("GameObjectFactory");
                ms_ObjectFactory = o.AddComponent<ION_GameObjectFactory>();
                DontDestroyOnLoad(o);
            }
            return ms_ObjectFactory;
        }
    }

    public static ION_RegenManager RegenManager
    {
        get { if ( ms_RegenManager == null ) ms_RegenManager = new ION_RegenManager(); return ms_RegenManager; } 
        set { ms_RegenManager = value; }
    }

    public static ION_ObjectManager ObjectManager
    {
        get { if( ms_ObjectManager == null ) ms_ObjectManager = new ION_ObjectManager(); return ms_ObjectManager; }
        set { ms_ObjectManager = value; }
    }

    public static ION_GameSoundManager SoundManager
    {
        get { if (ms_SoundManager == null) ms_SoundManager = new ION_GameSoundManager(); return ms_SoundManager; }
        set { ms_SoundManager = value; }
    }

    protected CShareTimer Timer { get { return CShareTimer.Instance; } }
    protected CClientOption Option { get { return ION.CClientOption.Instance; } }
    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    protected CClientNetworkComponent NetworkComponent { get { return CClientNetworkComponent.Instance; } }
    protected CClientLinkComponent LinkComponent { get { return CClientLinkComponent.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
    protected CClientTaskComponent TaskComponent { get { return CClientTaskComponent.Instance; } }
    protected CClientPresentationComponent PresentationComponent { get { return CClientPresentationComponent.Instance; } }

    public static bool UseReduceEffect
    {
        get { return ms_bUseReduceEffect; }
        set 
        {
            if (ms_bUseReduceEffect != value)
            {
                PlayerPrefs.SetInt("ReduceEffect", value == false ? 0 : 1);
                PlayerPrefs.Save();
            }
            ms_bUseReduceEffect = value;
        }
    }
    public static bool TouchInput
    {
        get;
        set;
    }

        public void AttachModules()
        {
            gameObject.CheckAddControl<DRATADEXMercuryScript>();
            gameObject.CheckAddControl<DRATADEXOfferWallScript>();
            gameObject.CheckAddControl<DRATADEXHub2Script>();
            gameObject.CheckAddControl<DRATADEXMopubScript>();
            gameObject.CheckAddControl<C2SActiveUserScript>();
            gameObject.CheckAddControl<C2SFlurryScript>();            
            if ( VersionSetting.IsUseInAppActive == true )
            {
                gameObject.CheckAddControl<InAppUnityScript>();
            }
            gameObject.CheckAddControl<LL_Notification>();
            if( Application.platform == RuntimePlatform.IPhonePlayer)
            gameObject.CheckAddControl<GameCenterControl>();
            gameObject.CheckAddControl<PartyTrackScript>();
        }
    #region Active

    public void ActiveUserActive()
    {
        C2SActiveUserScript acts = GetComponent<C2SActiveUserScript>();
        if (acts != null)
        {
            acts.Run();
        }
    }

    public void ActiveUserReset()
    {
        C2SActiveUserScript acts = GetComponent<C2SActiveUserScript>();
        if (acts != null)
        {
            acts.Reset();
        }
    }

    #endregion

    #region InApp

    public bool ShopStart()
    {
        InAppUnityScript iauScript = GetComponent<InAppUnityScript>();
        if (iauScript != null)
        {
            return iauScript.ShopStart();    
        }
        return false;        
    }

    public void ShopItemBuyFinish()
    {
        InAppUnityScript iauScript = GetComponent<InAppUnityScript>();
        if (iauScript != null)
        {
            iauScript.OnReceivedInAppItem();
        }
    }

    public bool ShopEnd()
    {
        InAppUnityScript iauScript = GetComponent<InAppUnityScript>();
        if (iauScript != null)
        {
            return iauScript.ShopEnd();
        }
        return false;
    }

    public void CloseInApp()
    {
        InAppUnityScript iauScript = GetComponent<InAppUnityScript>();
        if (iauScript != null)
        {
            iauScript.BuyClear();
            iauScript.ShopEnd();
        }
    }

    public bool InAppItemBuy(string pid)
    {
        InAppUnityScript iauScript = GetComponent<InAppUnityScript>();
        if (iauScript != null)
        {
            return iauScript.ItemBuy(pid);
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region MERCURY

    public void ShowMercury_Notice(bool bAbsolute)
    {
        DRATADEXMercuryScript mc_script = GetComponent<DRATADEXMercuryScript>();
        if (mc_script != null)
        {
            if(bAbsolute)
                mc_script.Show_Notice();
            else
                mc_script.AutoShow_Notice();
        }
        else if (Application.isEditor == false)
        {
            Debug.LogError("Mercury object Not found!!!!");
        }
    }

    public void ShowMercury_Event(bool bAbsolute)
    {
        DRATADEXMercuryScript mc_script = GetComponent<DRATADEXMercuryScript>();
        if (mc_script != null)
        {
            if(bAbsolute)
                mc_script.Show_Event();
            else
                mc_script.AutoShow_Event();
        }
        else if (Application.isEditor == false)
        {
            Debug.LogError("Mercury object Not found!!!!");
        }
    }

    public void SetMercuryUID(string strUID)
    {
        DRATADEXMercuryScript mc_script = GetComponent<DRATADEXMercuryScript>();
        if (mc_script != null)
        {
            mc_script.SetUID(strUID);
        }
    }

    #endregion

    #region OfferWall
    public void InitOfferWall(string strUID)
    {
        DRATADEXOfferWallScript mc_script = GetComponent<DRATADEXOfferWallScript>();
        if ( mc_script != null )
        {
            mc_script.Init(strUID);
        }
        else if (Application.isEditor == false)
        {
            Debug.LogError("Offerwall object Not found!!!!");
        }
    }

    public void ShowOfferWall()
    {
        DRATADEXOfferWallScript mc_script = GetComponent<DRATADEXOfferWallScript>();
        if ( mc_script != null )
        {
            mc_script.Show();
        }
    }
    #endregion

    #region MoPub

    public bool MoPubShow(bool bShow)
    {
        DRATADEXMopubScript mopub_script = GetComponent<DRATADEXMopubScript>();
        if (mopub_script)
        {
            mopub_script.SetShow(bShow);
            return true;
        }

        return false;
    }

    #endregion

    #region Flurry
    public void SendFlurry(string strEvent_ID, string strParamName, string strParamValue)
    {
        C2SFlurryScript flurry_script = GetComponent<C2SFlurryScript>();
        if (flurry_script)
        {
            flurry_script.Send(strEvent_ID, strParamName, strParamValue);
        }
    }
    #endregion

    #region HUB2
    public void SetNewBannerUID(string strUID)
    {
    }

    public void AciveNewsBanner(bool bActive)
    {
    }

    #endregion

    void Awake()
    {
        This = this;

        int iUseReduceEffect = PlayerPrefs.GetInt("ReduceEffect", 0);
        ms_bUseReduceEffect = iUseReduceEffect == 0 ? false : true;

        gameObject.AddComponent<AudioListener>();

        if (ms_AssetManager == null)
        {
            ms_AssetManager = gameObject.AddComponent<ION_AssetManager>();
        }

        CClientBuilder clientBuilder = new CClientBuilder();

        string optionFilePath = ION.Rule.CPathRule.PathOptionFile();
        if (!clientBuilder.Build(optionFilePath))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

        if (!PresentationComponent.StartUp())
        {
            ION.Rule.CDebugRule.Error();
            return;
        }
        ION_GameObjectFactory objfactory = ObjectFactory;
        ION_RegenManager regenManager = RegenManager;
        ION_ObjectManager objmanager = ObjectManager;
        ION_GameSoundManager soundmanager = SoundManager;
        ION_GameMainPacketManager packetmanager = PacketManager;
        ms_LandMask = 1 << LayerMask.NameToLayer("Ground");
    }

    IEnumerator Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TouchInput = true;
        }
        else
        {
            TouchInput = false;
        }

        Application.targetFrameRate = 60;

        while (AssetManager.IsReady == false) 
        {
            yield return null;
        }

        StartCoroutine(ShareComponent.LoadPreLanguageAsync("Table/PreLanguageTree"));
        StartCoroutine(NetworkComponent.WebManager.NavigateDocument());
        StartCoroutine(NetworkComponent.SocketManager.DispatchEvent());
        StartCoroutine(Tick());
    }

    void Update()
    {
    }

    void OnApplicationPause(bool bPause)
    {
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "GameMain OnApplicationPause (Start): " + bPause);

        if (TaskComponent.IsAvailable == false)
        {
            return;
        }
        if( ( Application.isEditor == false ) || ION.Rule.CDebugRule.IsUsePause == true )
        if (bPause)
        {
            if (TaskComponent.Suspend() == false)
            {
                ION.Rule.CDebugRule.Error();
            }
        }
        else
        {
            if (TaskComponent.Resume() == false)
            {
                ION.Rule.CDebugRule.Error();
            }
        }
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "GameMain OnApplicationPause (End): " + bPause);
    }

    void OnApplicationQuit()
    {
        if (TaskComponent.IsAvailable)
        {
            if (TaskComponent.IsLogin)
            {
                if (TaskComponent.Logout() == false)
                {
                    ION.Rule.CDebugRule.Error();
                    return;
                }
                StartCoroutine(NetworkComponent.WebManager.NavigateDocument());
            }
        }

        PresentationComponent.ShutDown();
    }

    void OnDestroy()
    {
        if ( ms_LogManager )
        {
            DestroyImmediate( ms_LogManager );
        }
    }

    public void StartTableLoading()
    {
        StartCoroutine(ShareComponent.LoadLanguageAsync("Table/LanguageTree"));
        StartCoroutine(ShareComponent.LoadTableAsync("Table/ConfigTree"));
    }

    public GameObject CreateUnitObject(uint idxUnit)
    {
        return ObjectFactory.CreateFacility(idxUnit, ION.Rule.UNIT_STATE_TYPE.UST_COMPLETE, 0, ION.Rule.WORK_STATE_TYPE.WS_UNKNOWN);
    }

    public void Load_Town(bool bMyTown)
    {
        AsyncLoadLevelCheck.AllDestroy();
        ION_GameSoundManager.This.StopMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, 1.0f);
        MoPubShow(false);
        StartLand();

        if (bMyTown == true)
        {
            NGUI_Main.Instance.LoadPage_Town();
        }
        else
        {
            NGUI_Main.Instance.LoadPage_AnotherTown();
        }

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "Load_Town() call...");
    }

    private void CancelCurObjectEdit()
    {
        if (CurSelectUnitObject != null)
        {
            GameFacility gameFacility = CurSelectUnitObject.GetComponent<GameFacility>();
            CurSelectUnitObject.transform.position = gameFacility.OriginPosition;
            gameFacility.ResetRotate();
            
            CurSelectUnitObject = null;
        }
    }

    public delegate void ElpisLoadEnd();

    public ElpisLoadEnd OnElpisLoadEnd;

    private void StartLand()
    {
        AssetManager.ClearDic();
        GameObject gameObject = new GameObject();
        gameObject.AddComponent<AsyncLoadLevelCheck_Town>();

        AssetManager.LoadLevelAsync("bg_ma_ms01", ref gameObject);
    }

    public static void ElpisTileMapSetting()
    {
        m_TileMap.Clear();
        m_TileMap.Init();

        m_TileMap.SetPlaceableBlocks(CClientSimulationComponent.Instance.Land.BlockList);
        m_TileMap.MarkDontBlock();
    }

    public bool m_bForceCameraMode = false;
    public bool ForceCameraMode
    {
        get { return m_bForceCameraMode; }
        set { m_bForceCameraMode = value; }
    }

    public int ExtensCurBlockIndex
    {
        get { return ElpisBaseLoad.ExpandCusor.CurDontBlockIndex; }
        set 
        {
            if (ElpisBaseLoad.ExpandCusor.CurDontBlockIndex != value)
            {
                GameObject goBlock = TileMap.FindExtendable_DontBlock((uint)value);
                if (goBlock != null)
                {
                    ElpisBaseLoad.ExpandCusor.SetExpandBlock(value, goBlock);
                }
            }
        }
    }

    private bool m_bNewObjectMode = false;
    public bool NewObjectMode
    {
        get { return m_bNewObjectMode; }
        set 
        {
            m_bNewObjectMode = value; 
        }
    }

    private bool m_bPlaceEditMode = false;
    public bool PlaceEditMode
    {
        get { return m_bPlaceEditMode; }
        set 
        {
            if (This.CurSelectUnitObject != null)
            {
                if (ElpisCommandController.ElpisCommandControl.UnitPlacing_CANCEL(This.CurSelectUnitObject) == true)
                {
                    This.CurSelectUnitObject = null;
                }
            }
            m_bPlaceEditMode = value;
            CloudScript.ShowCloud(!value);

            TileMapMoveAgent.ShowCharacter(!value);
        }
    }

    private bool m_bExtendMode = false;
    public bool ExtendMode
    {
        get { return m_bExtendMode; }
        set 
        {
            if (m_bExtendMode != value)
            {
                if (value == true)
                {
                    uint uIndex = 0;
                    if (TileMap.GetFirstExtendable_DontBlock(ref uIndex) == true)
                    {
                        GameObject goBlock = TileMap.FindDontBlock(uIndex);
                        ElpisBaseLoad.ExpandCusor.SetExpandBlock((int)uIndex, goBlock);
                    }
                    TileMap.ShowDontBlockGridOnlyExtendable();
                }
                else
                {
                    ElpisBaseLoad.ExpandCusor.SetExpandBlock(-100, null);
                    TileMap.ShowDontBlockGrid(false);
                }
            }
            m_bExtendMode = value;
            CloudScript.ShowCloud(!value);
        }
    }

    public bool IsBuyMode
    {
        get
        {
            if (This.CurSelectUnitObject != null)
            {
                GameFacility gameFacility = This.CurSelectUnitObject.GetComponent<GameFacility>();
                if (gameFacility != null)
                {
                    return gameFacility.IsBuyMode;
                }
            }
            return false;
        }
    }

    public bool IsPossableClickFacility
    {
        get
        {
            return !PlaceEditMode && !IsBuyMode && !ExtendMode;
        }
    }

    GameObject m_CurSelectUnitObject = null;
    public GameObject CurSelectUnitObject
    {
        get { return m_CurSelectUnitObject; }
        set 
        {
            if (m_CurSelectUnitObject != value)
            {
                if (m_CurSelectUnitObject != null)
                {
                    GameFacility gameFacility = m_CurSelectUnitObject.GetComponent<GameFacility>();
                    gameFacility.FacilityPlane = null;
                }

                if (value != null)
                {
                    GameFacility gameFacility = value.GetComponent<GameFacility>();
                    gameFacility.OriginPosition = value.transform.position;
                    gameFacility.OriginRotate = gameFacility.UnitRotateType;
                    gameFacility.FacilityPlane = ElpisBaseLoad.FacilityPlane;
                }
            }
            m_CurSelectUnitObject = value;
        }
    }

    private static TileMap m_TileMap = new TileMap();
    public static TileMap TileMap
    {
        get { return m_TileMap; }
    }

    static GameMain ms_This = null;
    public static GameMain This
    {
        set { ms_This = value; }
        get { return ms_This; }
    }

    public static bool IsElpis()
    {
        if (CClientSimulationComponent.Instance != null)
        {
            if (CClientSimulationComponent.Instance.Area == null)
            {
                return true;
            }
        }
        return false;
    }

    public static void ExitGame(ION.Rule.GAME_EXIT_REASON eReason)
    {
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "ExitGame : " + eReason);

        if (Application.isEditor == true)
        {
#if UNITY_EDITOR
            UnityEditor.EditorApplication.isPlaying = false;
#endif
        }
        else
        {
            Application.Quit();
        }
    }
    public void OpenURL(string URL)
    {
        Application.OpenURL(URL);
    }

    #region Camera & Hero

    public static GameObject ms_Hero = null;
    public static GameObject ms_ElpisHero = null;
    public static CameraControl ms_HeroCameraControl = null;
    public static bool ms_LoginForSimpleUI = false;
    public static int ms_LandMask = 0;
    public static List<GameObject> ms_UpgradeNodes = null;

    public CameraControl ElpisHeroLoad()
    {
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...start");
        CameraControl.SetCameraSettting(ION.Rule.CAMERA_SETTING.CAM_SET_TOWN, false);

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...1");
        UnityEngine.Object pivotAsset = AssetManager.LoadAsset("_DontBundle/Component/CameraPoivot", typeof(GameObject));
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...1 obj :" + pivotAsset);
        GameObject cameraPivot = Instantiate(pivotAsset) as GameObject;
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...1 GameObject.Instantiate CameraPivot :" + cameraPivot);
        cameraPivot.name = "CameraPoivot";

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...2");
        CameraControl cameraControl = cameraPivot.GetComponent<CameraControl>();

        ms_ElpisHero = new GameObject("EplisCommandController");
        ms_ElpisHero.AddComponent<ElpisCommandController>();

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...3");
        ms_ElpisHero.transform.position = m_TileMap.CenterPosWithActiveBlock();

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...4");
        ms_ElpisHero.transform.eulerAngles = new Vector3(0, 45, 0);
        ElpisCommandController.ElpisCommandControl.ElpisTargetPos = ms_ElpisHero.transform.position;

        cameraControl.targetTransform = ms_ElpisHero.transform;
        cameraPivot.transform.parent = ms_ElpisHero.transform;

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ElpisHeroLoad()...end");
        return cameraControl;
    }

    private System.Collections.IEnumerator StartLand_Sub()
    {
        while (Camera.allCameras.Length <= 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    public void StartGame(uint stage)
    {
        LoadLevel(stage);
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "StartGame() --> Area Index: " + stage);
    }

    private void HeroFreeze()
    {
        if (ms_Hero != null )
        {
            CPoint3d pos = ms_Hero.GetComponent<ActorController_Hero>().gameActor.SimulActor.Location.SourcePoint;
            ms_Hero.GetComponent<ActorController_Hero>().ReservedAction = null;
            ms_Hero.GetComponent<ActorController_Hero>().DoMoveStop(CUnityRule.ConvertVector(pos), 0.0f);
            ms_Hero.GetComponent<ActorController_Hero>().enabled = false;
        }
    }

    #region CameraRange
    public static Rect[] ms_CameraRange = new Rect[2];

    public static Dictionary<string, Rect[]> ms_CameraRangeList = new Dictionary<string, Rect[]>();
    public static string ms_strCameraMapName = string.Empty;
    #endregion

    #region CharPosCheck
    public static Rect ms_CharPosCheck = new Rect();
    public static string ms_strCharPosCheckMapName = string.Empty;
    public static List<CameraZoneArea.Info> ms_CharPosCheckList = new List<CameraZoneArea.Info>();
    #endregion

    public void LoadLevel(uint stage)
    {
        AssetManager.ClearDic();

        ION.Share.CStageDataTable stageDataTable = null;
        if (!ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CStageDataTable>(ION.Rule.TABLE_TYPE.STAGE_DATA, ref stageDataTable))
        {
            ION.Rule.CDebugRule.Error("CheckEnchant(3)");
            return;
        }

        ION.Share.CStageData stageData = null;
        if (!stageDataTable.LookupData(stage, ref stageData))
        {
            ION.Rule.CDebugRule.Error("Stage Index " + stage + " is Not Exist in StageDataTree ");
            return;
        }

        GameObject gameObject = new GameObject();
        AsyncLoadLevelCheck_Normal acheck = gameObject.AddComponent<AsyncLoadLevelCheck_Normal>();
        acheck.stage_data = stageData;

        ms_AssetManager.LoadLevelAsync(stageData.m_strSceneName, ref gameObject);

        if (string.IsNullOrEmpty(stageData.m_strBgmPath) == false)
        {
            ION_GameSoundManager.This.PlayMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, stageData.m_strBgmPath, 0.0f);
        }
            
        NGUI_Main.Instance.LoadPage_Dungeon();

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "LoadLevel(stage : " + stage + " )");

        HeroFreeze();
    }

    public void IncreaseGoldEffect()
    {
        if (NGUI_Main.IsLive)
        {
            GameObject goEffect = ObjectFactory.CreateEffectAttach(TempEffect.GetGold.FxName, NGUI_Main.Instance.PageController.EffectTarget_Money);
            goEffect.GetComponent<GameEffect>().Scale = new Vector3(85, 85, 85);
        }
    }

    public void IncreaseGemEffect()
    {
        if (NGUI_Main.IsLive)
        {
            GameObject goEffect = ObjectFactory.CreateEffectAttach(TempEffect.GetGem.FxName, NGUI_Main.Instance.PageController.EffectTarget_Gem);
            goEffect.GetComponent<GameEffect>().Scale = new Vector3(85, 85, 85);
        }
    }

    private void DestroyAvatars()
    {
        if (SimulationComponent.IsExistLand())
        {
            CClientLand land = SimulationComponent.Land;
            foreach (var avatar in land.AvatarInventory.IterateContent())
            {
                avatar.Sweep();
            }
        }
    }

    public void LeaveTown()
    {
        MoPubShow(false);
        DestroyAvatars();
        ms_UpgradeNodes = null;
    }

    System.Collections.IEnumerator Tick()
    {
        while (true)
        {
            Timer.Tick();
            if (TaskComponent.IsLogin && NetworkComponent.WebManager.IsValidTime)
            {
                if (!ShareComponent.Update(Timer))
                {
                    ION.Rule.CDebugRule.Error("GameMain::Tick() - 0");
                    break;
                }
                if (!LinkComponent.Update(Timer))
                {
                    ION.Rule.CDebugRule.Error("GameMain::Tick() - 1");
                    break;
                }
                if (!SimulationComponent.Update(Timer))
                {
                    ION.Rule.CDebugRule.Error("GameMain::Tick() - 2");
                    break;
                }
                if (!TaskComponent.Update(Timer))
                {
                    ION.Rule.CDebugRule.Error("GameMain::Tick(Timer) - 3");
                    break;
                }
            }
            yield return null;
        }
    }

    #region LogManager

    public static GameObject ms_LogManager = null;

    #endregion

    #region FreeCamera
    public static bool ms_bFreeCamera = false;
    public static float ms_nFreeCameraKeyMoveSpeed = 3.0f;
    #endregion
}
#endregion
