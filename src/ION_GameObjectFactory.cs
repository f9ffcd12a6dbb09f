/*
 * Builds Unity game objects for actors, effects, equipment parts, facilities and drop items by
 * cloning template objects that Awake creates under the factory, then loading assets onto each
 * clone. Actor requests go through LoadActor and then CreatePlayer or CreateNonPlayer, which
 * attach controller components; the public wrappers then link the simulation object and call
 * DontDestroyOnLoad on the ION_Object component. Every other kind goes through Load_ION_Object,
 * which clones a template and calls LoadObject on its ION_Object component. Awake must have run
 * before any Create method, because the template fields are null until then. Most public methods
 * use GameMain.AssetManager instead of taking a manager.
 */
using ION.Rule;
using ION.Share;
using System;
using System.Collections.Generic;
using ION.Simulation;
using UnityEngine;

public class ION_GameObjectFactory : MonoBehaviour
{

/// <summary>
/// Settings read by LoadActor. A null m_ResourcePath means the body is assembled from the figure
/// table through idxFigure; otherwise the asset at that path is loaded directly.
/// </summary>
public class ActorLoadInfo
{
    /// <summary>
    /// Key into CCharacterCombineDataTable, read only when m_ResourcePath is null.
    /// </summary>
    public uint idxFigure;
    public string m_ResourcePath;
    /// <summary>
    /// Asset path for a shadow decal; null means no decal is created.
    /// </summary>
    public string m_ShdowDecalResource;
    /// <summary>
    /// When true, the simulation actor goes to VisualSimulationObject and LoadObject receives null;
    /// when false, LoadObject receives it.
    /// </summary>
    public bool m_bOnlyVisual;
	public bool m_bTownAvatar;
    /// <summary>
    /// LoadActor copies this to actorType, but AddScripts_PlayerCommon and
    /// AddScripts_NonPlayerCommon then overwrite it with Type_Player or Type_NonPlayer.
    /// </summary>
    public GameActor.ActorType m_eActorType;    
    /// <summary>
    /// Applied to all three axes of localScale, so the default of 1 gives a unit scale.
    /// </summary>
    public float m_fScale = 1.0f;
    public float m_fAniSpeedScale = 1.0f;
}

/// <summary>
/// m_bHero decides whether CreatePlayer adds ActorController_Hero or ActorController.
/// </summary>
public class PlayerLoadInfo : ActorLoadInfo
{
    public bool m_bHero;
}

/// <summary>
/// m_bMob selects an AI controller instead of ActorController; simulMob feeds the Violence flag;
/// only AI_01 is handled, and any other value is logged as an error.
/// </summary>
public class NonPlayerLoadInfo : ActorLoadInfo
{
    public bool m_bMob;
    public CClientMob simulMob;
    public AI_TYPE m_eAIType = AI_TYPE.AI_01;
}

//------------------------------------------------------------------------------
// member variable
//------------------------------------------------------------------------------
 private GameObject m_ActorPreLoadData;
 /// <summary>
 /// Templates built in Awake. Each Create method clones one with GameObject.Instantiate, so every
 /// component and child node added here appears on every clone.
 /// </summary>
 private GameObject m_EffectPreLoadData;
 private GameObject m_EquipItemPreLoadData;
 private GameObject m_FacilityPreLoadData;
 private GameObject m_DropItemPreLoadData;

//------------------------------------------------------------------------------
// member method
//------------------------------------------------------------------------------
private void Awake()
{
	// The actor template carries the movement, skill, target, decal, combat and attachment agents.
	// Visual-only and town builders remove some of these from the clone afterwards.
	m_ActorPreLoadData = new GameObject("GameActor");
	m_ActorPreLoadData.transform.parent = this.gameObject.transform;
	m_ActorPreLoadData.AddComponent<GameActor>();
	m_ActorPreLoadData.AddComponent<MoveAgent>();
	m_ActorPreLoadData.AddComponent<SkillAgent>();
	m_ActorPreLoadData.AddComponent<TargetAgent>();
	m_ActorPreLoadData.AddComponent<GroundDecalController>();
	m_ActorPreLoadData.AddComponent<CombatAgent>();
	m_ActorPreLoadData.AddComponent<AttachmentAgent>();	

	// Each template is parented under the factory, so it is destroyed along with the factory.
	m_EffectPreLoadData = new GameObject("GameEffect");
	m_EffectPreLoadData.AddComponent<GameEffect>();
	m_EffectPreLoadData.transform.parent = this.gameObject.transform;

	m_EquipItemPreLoadData = new GameObject("GameEquipItem");
	m_EquipItemPreLoadData.AddComponent<GameEquipItem>();
	m_EquipItemPreLoadData.transform.parent = this.gameObject.transform;
    
    m_FacilityPreLoadData = new GameObject("GameFacility");
    m_FacilityPreLoadData.AddComponent<GameFacility>();
	
	{
		// Four empty child nodes are added to the facility template so that every facility clone
		// carries them under these exact names.
		GameObject go1, go2,go3,go4;
		
		go1 = new GameObject("Attach_BuildEffect_FacilityNode");
		go2 = new GameObject("Attach_Head_FacilityNode");
		go3 = new GameObject("characterpoint_FacilityNode");
		go4 = new GameObject("characterpoint2_FacilityNode");
		
		go1.transform.parent = m_FacilityPreLoadData.transform;
		go2.transform.parent = m_FacilityPreLoadData.transform;
		go3.transform.parent = m_FacilityPreLoadData.transform;
		go4.transform.parent = m_FacilityPreLoadData.transform;
	}
    
    // The facility template is parented only after its child nodes are attached.
    m_FacilityPreLoadData.transform.parent = this.gameObject.transform;	

    m_DropItemPreLoadData = new GameObject("GameDropItem");
    m_DropItemPreLoadData.AddComponent<GameDropItem>();
    m_DropItemPreLoadData.transform.parent = this.gameObject.transform;

}

/// <summary>
/// Destroys the five templates. Clones made with Instantiate have no parent, so objects already
/// handed out are not affected.
/// </summary>
private void OnDestroy()
{
    GameObject.Destroy(m_ActorPreLoadData) ;
    GameObject.Destroy(m_EffectPreLoadData);
    GameObject.Destroy(m_EquipItemPreLoadData);
    GameObject.Destroy(m_FacilityPreLoadData);
    GameObject.Destroy(m_DropItemPreLoadData);
}

/// <summary>
/// Runs after LoadActor and overwrites the actor type that LoadActor copied from the load info.
/// </summary>
private void AddScripts_PlayerCommon(GameObject player)
{
	GameActor actor = player.GetComponent<GameActor>();
    actor.actorType = GameActor.ActorType.Type_Player;
}


/// <summary>
/// Mobs get an AI component chosen by eAIType, and every other non-player gets ActorController. The
/// actor type is forced to Type_NonPlayer whatever the load info said.
/// </summary>
private void AddScripts_NonPlayerCommon(
    CClientMob simulMob
    , GameObject npc
    , bool bMob
    , AI_TYPE eAIType)
{
	GameActor actor = npc.GetComponent<GameActor>();
    actor.actorType = GameActor.ActorType.Type_NonPlayer;

	if( bMob ) 
	{
        switch( eAIType )
        {
        case AI_TYPE.AI_01:
            CSnapshotRule.CheckAddControl<NpcAI_01>( npc );
            break;
        default:
            CDebugRule.Error( "UNKNOWN AI_TYPE : (" + eAIType + ")" );
            break;
        }
		// True only when a simulation mob is supplied and its pattern is PATTERN_VIOLENCE. A null
		// simulMob, as passed by CreateMob1, gives false.
		npc.GetComponent<NpcAI>().Violence = simulMob != null && simulMob.PatternType == PATTERN_TYPE.PATTERN_VIOLENCE;
	}
	else
	{
        CSnapshotRule.CheckAddControl<ActorController>( npc );
	}
}

/// <summary>
/// The hero gets ActorController_Hero; CreatePlayer calls this only when m_bHero is set.
/// </summary>
private void AddScripts_HeroPlayer(GameObject hero)
{
    CSnapshotRule.CheckAddControl<ActorController_Hero>(hero);
}

private void AddScripts_NoneHeroPlayer(GameObject player)
{
    CSnapshotRule.CheckAddControl<ActorController>(player);
}

/// <summary>
/// Clones the actor template and sets its flags. It then loads the body either by assembling parts
/// from idxFigure (when m_ResourcePath is null) or from a single resource path. Finally it adds the
/// optional shadow decal and applies the scale. Controllers are not added here; CreatePlayer and
/// CreateNonPlayer add them.
/// </summary>
private GameObject LoadActor(
        ION_AssetManager assetManager
        , ActorLoadInfo loadInfo
        , CClientActor rSimulActor
    )
{
	// original data load.
	GameObject original = GameObject.Instantiate(m_ActorPreLoadData) as GameObject;
	GameActor actor = original.GetComponent<GameActor>();

	// Stays null for visual-only actors, so LoadObject then receives no simulation actor.
	CClientActor simulActor = null;

	actor.OnlyVisual = loadInfo.m_bOnlyVisual ;
	actor.TownAvatar =loadInfo.m_bTownAvatar;
    actor.actorType = loadInfo.m_eActorType;

    if(loadInfo.m_bOnlyVisual)
    {
        actor.VisualSimulationObject = rSimulActor;
    }
    else
    {
        simulActor = rSimulActor;
    }

    // For the assembled body, LoadObject is called with an empty path before BuildCharacter
    // receives the parts found for idxFigure. A missing figure entry is logged.
    if( loadInfo.m_ResourcePath == null )
    {
        // character build
        PartsFind parts = CCharacterCombineDataTable.This.FindData(loadInfo.idxFigure);
        if(parts == null)
        {
            CDebugRule.Error( "loadInfo.idxFigure "+  loadInfo.idxFigure + "Not Exist!" );
        }
        actor.LoadObject( assetManager, string.Empty, simulActor); 
        actor.BuildCharacter(ref parts, true);
    }
    else
    {
        // default path load.
        actor.LoadObject( assetManager, loadInfo.m_ResourcePath, simulActor); 
    }

    // create decal
    if( loadInfo.m_ShdowDecalResource != null )
    {
        // The decal controller is already on the clone because the actor template includes
        // GroundDecalController.
        GroundDecalController groundDecalController = original.GetComponent<GroundDecalController>() ;
        groundDecalController.SetDecalLoad(
            assetManager
            , GroundDecalController.Type.Type_Shadow
            , loadInfo.m_ShdowDecalResource);
    }
    
    // For example, m_fScale = 1.5 gives localScale (1.5, 1.5, 1.5).
    original.transform.localScale = new Vector3(loadInfo.m_fScale, loadInfo.m_fScale, loadInfo.m_fScale);

	return original;
}

/// <summary>
/// Shared loader for every non-actor kind. It clones the given template, reads its ION_Object
/// component and passes the path and optional simulation object to LoadObject. The Instantiate
/// result is returned whether or not the asset loaded.
/// </summary>
private GameObject Load_ION_Object(
        ION_AssetManager assetManager
        , GameObject PreLoadObject
        , string path
        , CSimulationObject rSimul
    )
{
    GameObject original = GameObject.Instantiate(PreLoadObject) as GameObject;
	ION_Object ion_object = original.GetComponent<ION_Object>();
    ion_object.LoadObject(assetManager, path, rSimul);

	return original;
}

/// <summary>
/// Bypasses the templates: it instantiates the asset at path directly, and returns null when
/// LoadAsset yields nothing. The Unity object truth test also treats a destroyed object as missing.
/// </summary>
public GameObject CreateObject( ION_AssetManager assetManager, string path )
{
    UnityEngine.Object prefab = assetManager.LoadAsset(path, typeof(GameObject));
    if( prefab )
        return GameObject.Instantiate(prefab) as GameObject;
    return null;
}

/// <summary>
/// Paths may be given with or without the "Effects/" prefix. "Common/hit" becomes
/// "Effects/Common/hit", and "Effects/Common/hit" is left unchanged.
/// </summary>
public GameObject CreateEffect( ION_AssetManager assetManger, string path )
{
    // full path add.
    if( !path.StartsWith("Effects/") )
        path = "Effects/" + path;

	GameObject original = Load_ION_Object(
       assetManger
       , m_EffectPreLoadData, path
       , null);
    return original;
}

/// <summary>
/// Returns null for null fxInfo. Reference effects only copy the node's pose once, while attached
/// effects are parented to the node through AttachmentAgent.
/// </summary>
public GameObject CreateEffectAttach(NodeFxUnit fxInfo, GameObject attachObj)
{
    if (fxInfo == null) return null;
    if(fxInfo.bReference==false)
    {
        return CreateEffectAttach(fxInfo.FxName, attachObj, fxInfo.NodeName);
    }
    else
    {
        return CreateEffectReference(fxInfo.FxName, attachObj, fxInfo.NodeName);
    }
}

/// <summary>
/// Finds RefNode anywhere below attachObj and copies its world position and rotation. The effect is
/// not parented, so it does not follow the node afterwards. If the node is not found, the new
/// effect is destroyed and null is returned.
/// </summary>
public GameObject CreateEffectReference(string path, GameObject attachObj, string RefNode)
{
    GameObject effectObj = CreateEffect(GameMain.AssetManager, path);
    if (effectObj == null) return null;
    Transform tTarget = CSnapshotRule.This.FindChildNodeRecursively(attachObj, RefNode);
    if (tTarget != null)
    {
        effectObj.transform.position = tTarget.position;
        effectObj.transform.rotation = tTarget.rotation;
        return effectObj;
    }
    else
    {
        GameObject.Destroy(effectObj);
        return null;
    }
}
/// <summary>
/// Uses the AttachmentAgent on attachObj, requested through CheckAddControl. If Attach reports
/// failure, the effect is destroyed and null is returned, so the caller never receives an
/// unattached effect.
/// </summary>
public GameObject CreateEffectAttach(string path, GameObject attachObj, string attachNode)
{
    GameObject effectObj = CreateEffect(GameMain.AssetManager, path);
    if (effectObj == null) return null;
    AttachmentAgent attachAgent = CSnapshotRule.CheckAddControl<AttachmentAgent>(attachObj);
    if (attachAgent.Attach(attachNode, effectObj.GetComponent<GameEffect>()))
    {
        return effectObj;
    }
    else
    {
        GameObject.Destroy(effectObj);
        return null;
    }   
}

/// <summary>
/// Parents the effect under the given transform with CSnapshotRule.AttachTo. There is no success
/// check, unlike the node-name overload.
/// </summary>
public GameObject CreateEffectAttach(string path, Transform attachNode)
{
    GameObject effectObj = CreateEffect(GameMain.AssetManager, path);
    CSnapshotRule.AttachTo(attachNode, effectObj.transform);
    return effectObj;
}

/// <summary>
/// Copies the transform's pose once, without parenting.
/// </summary>
public GameObject CreateEffectReperence(string path, Transform attachNode)
{
    GameObject effectObj = CreateEffect(GameMain.AssetManager, path);
    effectObj.transform.position = attachNode.transform.position;
    effectObj.transform.rotation = attachNode.transform.rotation;
    return effectObj;
}

/// <summary>
/// The asset path comes from CFigureTable through the item's DropFigureIndex, and the item itself
/// is passed to LoadObject as the simulation object.
/// </summary>
public GameObject CreateDropItem( CClientItem rItem )
{
    string path = CFigureTable.FindData( rItem.DropFigureIndex );
 	GameObject original = Load_ION_Object(
        GameMain.AssetManager
        , m_DropItemPreLoadData, path
        , rItem);
    original.GetComponent<ION_Object>().DontDestroyOnLoad();
    return original;
}

/// <summary>
/// Loads a single default part of a figure. It returns null when the figure has no entry for
/// ePartsType. Unlike CreateBasicParts and CreateEquipItem, it leaves m_eSlotType unset and does
/// not call DontDestroyOnLoad.
/// </summary>
public PARTS_INFO CreateBasicPart(
     uint FigureIndex 
     , CharacterFigurePartsType ePartsType )
{

	PartsFind Find = CCharacterCombineDataTable.This.FindData(FigureIndex);
	if (Find.Dic.ContainsKey(ePartsType))
    {
        List<PARTS_INFO> viewObject = new List<PARTS_INFO>();
        List<PartsInfo> infoList = new List<PartsInfo>();
        
        PartsInfo info = new PartsInfo();
        info.m_ePartsType = ePartsType;
        // The "as" cast yields null when the stored entry is not a CFigurePart.
        info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
        infoList.Add(info);

		GameObject original = Load_ION_Object(
			GameMain.AssetManager, m_EquipItemPreLoadData, 
			info.m_FigureParts.ResourcePath, null);

		if (original != null)
        {
            PARTS_INFO pi = new PARTS_INFO();
            
            pi.m_ePartsType = info.m_ePartsType;
            pi.m_GameObject = original;
            pi.m_strAttachNode = info.m_FigureParts.AttachNode;

            if (original.GetComponent<GameEquipItem>() != null)
            {
                original.GetComponent<GameEquipItem>().FigurePartsType = pi.m_ePartsType;
            }
            return pi;
        }
     }
     return null;
}

/// <summary>
/// Maps an equipment slot to the figure's default part types and loads each one. Armor and costume
/// map to the body, helmet to hair plus face, weapon to WEAPON0 plus WEAPON1 when present, and
/// shield to the shield. A slot not listed adds nothing, so the method returns null.
/// </summary>
public List<PARTS_INFO> CreateBasicParts(
     uint FigureIndex
     , EQUIP_TYPE eSlotType)
{

	PartsFind Find = CCharacterCombineDataTable.This.FindData(FigureIndex);
	List<PARTS_INFO> viewObject = new List<PARTS_INFO>();
	List<PartsInfo> infoList = new List<PartsInfo>();
     switch (eSlotType)
     {
     case EQUIP_TYPE.EQUIP_ARMOR :
         {
             PartsInfo info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_BODY ;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);
             break;
         }
     case EQUIP_TYPE.EQUIP_HELMET:
         {
             PartsInfo info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_HAIR;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);
             info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_FACE ;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);
             break;
         }
     case EQUIP_TYPE.EQUIP_WEAPON:
         {
             PartsInfo info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_WEAPON0 ;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);

              // The second weapon part is optional, so it is added only when the figure has one.
              // For example, a one-handed figure yields a single weapon part.
              if (Find.ContainsKey(CharacterFigurePartsType.TYPE_WEAPON1))
              {
                  info = new PartsInfo();
                  info.m_ePartsType = CharacterFigurePartsType.TYPE_WEAPON1 ;
                  info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
                  infoList.Add(info);
              }
              break;
         }

     case EQUIP_TYPE.EQUIP_SHIELD :
         {
             PartsInfo info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_SHIELD ;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);
             break;
         }
     case EQUIP_TYPE.EQUIP_COSTUME:
         {
             PartsInfo info = new PartsInfo();
             info.m_ePartsType = CharacterFigurePartsType.TYPE_BODY ;
             info.m_FigureParts = Find.Dic[info.m_ePartsType] as CFigurePart;
             infoList.Add(info);
             break;
         }
     }
     
		// Each part is cloned from the equipment template with no simulation object. The slot type
		// is recorded so the caller knows which slot the part belongs to.
		foreach( PartsInfo info in infoList )
		{
			GameObject original = Load_ION_Object(
				GameMain.AssetManager, m_EquipItemPreLoadData, 
				info.m_FigureParts.ResourcePath, null);
			if (original != null)
	    		{
	    			PARTS_INFO pi = new PARTS_INFO();
	    			pi.m_ePartsType = info.m_ePartsType;
	    			pi.m_GameObject = original;
	    			pi.m_strAttachNode = info.m_FigureParts.AttachNode;
                     pi.m_eSlotType = eSlotType ;

                     if (original.GetComponent<GameEquipItem>() != null)
                     {
                         original.GetComponent<GameEquipItem>().FigurePartsType = pi.m_ePartsType;
                     }

	    			viewObject.Add(pi);
            }
         }
     // Callers receive null rather than an empty list when no part was loaded.
     if (viewObject.Count > 0) return viewObject;
     return null;
}

/// <summary>
/// Loads every part listed for the item's figure index. Each part gets the item as its simulation
/// object, the item's slot type and DontDestroyOnLoad. The method returns null when nothing was
/// loaded.
/// </summary>
public List<PARTS_INFO> CreateEquipItem( CClientItem rItem, CEquipmentItem rDataUnit )
{
    List<PartsInfo> loadInfo = CItemFigureDataTable.This.FindData(rDataUnit.FigureIndex);
    List<PARTS_INFO> viewObject = new List<PARTS_INFO>();
    foreach( PartsInfo info in loadInfo )
    {
        GameObject original = Load_ION_Object(
            GameMain.AssetManager, m_EquipItemPreLoadData, 
            info.m_FigureParts.ResourcePath,
            rItem);

        if (original != null)
        {
            PARTS_INFO pi = new PARTS_INFO();

            pi.m_ePartsType = info.m_ePartsType;
            pi.m_GameObject = original;
            pi.m_strAttachNode = info.m_FigureParts.AttachNode;
            pi.m_eSlotType = rDataUnit.SlotType ;
            
            viewObject.Add(pi);

            original.GetComponent<GameEquipItem>().FigurePartsType = info.m_ePartsType;
            original.GetComponent<ION_Object>().DontDestroyOnLoad() ;
			
			// Only the two weapon part types go through the enchant check.
			if( info.m_ePartsType == CharacterFigurePartsType.TYPE_WEAPON0 ||
				info.m_ePartsType == CharacterFigurePartsType.TYPE_WEAPON1 )
			{
				GameEquipItem.CheckEnchant(
					original.GetComponent<GameEquipItem>()
					, rItem);
			}
        }
    }
    
    if (viewObject.Count > 0) return viewObject;
    return null;
}


/// <summary>
/// Loads one part from an explicit path with no simulation object, tags its part type and calls
/// DontDestroyOnLoad on it.
/// </summary>
public GameObject CreateEquipParts( string path
                                    , CharacterFigurePartsType eType )
{
    GameObject original = Load_ION_Object(
        GameMain.AssetManager, m_EquipItemPreLoadData,
        path, null);
    original.GetComponent<GameEquipItem>().FigurePartsType = eType ;
    original.GetComponent<ION_Object>().DontDestroyOnLoad() ;

    return original;
}

/// <summary>
/// Chooses the facility asset path, clones the facility template with the unit as its simulation
/// object, and copies footprint, index, sort type and rotation onto GameFacility. A completed farm
/// or tree takes its path from the current work state. Other completed facilities start with an
/// empty path. Unfinished facilities look up their build state. Any empty result falls back to the
/// direction table for roads, or to CFigureTable for everything else.
/// </summary>
public GameObject CreateFacility( CClientUnit rFacility )
{
    string path = string.Empty;

    if( rFacility.StateType == UNIT_STATE_TYPE.UST_COMPLETE )
    {
        // work state 체크.
        if( rFacility.SortType == UNIT_SORT_TYPE.UST_FARM 
            || rFacility.SortType == UNIT_SORT_TYPE.UST_TREE )
        {
            CClientWork work = null;
            if (UIHelper.LookupWork(rFacility, ref work))
            {
                path = WorkStateDataTable.This.FindData(work.WorkIndex, work.StateType);
            }
        }
    }
    else
    {
        // The build state path depends on both the unit's standard type and its current state.
        path = BuildStateDataTable.This.FindData(rFacility.StandardType, rFacility.StateType);
    }

    if (string.IsNullOrEmpty(path))
    {
        // 굳이 입력되어 있지 않아도 되는 예외사항들 처리.
        // 나머지는 실시간 로딩 예외 처리 상위에서 System 기본 리소스를 이용해서 올림.
        if (rFacility.SortType == UNIT_SORT_TYPE.UST_ROAD)
        {
            // Roads pick the figure for their rotation. When that entry is empty, the direction
            // set's default is used and the substitution is logged. If no direction set exists,
            // the path stays empty.
            CDirectionFigures rFigures = CUnitDirectionFigureTable.FindData(rFacility.FigureIndex);
            if( rFigures != null )
            {
                // RotateType is cast to int and used directly as an index into m_DirectionData.
                path = rFigures.m_DirectionData[(int)rFacility.RotateType];
                if( string.IsNullOrEmpty(path) )
                {
                    path = rFigures.m_DefaultData;
                    CDebugRule.Log(LOG_TYPE.ERROR, "rFacility.RotateType is " + rFacility.RotateType + " rFacility.ItemIndex is " + rFacility.ItemIndex);
                    CDebugRule.Log(LOG_TYPE.ERROR, "path is changed : " + path);
                }
            }
        }
        else
        {
            path = CFigureTable.FindData(rFacility.FigureIndex);
        }
    }

    GameObject original = Load_ION_Object(
        GameMain.AssetManager, m_FacilityPreLoadData,
        path, rFacility);

    GameFacility ufacility = original.GetComponent<GameFacility>();

    int nWidth, nHeight;
    // Converts the standard type into a footprint width and height in nWidth and nHeight, which
    // GameFacility stores as W and H.
    UnitStarndardType.ConvertTypeToWH(rFacility.StandardType, out nWidth, out nHeight);
    ufacility.W = nWidth;
    ufacility.H = nHeight;
    ufacility.UnitIndex = rFacility.ItemIndex;
    ufacility.UnitSortType = rFacility.SortType;
    // Called for every facility built from a unit, whereas the index-based overload rotates only
    // roads.
    ufacility.SettingRotate();

    return original;
}

/// <summary>
/// Builds a facility from indices alone, with no simulation object. It returns null after an error
/// when the unit item is not in the unit table.
/// </summary>
public GameObject CreateFacility(
        uint idxUnit
        , UNIT_STATE_TYPE eBuildState
        , uint idxWork
        , WORK_STATE_TYPE eWorkState )
{
    CUnitItemTable table = null;
    CUnitItem rUnitItem = null;
    {
        if (CClientShareComponent.Instance.LookupTable<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM, ref table))
        {
            if (table.LookupData(idxUnit, ref rUnitItem) == false)
            {
                CDebugRule.Error ();
                return null;
            }
        }
    }

    string rFigurePath = string.Empty;
    // A zero idxWork means no work, so the build state table is used instead.
    if (idxWork != 0)
    {
        rFigurePath = WorkStateDataTable.This.FindData(idxWork, eWorkState);
    }
    else
    {
        rFigurePath = BuildStateDataTable.This.FindData(rUnitItem.StandardType, eBuildState);
    }

    if (string.IsNullOrEmpty(rFigurePath))
    {
        // With no state path, roads use the direction set's default and then CFigureTable. Other
        // units go straight to CFigureTable.
        if (rUnitItem.SortType == UNIT_SORT_TYPE.UST_ROAD)
        {
            CDirectionFigures rFigures = CUnitDirectionFigureTable.FindData(rUnitItem.FigureIndex);
            if (rFigures != null)
            {
                rFigurePath = rFigures.m_DefaultData;
            }
            if (string.IsNullOrEmpty(rFigurePath))
            {
                rFigurePath = CFigureTable.FindData(rUnitItem.FigureIndex);
            }
        }
        else
        {
            rFigurePath = CFigureTable.FindData(rUnitItem.FigureIndex);
        }
    }

    GameObject rObject = Load_ION_Object(
        GameMain.AssetManager, m_FacilityPreLoadData,
        rFigurePath, null);

    GameFacility game_facility = rObject.GetComponent<GameFacility>();

    int nWidth, nHeight;
    UnitStarndardType.ConvertTypeToWH(rUnitItem.StandardType, out nWidth, out nHeight);
    game_facility.W = nWidth;
    game_facility.H = nHeight;
    game_facility.UnitIndex = idxUnit;
    game_facility.UnitSortType = rUnitItem.SortType ;
    if(rUnitItem.SortType == UNIT_SORT_TYPE.UST_ROAD)
    {
        // Roads built this way always use FORM_1DIR_V.
        game_facility.UnitRotateType = UNIT_ROTATE_TYPE.FORM_1DIR_V;
        game_facility.SettingRotate();
    }

    return rObject;
}

/// <summary>
/// Builds a hero with no simulation actor from the figure index. UICheck on ActorController_Hero is
/// turned off.
/// </summary>
public GameObject CreateTestHero(uint FigureIndex)
{
    PlayerLoadInfo loadInfo = new PlayerLoadInfo();
    loadInfo.m_bHero = true;
    loadInfo.idxFigure = FigureIndex;

    GameObject hero = CreatePlayer(GameMain.AssetManager, loadInfo, null);
    hero.GetComponent<ActorController_Hero>().UICheck = false ;

    return hero;
}


/// <summary>
/// Visual-only character with no simulation actor and no shadow decal. Unity's Destroy on a
/// component is deferred to the end of the frame, so these agents still exist until then.
/// </summary>
public GameObject CreateVisualCharacter(uint FigureIndex)
{
    PlayerLoadInfo loadInfo = new PlayerLoadInfo();
   
    loadInfo.m_bOnlyVisual = true;
	
    loadInfo.idxFigure = FigureIndex;
    GameObject character = CreatePlayer(
        GameMain.AssetManager
        , loadInfo
        , null);

    Destroy(character.GetComponent<MoveAgent>());
    Destroy(character.GetComponent<SkillAgent>());
    Destroy(character.GetComponent<CombatAgent>());

    return character ;

}



/// <summary>
/// Same as the figure-only overload, then equips each item index through the non-hero
/// ActorController with a null client item. The first index missing from the equipment table makes
/// the method return null.
/// </summary>
public GameObject CreateVisualCharacter(uint FigureIndex, List<uint> items)
{
    PlayerLoadInfo loadInfo = new PlayerLoadInfo();

    loadInfo.m_bOnlyVisual = true;

    loadInfo.idxFigure = FigureIndex;
    GameObject character = CreatePlayer(
        GameMain.AssetManager
        , loadInfo
        , null);

    Destroy(character.GetComponent<MoveAgent>());
    Destroy(character.GetComponent<SkillAgent>());
    Destroy(character.GetComponent<CombatAgent>());

    CEquipmentItemTable table = null;
    if (CClientShareComponent.Instance.LookupTable<CEquipmentItemTable>(
        TABLE_TYPE.EQUIPMENT_ITEM, ref table) == false)
    {
        CDebugRule.Error();
        return null;
    }

    ActorController controller = character.GetComponent<ActorController>();
    CEquipmentItem data = null;

    foreach (uint item in items)
    {
        if (table.LookupData(item, ref data) == false)
        {
            CDebugRule.Error("Error Equip Item : " + item);
            return null;
        }

        controller.OnItemEquip(null, item, data, false);
    }

    return character;

}

/// <summary>
/// Visual-only copy of an avatar. The avatar becomes VisualSimulationObject, its visible equipped
/// items are applied, and suspended or dead avatars are switched to ghost mode.
/// </summary>
public GameObject CreateVisualCharacter( CClientAvatar rAvatar)
{
    PlayerLoadInfo loadInfo = new PlayerLoadInfo();

    loadInfo.m_bOnlyVisual = true;

    loadInfo.idxFigure = rAvatar.FigureIndex;
    GameObject character = CreatePlayer(
        GameMain.AssetManager
        , loadInfo
        , rAvatar);

    Destroy( character.GetComponent<MoveAgent>() );
    Destroy( character.GetComponent<SkillAgent>() );
    Destroy( character.GetComponent<CombatAgent>() );

    CEquipmentItemTable table = null;
    if (CClientShareComponent.Instance.LookupTable<CEquipmentItemTable>(
        TABLE_TYPE.EQUIPMENT_ITEM, ref table) == false)
    {
        CDebugRule.Error() ;
        return null;
    }

    ActorController controller = character.GetComponent<ActorController>();
    CEquipmentItem data = null;

    foreach( CClientItem item in rAvatar.SlotInventory.IterateContent() )
    {
        // The table lookup comes before the visibility check, so an unknown item index aborts the
        // build even when that item would have been hidden.
        if(table.LookupData( item.ItemIndex, ref data ) == false)
        {
            CDebugRule.Error("Error Equip Item : " + item.ItemIndex );
            return null;
        }
        
        if (rAvatar.IsVisibleEquipItem( item ) == false)
            continue;
        
        controller.OnItemEquip(item, item.ItemIndex , data , false);

    }
    switch (rAvatar.ConditionType)
    {
    case CONDITION_TYPE.CONDITION_SUSPENSION:
    case CONDITION_TYPE.CONDITION_DEATH:
        controller.SetDeathGhostMode();
        break;
    default:
        break;
    }

    return character;
    
}

/// <summary>
/// Builds a networked player with a shadow decal. For the hero it also changes the owner, switches
/// the camera to field settings and attaches a camera pivot. Every player is linked to its
/// simulation object and has DontDestroyOnLoad called on it.
/// </summary>
public GameObject CreatePlayer( ref CClientAvatar rPlayer, bool bHero )
{
    PlayerLoadInfo loadInfo = new PlayerLoadInfo();
    loadInfo.m_bHero = bHero;
    
    loadInfo.idxFigure = rPlayer.FigureIndex;
    loadInfo.m_ShdowDecalResource = "Effects/Common/sfx_common_decalshadow";
    loadInfo.m_eActorType = GameActor.ActorType.Type_Player;
    
    GameObject player = CreatePlayer(
        GameMain.AssetManager
        , loadInfo
        , rPlayer);

    if( bHero )
    {
        // The check skips DoOwnerChange when no ActorController component is found.
        if( player.GetComponent<ActorController>() )
            player.GetComponent<ActorController>().DoOwnerChange(player.GetComponent<GameActor>().SimulActor.Self);

        CameraControl.SetCameraSettting(CAMERA_SETTING.CAM_SET_FIELD, true) ;
        
	    // camera setting.
        UnityEngine.Object cameraPoivotPrefab = GameMain.AssetManager.LoadAsset("_DontBundle/Component/CameraPoivot", typeof(GameObject));
        // The pivot is parented to the player, so it moves with the player and is destroyed with
        // it; targetTransform points the camera at the player.
        GameObject cameraPoivot = GameObject.Instantiate(cameraPoivotPrefab) as GameObject;
        cameraPoivot.name = "CameraPoivot";
	    CameraControl cameraControl = cameraPoivot.GetComponent<CameraControl>();
        cameraControl.targetTransform = player.transform;
        cameraPoivot.transform.parent = player.transform;
    }

	// Linking happens only after the controllers and camera are set up.
	player.GetComponent<GameActor>().LinkSimulObject( rPlayer );
    player.GetComponent<ION_Object>().DontDestroyOnLoad() ;
    
    return player ;
}

/// <summary>
/// Builds a town version of a non-hero player. It equips the visible items first, then replaces the
/// movement, combat and skill agents with tile map movement and talk components. A missing
/// equipment table, or an unknown item index, makes it return null.
/// </summary>
public GameObject CreateTownAvatar(ref CClientAvatar rPlayer)
{
	PlayerLoadInfo loadInfo = new PlayerLoadInfo();
    loadInfo.m_bHero = false;
    
    loadInfo.idxFigure = rPlayer.FigureIndex;
    loadInfo.m_ShdowDecalResource = "Effects/Common/sfx_common_decalshadow";
    loadInfo.m_eActorType = GameActor.ActorType.Type_Player;
	loadInfo.m_bTownAvatar = true;
    
    GameObject TownAvatar = CreatePlayer(
        GameMain.AssetManager
        , loadInfo
        , rPlayer);


	CEquipmentItemTable table = null;
	if (CClientShareComponent.Instance.LookupTable<CEquipmentItemTable>(
		TABLE_TYPE.EQUIPMENT_ITEM, ref table) == false)
	{
		CDebugRule.Error() ;
		return null;
	}

   
	ActorController controller = TownAvatar.GetComponent<ActorController>();
	CEquipmentItem data = null;
	
	foreach( CClientItem item in rPlayer.SlotInventory.IterateContent() )
	{
		if(table.LookupData( item.ItemIndex, ref data ) == false)
		{
			CDebugRule.Error("Error Equip Item : " + item.ItemIndex );
			return null;
		}

		if (rPlayer.IsVisibleEquipItem( item ) == false)
			continue;

		controller.OnItemEquip(item, item.ItemIndex , data , false);

	}


    // These removals are deferred to the end of the frame, while the new components are added at
    // once.
    Destroy(TownAvatar.GetComponent<MoveAgent>());
    Destroy( TownAvatar.GetComponent<CombatAgent>() );
    Destroy( TownAvatar.GetComponent<SkillAgent>() );
    TownAvatar.AddComponent<TileMapMoveAgent>();    
	TownAvatar.AddComponent<TownAvatarTalk> ();

	TownAvatar.GetComponent<GameActor>().LinkSimulObject( rPlayer );
    TownAvatar.GetComponent<ION_Object>().DontDestroyOnLoad() ;
    
    return TownAvatar ;
}

/// <summary>
/// Builds an NPC or mob from a client mob, taking its uniform scale from Shape.Scale. For example,
/// Scale 2 gives localScale (2, 2, 2).
/// </summary>
public GameObject CreateNonPlayer( ref CClientMob rNpc, bool bMob )
{
    NonPlayerLoadInfo loadInfo = new NonPlayerLoadInfo();
    loadInfo.m_bMob = bMob;
    
    loadInfo.idxFigure = rNpc.FigureIndex;
    loadInfo.m_eActorType = GameActor.ActorType.Type_NonPlayer;
    loadInfo.m_ShdowDecalResource = "Effects/Common/sfx_common_decalshadow";
    loadInfo.m_fScale = rNpc.Shape.Scale ;
    loadInfo.m_fAniSpeedScale= rNpc.Shape.AniSpeed;
    // Passed separately so that AddScripts_NonPlayerCommon can read the mob's pattern for the
    // Violence flag.
    loadInfo.simulMob = rNpc;
    
    GameObject npc = CreateNonPlayer(
        GameMain.AssetManager
        , loadInfo
        , rNpc);

	npc.GetComponent<GameActor>().LinkSimulObject( rNpc );
    npc.GetComponent<ION_Object>().DontDestroyOnLoad() ;
    
    return npc ;
}

/// <summary>
/// Common player path: LoadActor, then the player actor type, then the hero or non-hero controller,
/// then DurationAbilityController. Linking and DontDestroyOnLoad are left to the caller.
/// </summary>
protected GameObject CreatePlayer( 
        ION_AssetManager assetManager
        , PlayerLoadInfo loadInfo
        , CClientActor rSimulActor
    )
{
	GameObject actorObject = LoadActor(assetManager, loadInfo, rSimulActor);

    // common initialize.
    AddScripts_PlayerCommon( actorObject );
	GameActor actor = actorObject.GetComponent<GameActor>();
  
    // player type initialize.
    if (loadInfo.m_bHero)
    {
        AddScripts_HeroPlayer(actorObject);
    }
    else
    {
        AddScripts_NoneHeroPlayer(actorObject);
    }

    CSnapshotRule.CheckAddControl<DurationAbilityController>( actorObject );

	return actorObject;
}

/// <summary>
/// Common non-player path: LoadActor, then the AI or ActorController setup, then
/// DurationAbilityController. Linking is left to the caller.
/// </summary>
private GameObject CreateNonPlayer( 
        ION_AssetManager assetManager
        , NonPlayerLoadInfo loadInfo 
        , CClientActor rMob
        )
{
    // create object.
	GameObject original = LoadActor(assetManager, loadInfo, rMob);

    AddScripts_NonPlayerCommon(
        loadInfo.simulMob
        ,original
        , loadInfo.m_bMob
        , loadInfo.m_eAIType);

    CSnapshotRule.CheckAddControl<DurationAbilityController>( original );

	return original;
}

/// <summary>
/// Builds a mob from a fixed resource path with no simulation object, so it gets the default AI_01
/// with Violence false. It is not linked to a simulation object and DontDestroyOnLoad is not called
/// on it.
/// </summary>
public GameObject CreateMob1( ION_AssetManager assetManager )
{
    NonPlayerLoadInfo loadInfo = new NonPlayerLoadInfo();
    loadInfo.m_bMob = true;

    loadInfo.m_ResourcePath = "Characters/Monster/mon_de_b";
    loadInfo.m_ShdowDecalResource = "Effects/Common/sfx_common_decalshadow";

    return CreateNonPlayer(assetManager, loadInfo,null);
}


}
