/*
 * Base scene object that links to a simulation object and loads a prefab through the asset manager
 * as its child model, the main snapshot, with an optional sub snapshot as an alternate model.
 * Awake registers the GameObject with ION_ObjectManager and OnDestroy unregisters it. Linking
 * writes the instance id into the simulation object's Snapshot and hooks its destroy callback,
 * which is how CSnapshotRule lookups reach this object. LoadObject or ReLoadObject starts a
 * coroutine that waits for the asset, then OnLoadEnd instantiates it, installs it through
 * SetSnapShot and sets the load flag. m_bShowSnapShot picks the visible snapshot and the
 * ActorController's animation agent, and hide mode turns the current snapshot off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION;
using ION.Rule;
using ION.Simulation;
using UnityEngine;

/// ION 게임 오브젝트 클래스.
public class ION_Object : MonoBehaviour
{
    #region 변수.

    /// 오브젝트 타입.
    protected SNAPSHOT_TYPE m_Object_Type = SNAPSHOT_TYPE.Type_UnKonwn;

    /// 로드 완료 유무.
    bool m_bLoadEnd = false;

    /// 동기화 방식 로드 오브젝트.
    protected UnityEngine.Object SyncLoadObject = null;

    /// 동기화 방식 로드 오브젝트 서브.
    protected UnityEngine.Object SyncLoadObject_Sub = null;

    /// 비동기화 방식 로드 오브젝트.
    protected AssetBundleRequest m_AssetBuldleRequest = null;

    /// 비동기화 방식 로드 오브젝트 서브.
    protected AssetBundleRequest m_AssetBuldleRequest_Sub = null;

    /// 로드된 오브젝트 스냅샷
    protected GameObject m_SnapShot = null;

    /// 로드된 오브젝트 스냅샷 서브.
    protected GameObject m_SnapShot_Sub = null;

	/// 연결된 시뮬 오브젝트.
	protected CSimulationObject m_SimulObject = null;

    /// <summary>
    /// Cached in Awake and toggled by HideMode; it stays null when no GroundDecalController was
    /// present at Awake.
    /// </summary>
    GroundDecalController m_DecalContoller = null;
    
    /// Parter.
    ION_Object m_Parent = null;

    /// 태그.
    string m_Tag = string.Empty;

    /// 레이어.
    int m_Layer = -1;
    
	protected bool m_bHideMode = false;
	/// <summary>
	/// Setting stores the flag, then shows or hides only the snapshot GetCurrentSnapshot returns,
	/// along with the decal; the other snapshot is not touched. With no current snapshot loaded,
	/// only the flag changes, and the snapshot setters apply it later.
	/// </summary>
	public  bool HideMode
	{
		get 
        {
            return m_bHideMode;
        }
		set 
        {
            m_bHideMode = value;

            if (GetCurrentSnapshot() != null)
            {
                GetCurrentSnapshot().active = !m_bHideMode;
                GetCurrentSnapshot().SetActive(!m_bHideMode);

                if (m_DecalContoller != null)
                {
                    m_DecalContoller.Active = !m_bHideMode;
                }
            }
        }
	}

    public  bool ShowSnapShot
    {
        get 
        {
            return m_bShowSnapShot;
        }
    }

    /// 이펙트 이벤트.
    bool m_bUpGradeModelLoad = false;
    public bool EffectEvent
    {
        get 
        {
            return m_bUpGradeModelLoad;
        }
        set 
        {
            m_bUpGradeModelLoad = value;
        }
    }

    /// 애니메이션.
    AnimationAgent m_AniAgent = null;
    public AnimationAgent MainAniAgent
    {
        get 
        {
            return m_AniAgent;
        }
        set
        {
            m_AniAgent = value;
        }
    }

    AnimationAgent m_AniAgent_Sub = null;
	///-----------------------------------Property

    public CSimulationObject SimulObject
    {
        get 
        {
            return this.m_SimulObject; 
        }
		set
		{
            // Linking stores this GameObject's instance id as Snapshot, the key
            // ION_ObjectManager.FindObject is searched with. It also hooks OnDestroySimulObject,
            // so destroying the simulation object destroys this GameObject. Assigning null leaves
            // the previously linked object's Snapshot and callback as they were; UnLinkSimulObject
            // clears them.
            this.m_SimulObject = value;
			if( this.m_SimulObject != null )
			{
        		this.m_SimulObject.Snapshot = this.gameObject.GetInstanceID();
				this.m_SimulObject.OnDestroySimulObject = OnDestroySimulObject;
			}
		}
    }

    public virtual void LinkSimulObject(CSimulationObject simulobject)
    {
        SimulObject = simulobject;
    }

    public virtual void UnLinkSimulObject()
    {
        // Resets Snapshot to 0 and drops the callback, so the simulation object no longer resolves
        // to this GameObject and can no longer destroy it.
        if (m_SimulObject != null)
        {
            m_SimulObject.OnDestroySimulObject = null;
            m_SimulObject.Snapshot = 0;
            m_SimulObject = null;
        }
    }

    /// 재로드 Path.
    string m_strReloadPath = string.Empty;
    /// <summary>
    /// Path queued by ReLoadObject while a load was running; OnLoadEnd consumes and clears it.
    /// </summary>
    public string ReloadPath
    {
        get 
        {
            return m_strReloadPath;
        }
    }

	/// 재로딩 Path.
	string m_strReloadingPath = string.Empty;
	/// <summary>
	/// Path of the reload in progress; it becomes LoadPath when that reload finishes.
	/// </summary>
	public string ReloadingPath
	{
		get 
		{
			return m_strReloadingPath;
		}
	}

	/// Path.
	string m_strLoadPath = string.Empty;
	public string LoadPath
	{
		get 
		{
			return m_strLoadPath;
		}
	}

    /// 오브젝트 타입.
    public SNAPSHOT_TYPE Object_Type
    {
        get 
        {
            return m_Object_Type;
        }
        set
		{
			m_Object_Type = value;
		}
    }


    /// Parter.
    public ION_Object Parent
    {
        get 
        {
            return m_Parent;
        }
        set
        {
            m_Parent = value;
        }
    }

    /// 반경.
    public virtual float Radius
    {
        get
        {
            return 0.0f;
        }
    }


    /// 태그.
    public string Tag
    {
        get
        {
            return m_Tag;
        }
        // Written to this GameObject and to the main snapshot; the sub snapshot only gets the tag
        // when SetSnapShot_Sub runs.
        set
        {
            m_Tag = value;

            // 이값 설정해 두지 않으면 Child로 로드 처리시 태그가 없는 애들이 있음.
            gameObject.tag = value;
            if (m_SnapShot)
            {
                m_SnapShot.tag = value;
            }
            
            
        }
    }

    /// 레이어.
    public int Layer
    {
        get
        {
            return m_Layer;
        }
        // A value of -1 means unset, and the snapshot setters then adopt the model's layer instead
        // of pushing this one.
        set
        {
            m_Layer = value;

            // 이값 설정해 두지 않으면 Child로 로드 처리시 레이어가 0으로 올라가 버리는 지뢰가 있음.
            gameObject.layer = value;
            if (m_SnapShot)
            {
                m_SnapShot.layer = value;
            }
        }
    }


    /// 로드 완료 유무.
    public bool IsLoadEnd
    {
		get
	    {
		    return m_bLoadEnd;
	    }
    }

    public GameObject SnapShot
    {
        get 
        {
            return m_SnapShot;
        }
        set { m_SnapShot = value; }
    }

    public GameObject SnapShot_Sub
    {
        get 
        {
            return m_SnapShot_Sub;
        }
        set { m_SnapShot_Sub = value; }
    }

    /// <summary>
    /// True shows m_SnapShot, false shows m_SnapShot_Sub.
    /// </summary>
    protected bool m_bShowSnapShot = true;

    /// <summary>
    /// The snapshot that becomes shown also becomes the ActorController's animation source, and its
    /// final active state respects hide mode. Example: bSnapShot false with hide mode on sets the
    /// sub active, then inactive again, and hides the main, so nothing is visible.
    /// </summary>
    public void SetSnapShotShow(bool bSnapShot)
    {
        m_bShowSnapShot = bSnapShot;

        if (m_SnapShot_Sub != null)
        {
            m_SnapShot_Sub.SetActive(!m_bShowSnapShot);

            if (!m_bShowSnapShot)
            {
                ActorController _controller = this.gameObject.GetComponent<ActorController>();
                if (_controller != null)
                {
                    _controller.AniAgent = m_SnapShot_Sub.GetComponentInChildren<AnimationAgent>();
                }

                m_SnapShot_Sub.SetActive(!m_bHideMode);
            }
        }

        if (m_SnapShot != null)
        {
            m_SnapShot.SetActive(m_bShowSnapShot);

            if (m_bShowSnapShot)
            {
                ActorController _controller = this.gameObject.GetComponent<ActorController>();
                if (_controller != null)
                {
                    _controller.AniAgent = m_SnapShot.GetComponentInChildren<AnimationAgent>();
                }

                m_SnapShot.SetActive(!m_bHideMode);
            }
        }
    }

    public GameObject GetCurrentSnapshot()
    {
        // Returns null when the chosen snapshot is not loaded; it never falls back to the other
        // one.
        return m_bShowSnapShot ? m_SnapShot : m_SnapShot_Sub;
    }

    protected void DestroySnapshot()
    {
        if (m_SnapShot != null)
        {
            // DestroyImmediate removes the old model at once, before the replacement is parented
            // under this transform.
            DestroyImmediate(m_SnapShot);
			m_SnapShot = null;
		}
	}

    protected void DestroySnapshot_Sub()
    {
        if (m_SnapShot_Sub != null)
        {
            DestroyImmediate(m_SnapShot_Sub);
			m_SnapShot_Sub = null;
		}
	}

    protected virtual void Awake()
    {
        
		// Registering here lets CSnapshotRule lookups find this GameObject from its instance id as
		// soon as it exists.
		ION_ObjectManager.AddObject( this.gameObject );		// 오브젝트 관리 매니져에 추가.
        m_DecalContoller = GetComponent<GroundDecalController>();
    }

    protected virtual void OnDestroy()
    {
		// Mirrors Awake, then unlinks the simulation object so its callback no longer points at
		// this object. If this object was attached under a parent ION_Object, the parent's
		// AttachmentAgent drops it.
		ION_ObjectManager.OnDestroyObject( this.gameObject );		// 오브젝트 관리 매니져에서 제거.

        if (m_SimulObject != null)
        {
            m_SimulObject.OnDestroySimulObject = null;
			m_SimulObject.Snapshot = 0;
			m_SimulObject = null;
        }
        
        if (this.transform.parent != null && this.Parent != null)
        {
            AttachmentAgent _agent = Parent.GetComponent<AttachmentAgent>();
            if (_agent != null)
            {
                _agent.RemoveAttachInfo(this.gameObject);
            }
        }
    }

    protected void OnDestroySimulObject()
    {
        Destroy( this.gameObject );
    }

    public void DontDestroyOnLoad()
    {
        // The ground decal object is kept across scene loads as well.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

        if (GetComponent<GroundDecalController>())
        {
            GetComponent<GroundDecalController>().DontDestroyDecalObjectOnLoad();
        }
    }

    /// 서브 스냅 샷 연결.
    protected void SetSnapShot_Sub(GameObject snapshot)
    {
        // 전 스케일 값을 저장.
        Vector3 _snapshotScale = Vector3.one;
        // The old sub model's scale carries over to the new one, and the first sub model gets
        // scale one.
        if (m_SnapShot_Sub != null)
        {
            _snapshotScale = m_SnapShot_Sub.transform.localScale;
        }

        // 전 스냅샷을 제거.
        DestroySnapshot_Sub();
        
        // 로드된 스냅샷을 연결.
        m_SnapShot_Sub = snapshot;
        m_SnapShot_Sub.transform.parent = this.transform;
        m_SnapShot_Sub.transform.localPosition = Vector3.zero;
        m_SnapShot_Sub.transform.localRotation = Quaternion.identity;

        // 전 스케일 값을 복원.
        m_SnapShot_Sub.transform.localScale = _snapshotScale;
        
        // 태그 처리.
        if (Tag.Length > 0)
        {
            snapshot.tag = Tag;
        }
        else
        {
            Tag = snapshot.tag;
        }

        // 레이어 처리.
        if (Layer > -1)
        {
            snapshot.layer = Layer;
        }
        else
        {
            Layer = snapshot.layer;
        }

        m_AniAgent_Sub = m_SnapShot_Sub.GetComponentInChildren<AnimationAgent>();

        // The ActorController takes the sub model's animations only while the sub snapshot is the
        // one shown.
        if (!m_bShowSnapShot)
        {
            ActorController _controller = this.gameObject.GetComponent<ActorController>();
            if (_controller != null)
            {
                _controller.AniAgent = m_AniAgent_Sub;
            }
        }

        // The sub snapshot is active only while the main snapshot is hidden and hide mode is off.
        m_SnapShot_Sub.SetActive(!m_bShowSnapShot && !m_bHideMode);
    }

    /// 스냅 샷 연결.
    protected void SetSnapShot(GameObject snapshot)
    {
        Vector3 _snapshotScale = Vector3.one;
        bool _isActive = true;
		if( m_SnapShot != null) 
		{
			_snapshotScale = m_SnapShot.transform.localScale;
			// The previous model's active state is read here but the new one's state is set from
			// m_bShowSnapShot and hide mode at the end.
			_isActive = m_SnapShot.active;
		}
        DestroySnapshot();
        m_SnapShot = snapshot;
		m_SnapShot.transform.parent = this.transform;       // 부모를 자신으로 설정한다.
        m_SnapShot.transform.localPosition = Vector3.zero;  // 위치는 0으로 처리.
        m_SnapShot.transform.localRotation = Quaternion.identity;   // 회전값은 0으로 처리.
        m_SnapShot.transform.localScale = _snapshotScale;

        // 스냅샷에 빌보드가 포함되어 되어 있는 경우.
        BillboardScript billboardScript = snapshot.GetComponent<BillboardScript>();
        // A BillboardScript on the model is moved to this object: its lock flags are copied to a
        // component added here, and the model's own copy is destroyed.
        if (billboardScript != null)
        {
            // 빌보드 복사.
            BillboardScript _billboardScript = this.gameObject.AddComponent<BillboardScript>();
            _billboardScript.Lock_X = billboardScript.Lock_X;
            _billboardScript.Lock_Y = billboardScript.Lock_Y;
            _billboardScript.Lock_Z = billboardScript.Lock_Z;
            Destroy(m_SnapShot.GetComponent<BillboardScript>());
        }

        // 태그 처리.
        if (Tag.Length > 0)
        {
            // An existing tag is pushed to the new model; otherwise the model's tag is adopted
            // through the Tag property, which also sets it on this GameObject.
            snapshot.tag = Tag;
        }
        else
        {
            Tag = snapshot.tag;
        }

        // 레이어 처리.
        if (Layer > -1)
        {
            // Same rule for the layer, with -1 meaning unset.
            snapshot.layer = Layer;
        }
        else
        {
            Layer = snapshot.layer;
        }

        if( this.gameObject.GetComponent<AttachmentAgent>() != null )
        {
            // An AttachmentAgent on this object is given the new model to attach its objects to.
            this.gameObject.GetComponent<AttachmentAgent>().AttachObjects(snapshot);
        }

        m_AniAgent = m_SnapShot.GetComponentInChildren<AnimationAgent>();

        if (m_bShowSnapShot)
        {
            ActorController _controller = this.gameObject.GetComponent<ActorController>();
            if (_controller != null)
            {
                _controller.AniAgent = m_AniAgent;
            }
        }

        // The model is visible only while it is the shown snapshot and hide mode is off.
        m_SnapShot.SetActive(m_bShowSnapShot && !m_bHideMode);
    }

    /// 서브 로드 처리.
    void OnLoadEnd_Sub()
    {
        // Unlike OnLoadEnd, this does not touch the load flag or pending reloads.
        GameObject _snapshot = null;

        // 비동기화 방식 방어. 유니티의 에러 방지를 위해서 사용.
        if (m_AssetBuldleRequest_Sub != null)
        {
            _snapshot = Instantiate(m_AssetBuldleRequest_Sub.asset) as GameObject;
        }
        // 동기화 방식.
        else if (SyncLoadObject_Sub != null)
        {
            _snapshot = Instantiate(SyncLoadObject_Sub) as GameObject;
        }

        // 스냅샷 처리.
        if (_snapshot != null)
        {
            SetSnapShot_Sub(_snapshot);
        }

        // Both sources are cleared even when no snapshot was made, so the next LoadObject_Sub
        // loads afresh.
        m_AssetBuldleRequest_Sub = null;
        SyncLoadObject_Sub = null;
    }

    /// 로드 처리.
    protected virtual void OnLoadEnd()
    {
        GameObject _snapshot = null;
        
        // 비동기화 방식 방어. 유니티의 에러 방지를 위해서 사용.
        if (m_AssetBuldleRequest != null)
        {
            // An asset bundle request takes priority over the synchronous object when both are
            // set.
            _snapshot = Instantiate(m_AssetBuldleRequest.asset) as GameObject;
        }
        // 동기화 방식.
        else if(SyncLoadObject != null)
        {
            _snapshot = Instantiate(SyncLoadObject) as GameObject;
        }
        
        // 스냅샷 처리.
        if (_snapshot != null)
        {
            SetSnapShot(_snapshot);
        }

        m_AssetBuldleRequest = null;
        SyncLoadObject = null;

        // Set even if no snapshot was made, so FindNode and ReLoadObject treat the object as
        // loaded.
        m_bLoadEnd = true;
		
		// 인게임 도중 타일셋이 변경되는 경우가 있어서 로드가 완료되면 다시 로드 요청이 있는지 체크하도록 함.
        if (!string.IsNullOrEmpty(m_strReloadPath))
        {
            String _reloadpath = m_strReloadPath;
            // Cleared before the call, so a failed reload is dropped rather than retried, and a
            // reload requested during this one is queued again.
            m_strReloadPath = string.Empty;
            ReLoadObject(GameMain.AssetManager, _reloadpath);
        }
    }
    /// <summary>
    /// Starts a reload only after the previous load has finished. Otherwise it just records the
    /// path, and each later request overwrites the earlier one, so only the newest path loads.
    /// Returns false only when a reload could start but the asset was not found.
    /// </summary>
    protected bool ReLoadObject(ION_AssetManager assetManager, string path)
    {
        if (m_bLoadEnd)
        {
            m_bLoadEnd = false;

            // Loaded synchronously; Coroutine_CheckReLoadEnd then calls OnLoadEnd, which replaces
            // the current main snapshot and keeps its scale.
            SyncLoadObject = assetManager.LoadAsset(path, typeof(GameObject));
            if (SyncLoadObject == null)
            {
                CDebugRule.Error("LoadObject() Error!!! " + path + "Object NotExist!!");
                // On failure the previous model stays loaded, so m_bLoadEnd is restored and later
                // reload requests can start.
                m_bLoadEnd = true;
                return false;
            }
            m_strReloadingPath = path;
            StartCoroutine(Coroutine_CheckReLoadEnd());
        }
        else
        {
            // 로딩 중인 경우 다시 로딩할 패스만 저장.
            m_strReloadPath = path;
        }

        return true;
    }


    /// 서브 오브젝트 로드.
    public bool LoadObject_Sub(ION_AssetManager assetManager, string path)
    {
        // A sub object that is loaded but not yet instantiated is reused and path is ignored; a
        // coroutine starts on every call.
        if (SyncLoadObject_Sub == null)
        {
            SyncLoadObject_Sub = assetManager.LoadAsset(path, typeof(GameObject));
            if (SyncLoadObject_Sub == null)
            {
                CDebugRule.Error("LoadObject_Sub() Error!!! " + path + "Object NotExist!!");
                return false;
            }
        }

        StartCoroutine(Coroutine_CheckLoadEnd_Sub());

        return true;
    }

    /// 오브젝트 로드.
    public bool LoadObject(ION_AssetManager assetManager, string path , CSimulationObject rSimul)
    {
		// Linked before loading, so lookups can find this GameObject while its model is still
		// loading.
		this.SimulObject = rSimul;

        // A null or empty path loads an empty placeholder object instead.
        if (string.IsNullOrEmpty(path))
        {
            path = "_DontBundle/Component/EmptyGameObject";
        }

        SyncLoadObject = assetManager.LoadAsset(path, typeof(GameObject));        
        if (SyncLoadObject == null)
        {
            CDebugRule.Error( "LoadObject() Error!!! " + path + "  file NotExist!!" );
        }
        // Recorded even when the asset is missing; that case only logs an error, and the method
        // returns true on every path.
        m_strLoadPath = path;
        StartCoroutine(Coroutine_CheckLoadEnd());

        return true;
    }


    /// 로딩 체크.
    IEnumerator Coroutine_CheckReLoadEnd()
    {
         // 비동기화 방식.
        if (m_AssetBuldleRequest != null)
        {
            while (!m_AssetBuldleRequest.isDone)
            {
                yield return null;
            }
        }
        // 동기화 방식.
        else
        {
            while (SyncLoadObject == null)
            {
                yield return null;
            }
        }

        // The reload path becomes LoadPath before OnLoadEnd runs, since OnLoadEnd may start the
        // next queued reload and set a new reloading path.
        m_strLoadPath = m_strReloadingPath;
        m_strReloadingPath = string.Empty;
        OnLoadEnd();
    }

    /// 로딩 체크.
    IEnumerator Coroutine_CheckLoadEnd()
    {
        // Does nothing if a load has already completed.
        if (!m_bLoadEnd)
        {
            // 비동기화 방식.
            if (m_AssetBuldleRequest != null)
            {
                while (!m_AssetBuldleRequest.isDone)
                {
                    yield return null;
                }

                OnLoadEnd();
            }
            // 동기화 방식.
            else
            {
                while (SyncLoadObject == null)
                {
                    yield return null;
                }

                OnLoadEnd();
            }
        }
    }

    
    /// 지원파트 로딩 체크.
    IEnumerator Coroutine_CheckLoadEnd_Sub()
    {
        // 비동기화 방식.
        if (m_AssetBuldleRequest_Sub != null)
        {
            while (!m_AssetBuldleRequest_Sub.isDone)
            {
                yield return null;
            }

            OnLoadEnd_Sub();
        }
        // 동기화 방식.
        else
        {
            while (SyncLoadObject_Sub == null)
            {
                yield return null;
            }

            OnLoadEnd_Sub();
        }
    }

    protected void ChangeLocalPosRot(string strName, Vector3 localPos, Quaternion localRot)
    {
        // Does nothing until loading ends or when the node is not found, since the node comes from
        // FindNode.
        Transform _trans = FindNode(strName);
        if (_trans != null)
        {
            _trans.localPosition = localPos;
            _trans.localRotation = localRot;
        }
    }

    // 재사용을 통한 이그리 처리.
    Dictionary<string, Transform> m_NameTransforms = new Dictionary<string, Transform>();

    /// <summary>
    /// Returns null before loading ends. Facility objects search for the name with "_FacilityNode"
    /// appended, and the cache is keyed by that suffixed name. A cached Transform that has been
    /// destroyed compares equal to null in Unity, so its entry is evicted and searched again. The
    /// search covers all descendants of this GameObject, and misses are logged but not cached.
    /// </summary>
    public Transform FindNode(string strName)
    {
        if (IsLoadEnd == false)
        {
            return null;
        }

        if (this.Object_Type == SNAPSHOT_TYPE.Type_Facility)
        {
            strName += "_FacilityNode";
        }
        
        Transform _transform = null;
        if (m_NameTransforms.ContainsKey(strName))
        {
            if (m_NameTransforms[strName] != null)
            {
                return m_NameTransforms[strName];
            }

            m_NameTransforms.Remove(strName);
        }

        _transform = CSnapshotRule.This.FindChildNodeRecursively(this.gameObject, strName);
        if (_transform != null)
        {
            m_NameTransforms.Add(strName, _transform);
        }
        else
        {
            CDebugRule.Log(ION.Rule.LOG_TYPE.WARNING, "ION_Object::FindNode(" + strName + ") Not Found Node!");
        }

        return _transform;
    }


    /// <summary>
    /// Re-resolves each cached name under GO, replacing the Transforms it finds and removing the
    /// names it does not. Changes are collected first and applied after the loop, because a
    /// Dictionary cannot be modified while it is being enumerated.
    /// </summary>
    void ReFindNameNodes(GameObject GO, ref Dictionary<string, Transform> table)
    {
        if (GO != null)
        {
            List<string> _keys = new List<string>();
            Dictionary<string, Transform> _tmp = new Dictionary<string, Transform>();
            foreach (KeyValuePair<string, Transform> _pair in table)
            {
                string _nodepath = _pair.Key;
                Transform _trans = CSnapshotRule.This.FindChildNodeRecursively(GO, _nodepath);
                if (_trans != null)
                {
                    _tmp.Add(_nodepath, _trans);
                }
                else
                {
                    _keys.Add(_nodepath);
                }
            }
            foreach (KeyValuePair<string, Transform> _pair in _tmp)
            {
                table[_pair.Key] = _pair.Value;
            }
            foreach (string _key in _keys)
            {
                table.Remove(_key);
            }
        }
    }

    protected void ReFindNameNodes()
    {
        // Searches only under the main snapshot, so cached nodes that live elsewhere, such as in
        // the sub snapshot, are dropped; with no main snapshot the cache is left unchanged.
        ReFindNameNodes(m_SnapShot, ref m_NameTransforms);

        // 다시 찾기.
        GroundDecalController _groundDecal = this.gameObject.GetComponentInChildren<GroundDecalController>();
        if (_groundDecal != null)
        {
            _groundDecal.TryFindNode();
        }
    }
    #endregion
}
