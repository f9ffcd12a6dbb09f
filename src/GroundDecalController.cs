/*
 * Keeps ground decals (shadow, target cursor and move cursor) for an actor and positions them each
 * frame on the ground under it, tilted to the surface normal and turned to the actor's facing. The
 * ground hit comes from a MoveAgent's stored RaycastHit when one exists, or else from a downward
 * raycast from this transform or from the "Bip01 Root" node found by TryFindNode. Decals can be
 * set directly, loaded at once, or loaded through AssetBundleRequests that are polled every second
 * until they finish. Setting a slot destroys the object it held before, and all decals are
 * destroyed with this controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GroundDecalController : MonoBehaviour {
	
	/// <summary>
	/// Values index m_DecalObjects; Type_All is the array length (4), not a usable slot.
	/// </summary>
	public enum Type
	{
		Type_Unknown		= 0,
		Type_Shadow 		= 1,
		Type_TargetCursor 	= 2,
		Type_MoveCusor 		= 3,
		//---------------------
		Type_All			= 4,
	};

	/// <summary>
	/// Indexed by (int)Type; a null entry means that slot has no decal.
	/// </summary>
	private GameObject[]			m_DecalObjects;
	private Transform				m_ThisTransform;
	/// <summary>
	/// When set, raycasts and placement follow this node instead of this object's transform.
	/// </summary>
	private Transform				m_ReferenceTransform;
	/// <summary>
	/// Filled by this object's own raycast; after a miss it keeps the last successful hit.
	/// </summary>
	public RaycastHit 				m_RayHitInfo;
	private MoveAgent 				m_MoveAgent;
	private ActorController			m_Actorcontroller;
	private bool					m_Active = true;
	private bool					m_UpdateRacast = true;
	/// <summary>
	/// Pending loads: Type keys mapped to AssetBundleRequest values.
	/// </summary>
	private Hashtable				m_AssetBundleRequests = new Hashtable();

	/// <summary>
	/// Raycasts hit only colliders on the "Ground" layer; NameToLayer is read in Awake, so the
	/// layer must exist in the project.
	/// </summary>
	private int 					m_nGroundMask;
	

	//--------------------------------------------------------------------------------------
	// property

	public bool Active
	{
		get{
			return m_Active;
		}
		// Also sets the component's enabled flag, so Update stops along with the decals.
		set{
			m_Active = value;
			for(int i = 0; i < m_DecalObjects.Length; i++){
				if(m_DecalObjects[i] != null){
					m_DecalObjects[i].SetActive(m_Active);
				}
				m_UpdateRacast = m_Active;
			}
			enabled = value;
		}
	}
	
	public bool UpdateRacast
	{
		get{
			return m_UpdateRacast;
		}
		set{
			m_UpdateRacast = value;
		}
	}

	//--------------------------------------------------------------------------------------
	// message
	
	void Awake(){
		m_DecalObjects = new GameObject[(int)Type.Type_All];
	
		for(int i = 0; i < m_DecalObjects.Length; i++){
			m_DecalObjects[i] = null;
		}
		m_ThisTransform = transform;
		m_nGroundMask = 1 << LayerMask.NameToLayer("Ground");
	}
	
	// Use this for initialization
	public void TryFindNode () 
	{
		// Switches raycasting and placement to the returned node; a null result keeps using this
		// transform.
		m_ReferenceTransform = (ION.Rule.CSnapshotRule.This).FindChildNodeRecursively(gameObject, "Bip01 Root");
	}
	void Start () 
	{
		m_MoveAgent 		= gameObject.GetComponent<MoveAgent>();
		m_Actorcontroller	= gameObject.GetComponent<ActorController>();
	}

	/// <summary>
	/// Finished requests are instantiated into their slots. Keys are removed after the loop because
	/// a Hashtable cannot change while it is being enumerated, and the check reschedules itself
	/// every second while any request is still pending.
	/// </summary>
	void CheckAssetBundleRequest(){
		List<GroundDecalController.Type> removeTargetKeys = new List<GroundDecalController.Type>();
		
		foreach (GroundDecalController.Type key in m_AssetBundleRequests.Keys){
			AssetBundleRequest request = m_AssetBundleRequests[key] as AssetBundleRequest;
			if(request.isDone)
			{
				GameObject obj = Instantiate(request.asset) as GameObject;
				SetDecalObject(key, obj);
				
				removeTargetKeys.Add(key);
			}
		}
		
		foreach(GroundDecalController.Type key in removeTargetKeys)
		{
			m_AssetBundleRequests.Remove(key);
		}
		
		if(m_AssetBundleRequests.Keys.Count > 0) {
			Invoke("CheckAssetBundleRequest", 1.0f);
		}
	}

	public void SetDecalLoad (ION_AssetManager assetManager, GroundDecalController.Type eType, string path) {
		SetDecalObject(eType,  Instantiate(assetManager.LoadAsset(path, typeof(GameObject))) as GameObject);
	}

	/// <summary>
	/// A second request for a type already pending is rejected with false. The immediate check
	/// applies a request that is already done without waiting.
	/// </summary>
	protected bool SetDecalObjectAssetBundleRequest(GroundDecalController.Type eType, AssetBundleRequest obj){
		if(!m_AssetBundleRequests.ContainsKey(eType))
		{
			m_AssetBundleRequests.Add(eType,obj);
			CheckAssetBundleRequest();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Assigning a shadow starts a coroutine that sizes it to the actor's collider.
	/// </summary>
	public void SetDecalObject(GroundDecalController.Type eType, GameObject obj)
	{
		int idx = (int)eType;
		if(m_DecalObjects[idx] != null){
			Destroy(m_DecalObjects[idx]);
		}
		m_DecalObjects[idx] = obj;

		if(eType == GroundDecalController.Type.Type_Shadow){
			StartCoroutine(CheckShadow());
		}
	}

	public GameObject GetDecalObject(GroundDecalController.Type eType)
	{
		int nIndex	= (int)eType;
		return m_DecalObjects[nIndex];;
	}

	/// <summary>
	/// Waits frame by frame until the ActorController and its AniAgent exist, then copies the
	/// collider's X and Z size. For example, bounds of (1.2, 2.0, 0.8) give a scale of (1.2, 1,
	/// 0.8).
	/// </summary>
	private IEnumerator CheckShadow() {
		while(m_Actorcontroller == null || m_Actorcontroller.AniAgent == null) {
			yield return null;  
		}
		BoxCollider coll = m_Actorcontroller.AniAgent.GetComponent<BoxCollider>();
		if(coll && m_DecalObjects[(int)GroundDecalController.Type.Type_Shadow] != null) {
			Vector3 scale = coll.bounds.size;
			scale.y = 1f;
			m_DecalObjects[(int)GroundDecalController.Type.Type_Shadow].transform.localScale = scale;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// With a MoveAgent, its hit info is reused without a raycast and without checking for a
		// hit.
		if(m_UpdateRacast){
			if(m_MoveAgent == null){
				if(RaycastUpdate()){
					ApplyDecalObjectTransfom(ref m_RayHitInfo);
				}
			}else{
				ApplyDecalObjectTransfom(ref m_MoveAgent.m_RayHitInfo);
			}
		}
	}

	void OnDestroy()
	{
		for(int i = 0 ; i < m_DecalObjects.Length ; ++i) {
			if(m_DecalObjects[i] != null)
				Destroy (m_DecalObjects[i]);
			m_DecalObjects[i] = null;
		}
	}

	/// <summary>
	/// Decals are separate objects, so they must be marked one by one to survive scene loads.
	/// </summary>
	public void DontDestroyDecalObjectOnLoad(){
		for(int i = 0; i < m_DecalObjects.Length; i++){
			if(m_DecalObjects[i] != null){
				DontDestroyOnLoad(m_DecalObjects[i]);
			}
		}
	}



	/// <summary>
	/// The ray starts 0.5 above the origin and runs 2.0 down. For example, an origin at y=10
	/// searches from 10.5 down to 8.5, so ground more than 1.5 below is missed.
	/// </summary>
	bool RaycastUpdate() {
		if(m_ReferenceTransform == null){
			Ray ray = new Ray(new Vector3(m_ThisTransform.position.x,
			                              m_ThisTransform.position.y + 0.5f,
			                              m_ThisTransform.position.z), -Vector3.up);
			
			if(Physics.Raycast(ray, out m_RayHitInfo, 2.0f, m_nGroundMask)) {
				return true;
			}
			else {
				return false;
			}
		}else{
			Ray ray = new Ray(new Vector3(m_ReferenceTransform.position.x,
			                              m_ReferenceTransform.position.y + 0.5f,
			                              m_ReferenceTransform.position.z), -Vector3.up);
			
			if(Physics.Raycast(ray, out m_RayHitInfo, 2.0f, m_nGroundMask)) {
				return true;
			}
			else {
				return false;
			}
		}
	}
	
	public void OnceUpdateDecals(){
		if(RaycastUpdate()){
			ApplyDecalObjectTransfom(ref m_RayHitInfo);
		}
	}
	
	/// <summary>
	/// The shadow slot (1) sits 0.05 along the normal and the others 0.1, so cursors draw above the
	/// shadow. Vector3.Angle gives only 0 to 180, so a negative forward.x turns it into 360 minus
	/// the angle for a full turn; for example, 90 becomes 270. The move-cursor slot (3) is never
	/// turned.
	/// </summary>
	public void ApplyDecalObjectTransfom(ref RaycastHit racastHit)
	{ 
		int i = 0;
		GameObject obj;
		
		for(i = 0 ; i < m_DecalObjects.Length ; ++i)
		{
			obj = m_DecalObjects[i];
			
			if(obj != null)
			{
				if(m_ReferenceTransform == null){
					obj.transform.position = racastHit.point;
					obj.transform.up = racastHit.normal;
					if(i != 1){
						obj.transform.position += racastHit.normal * 0.1f;
					}else{
						obj.transform.position += racastHit.normal * 0.05f;
					}
					
					float y = Vector3.Angle(obj.transform.forward, m_ThisTransform.forward);
					if(m_ThisTransform.forward.x < 0){
						y = 360 - y;
					}
					if(i != 3){
						obj.transform.Rotate(Vector3.up, y);
					}
				}else{
					obj.transform.position = m_ReferenceTransform.position;
					obj.transform.up = racastHit.normal;
					if(i != 1){
						obj.transform.position += racastHit.normal * 0.1f;
					}else{
						obj.transform.position += racastHit.normal * 0.05f;
					}
					
					float y = Vector3.Angle(obj.transform.forward, m_ReferenceTransform.forward);
					
					if(m_ReferenceTransform.forward.x < 0){
						y = 360 - y;
					}
					if(i != 3){
						obj.transform.Rotate(Vector3.up, y);
					}
				}
			}

		}
	}


	

	/// <summary>
	/// Child MeshRenderers are toggled too, not just the object's active state.
	/// </summary>
	public void SetEnableDecalObject (GroundDecalController.Type eType, bool bEnable)
	{
		int idx	= (int)eType;
		GameObject effectObject = m_DecalObjects[idx];
		if(effectObject){
			effectObject.SetActive(bEnable);

			MeshRenderer[] mRenderers = effectObject.GetComponentsInChildren<MeshRenderer>();
			for(int i = 0; i < mRenderers.Length; i++){
				mRenderers[i].enabled = bEnable;
			}
		}
	}

	
};
