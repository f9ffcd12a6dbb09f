/*
 * Does two jobs. First, it sends Unity log messages of Error, Assert, Warning and Exception type
 * to a log file through LogManager when CDebugRule.IsUseLogFile is set. Second, it queues picture
 * downloads, deduplicated by URL and, for user pictures, by user id. PicLoader runs them one at a
 * time, and its completion callback clears the bookkeeping, tells CFaceAtlasMgr when a user
 * picture is done and starts the next item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;

public class GameCommonUtillity : MonoBehaviour
{
	public static GameCommonUtillity This = null;
	
	void Awake() 
	{ 
		This = this;
		Application.RegisterLogCallback(HandleLog);
	}
	
	void OnDestroy()
	{
		Application.RegisterLogCallback(null);
	}
	
	/// <summary>
	/// These hold the user ids with a pending picture, the URLs queued or loading, and the requests
	/// waiting to run.
	/// </summary>
	List<string> m_QueryUser = new List<string>();
	List<string> m_PicUrl = new List<string>();
	List<PicLoadData> m_PicLoadQueue = new List<PicLoadData>();
	
	void HandleLog(string strMessage, string strStackTrace, LogType eLogType) 
	{   
		if(CDebugRule.IsUseLogFile)
		{
			switch(eLogType)
			{
			case LogType.Error:
			case LogType.Assert:
			case LogType.Warning:
			case LogType.Exception:
				string filePath = CPathRule.PathLogFile();
				// For example, an error "x" is written as "[Error]x", then the stack trace on its
				// own line.
				string strMsg  = string.Format("[{0}]{1}\n{2}\n",eLogType, strMessage, strStackTrace);
				LogManager.This.AddLog(filePath,strMsg);
				break;
				
			case LogType.Log:
				break;
			}
		}
	}
	
	public void RequestUserPic(string user_id, string url, Material mat)
	{		
		// The request is dropped if the user already has one pending, the URL is empty, or the URL
		// is already queued or loading.
		if( m_QueryUser.Contains(user_id) == false && string.IsNullOrEmpty(url) == false && m_PicUrl.Contains(url) == false)
		{
			m_QueryUser.Add(user_id);

			PicLoadData userData = new PicLoadData(url, mat, user_id);
			RequestPicLoad(new PicLoadData(url,mat,user_id));
		}
	}
	
	public void RequestPicLoad(PicLoadData data)
	{

		if(m_PicUrl.Contains(data.URL) == false && string.IsNullOrEmpty(data.URL) == false)
		{
			m_PicUrl.Add(data.URL);
			m_PicLoadQueue.Add( data);
			// The load starts at once if no loader is running; otherwise it waits for the current
			// load's callback.
			RepeatLoadPic();
		}
	}
	
	private void OnLoadEndPic(PicLoader sc)
	{

		// Only a load whose user id is still pending notifies CFaceAtlasMgr, so loads finishing
		// after ClearPicture send no notice.
		if( string.IsNullOrEmpty(sc.UID) == false &&  m_QueryUser.Contains(sc.UID))
		{
			m_QueryUser.Remove(sc.UID);
			
			if(CFaceAtlasMgr.instance != null)
			{
				CFaceAtlasMgr.instance.LoadImageFinish(sc.UID);
			}
		
		
		}
		
		
		// Freeing the URL allows it to be requested again. Destroying the loader and starting the
		// next item keeps the queue moving.
		m_PicUrl.Remove( sc.URL );
		sc.Dispose();
		RepeatLoadPic();
		
		
	}
	
	public void ClearPicture()
	{	
		m_QueryUser.Clear ();
		m_PicUrl.Clear ();
		m_PicLoadQueue.Clear ();
	}
	
	private void RepeatLoadPic()
	{
		// AddComponent runs the loader's Awake immediately, which sets the static flag, so a
		// second load cannot begin until this one ends.
		if(PicLoader.isRunning == false && m_PicLoadQueue.Count >0 )
		{
			PicLoadData data = m_PicLoadQueue[0];
			PicLoader.Run(data, OnLoadEndPic);
			m_PicLoadQueue.Remove(data);
		}
	} 
}

public class PicLoadData
{
	public string URL;
	public Material mat;
	public string UID = string.Empty;
	public PicLoadData(string _URL, Material _mat)
	{
		URL = _URL;
		mat = _mat;
	}
	
	public PicLoadData(string _URL, Material _mat, string _UID)
	{
		URL = _URL;
		mat = _mat;
		UID = _UID;
	}
}

/// <summary>
/// Each download gets its own game object. A static flag shared by all loaders marks whether one is
/// running.
/// </summary>
public class PicLoader : MonoBehaviour, System.IDisposable
{
	public delegate		void	LoadEnd( PicLoader loader);
	private LoadEnd 			OnLoadEnd;
	
	public Material     mat = null;
	public string 		URL = string.Empty;
	public string		UID = string.Empty;
	
	private static bool ms_Running = false;
	private bool m_isDone = false;
	public static bool isRunning { get { return ms_Running; } }
	public bool IsDone {get {return m_isDone;}}
	
	public void Dispose()
	{
		Object.Destroy(this.gameObject);
	}
	
	void OnDestroy()
	{
		mat = null;
		// A loader destroyed before finishing clears the flag, so the queue is not blocked.
		if( m_isDone == false)
			ms_Running = false;
	}
	
	void Awake()
	{
		ms_Running = true;
	}
	
	IEnumerator Start()
	{
		// An empty URL, a failed download or a missing material still ends by calling back, just
		// without setting a texture.
		if( string.IsNullOrEmpty(URL) == false)
		{
			using(WWW www = new WWW(URL))
			{
				yield return www;
				if( string.IsNullOrEmpty(www.error) && mat != null)
				{
					mat.mainTexture = www.texture;
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		m_isDone = true;
		ms_Running = false;
		
		if( OnLoadEnd != null)
			OnLoadEnd(this);
	}
	
	/// <summary>
	/// Start runs on a later frame, so these fields are set before the download begins.
	/// </summary>
	private static PicLoader Run( string URL, Material mat, string uid, LoadEnd LoadEndCallBack)
	{
		GameObject go = new GameObject("PicLoader");
		PicLoader	loader = go.AddComponent<PicLoader>();
		loader.URL = URL;
		loader.mat = mat;
		loader.UID = uid;
		loader.OnLoadEnd = LoadEndCallBack;
		return loader;
	}
	
	public static PicLoader Run( PicLoadData data, LoadEnd LoadEndCallBack)
	{
		return Run (data.URL, data.mat, data.UID, LoadEndCallBack);
	}
}
