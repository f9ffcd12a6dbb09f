/*
 * Loads scenes, text tables and assets, choosing between a Bundles component and Resources
 * according to VersionSetting flags. Awake adds Bundles when bundles are in use and can start the
 * coroutine that stores the table bundle in the static ms_TableBundle. IsReady is true only once
 * that bundle exists (when tables come from a bundle) and, under bundle use, once m_bReady has
 * been set. LoadAsset caches each result by path until ClearDic empties the cache.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;

public class ION_AssetManager : MonoBehaviour
{
	private Bundles m_Bundles;
	private bool m_bReady = false;
	
    /// <summary>
    /// Keyed by the exact path given to LoadAsset; null results are cached too, so a missing asset
    /// is not searched again until ClearDic.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> m_AssetDic = new Dictionary<string, UnityEngine.Object>();
	
	private bool m_bUseDic = true;
	
    /// <summary>
    /// Static, so every instance shares it; LoadTable reads it directly, so it must be set before
    /// any table load, which IsReady checks.
    /// </summary>
    public static AssetBundle ms_TableBundle = null;
    
	public IEnumerator LoadTableBundle()
	{	
        if (VersionSetting.IsUseTableBundle)
        {
		    string tableFileName = "Table_" + PatchProcess.PlatformName() + ".tbl";
		
		    string _path = Bundles.WWWFileHeader + Bundles.BundlePath + "/" + tableFileName;
			// The existence check uses the bare path, while the WWW request uses the same path
			// with Bundles.WWWFileHeader in front.
			if (File.Exists(Bundles.BundlePath + "/" + tableFileName))
			{
				WWW wwwTable = new WWW(_path);	
				
			    // Yields once per frame until the download completes.
			    while(!wwwTable.isDone)
			    {
			         yield return null;
			    }
				
				if(string.IsNullOrEmpty(wwwTable.error))
			    {
			        ms_TableBundle = wwwTable.assetBundle;
                    wwwTable.Dispose();
                    wwwTable = null;
			    }
			    else
			    {
			        CDebugRule.Log(LOG_TYPE.ERROR, "Coroutine_LoadTableBundle() Error : " + wwwTable.error);
			    }				
			}
			else
			{
				CDebugRule.Log(LOG_TYPE.ERROR, "LoadTableBundle() Error file Not Eixst! : " + tableFileName);
			}
        }

        yield break;
	}
    
	public TextAsset LoadTable(string str)
	{    
        // Keeps only the last segment under either separator, e.g. "Table\Item/ItemData" gives
        // "ItemData", which is the name looked up in the bundle.
        char[] seperator = { '/', '\\' }; 
        string[] filePath = str.Split(seperator);
        string fileName = string.Empty;
        fileName = filePath[filePath.Length - 1];

        return ms_TableBundle.Load(fileName, typeof(TextAsset)) as TextAsset;
	}

    private bool IsTableBundleLoadEnd() 
    {
        return ms_TableBundle != null; 
    }

    public bool IsReady
    {
        get
        {
            if (VersionSetting.IsUseTableBundle)
            {
                if (!IsTableBundleLoadEnd())
                    return false;
            }

            if (VersionSetting.IsUseBundle)
                return m_bReady;
            else
                return true;
        }
        set
        {
            m_bReady = value;
        }
    }
	
	void Awake()
	{
		if (VersionSetting.IsUseBundle)
    		m_Bundles = gameObject.AddComponent<Bundles>();

        // When IsTableBundleDown is set, the coroutine is not started here, and IsReady stays
        // false while ms_TableBundle is null.
        if (!VersionSetting.IsTableBundleDown && VersionSetting.IsUseTableBundle)
		    StartCoroutine(LoadTableBundle());
    }
	
    public void ClearDic()
    {
        m_AssetDic.Clear();
        Resources.UnloadUnusedAssets();
    }
	
	public void LoadLevelAdditiveAsync(string str)
	{
		// Unity's Object bool conversion: m_Bundles is false when Awake did not add it.
		if (m_Bundles)
			m_Bundles.LoadLevelAdditive(str);
		else
			Application.LoadLevelAdditiveAsync(str);
		
	}

	public void LoadLevelAdditiveAsync_UI(string str, ref GameObject checkObject)
	{		
		// The UI variants always use Application and bypass bundles; checkObject must carry an
		// AsyncLoadLevelCheck to receive the operation.
		checkObject.GetComponent<AsyncLoadLevelCheck>().m_AsyncOperation = 
			Application.LoadLevelAdditiveAsync(str);
	}
	
	public void LoadLevelAsync_UI(string str, ref GameObject checkObject)
	{		
		CDebugRule.Log(LOG_TYPE.DEBUG, "LoadLevelAsync_UI : " + str);
		checkObject.GetComponent<AsyncLoadLevelCheck>().m_AsyncOperation = 
				Application.LoadLevelAsync(str);
	}
	
    public void LoadLevel_UI(string str)
    {
		CDebugRule.Log(LOG_TYPE.DEBUG, "LoadLevel_UI : " + str);
        Application.LoadLevel(str);
    }
	
	
	public void LoadLevelAdditive(string str)
	{
		if (m_Bundles)
			m_Bundles.LoadLevelAdditive(str);
		else
			Application.LoadLevelAdditive(str);
	}
	
	public void LoadLevelAsync(string str, ref GameObject AsyncLoadLevelCheckObject)
	{
		if (m_Bundles)
			m_Bundles.LoadLevelAsync(str, ref AsyncLoadLevelCheckObject);
		else
		{
			AsyncLoadLevelCheck checkObject = AsyncLoadLevelCheckObject.GetComponent<AsyncLoadLevelCheck>();
			checkObject.m_AsyncOperation = Application.LoadLevelAsync(str);			
		}
		
	}
	
	public UnityEngine.Object LoadAsset(string path, Type eType)
	{
        if (m_bUseDic && m_AssetDic.ContainsKey(path))
            return m_AssetDic[path];

		UnityEngine.Object _object = null;
		// The path must not be empty or start with '/': an empty first segment has no character 0
		// and throws.
		string[] temp = path.Split(new char[]{'/'});
		
		// _로 시작하는 폴더는 번들에 묶지 않는다.
		if (temp[0].ToCharArray()[0] == '_')
			_object = Resources.Load(path, eType);
		else
    	{
   		 	// 번들에 없으면 리소스에서 체크
			if (m_Bundles)
			{
				// E.g. "Char/Hero" loads from the bundle only if IncludeBundleName("Char") is
				// true, otherwise from Resources.
				if (VersionSetting.IncludeBundleName(temp[0]))
					_object = m_Bundles.Load(path, eType);
				else
					_object = Resources.Load(path, eType);
			}
			else
	            _object = Resources.Load(path, eType);
   		}

        // Add cannot hit a duplicate key, because a cached path already returned above.
        if (m_bUseDic)
        	m_AssetDic.Add(path, _object);

		return _object;

	}
		
	public TextAsset LoadTextAsset(string path)
    {
		if (VersionSetting.IsUseTableBundle)
		{
			// Any path containing "Table/" is served from the table bundle by file name alone,
			// skipping the cache and Resources.
			if (path.Contains("Table/"))
			{
				return LoadTable(path);
			}	
		}
		
		string[] temp = path.Split(new char[]{'/'});
		if (m_Bundles && VersionSetting.IncludeBundleName(temp[0]))
		{
			TextAsset _asset = m_Bundles.Load(path, typeof(TextAsset)) as TextAsset;
				return _asset;
		}
		
		// The untyped load is cast with 'as', so a missing asset or one of another type yields
		// null.
		TextAsset asset = Resources.Load(path) as TextAsset;
		return asset;
    }
	

}
