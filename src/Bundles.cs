/*
 * Keeps the asset bundles stored under Application.persistentDataPath. On Start a coroutine opens
 * each .ion file except .meta and Scene_ paths, stores the bundles in m_LoadedBundles by file name
 * and then marks GameMain.AssetManager ready. Load and LoadAsync resolve bundle/object paths
 * against that dictionary. The LoadLevel methods read Scene_<name>.ion into m_SceneBundles before
 * asking Unity for the scene by name, dropping earlier scene bundles first except in the additive
 * case. OnDestroy unloads everything with its objects, while Collect releases bundle data only.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Rule;

using System.IO;


public class Bundles : MonoBehaviour
{
    /// <summary>
    /// Scene bundles, emptied by DestroySceneBundles before a non-additive level load.
    /// </summary>
    private List<AssetBundle> m_SceneBundles = new List<AssetBundle>();
    /// <summary>
    /// Keyed by file name without extension; Load and LoadAsync look up the first path segment
    /// here.
    /// </summary>
    private Dictionary<string, AssetBundle> m_LoadedBundles = new Dictionary<string, AssetBundle>();

    private static string m_DataPath = Application.persistentDataPath;
    public static string DataPath
    {
        get { return m_DataPath; }
        set { m_DataPath = value; }
    }

    /// <summary>
    /// Prefix that turns a local path into a URL that WWW can read.
    /// </summary>
    public static string WWWFileHeader
    {
        get
        {
            return "file://";
        }
    }

    public static string BundlePath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public static string InCludeDataPath
    {
        get
        {
            return string.Empty;
        }
    }

    void DestroySceneBundles()
    {
        foreach (var bundle in m_SceneBundles)
        {
            bundle.Unload(true);
        }
        m_SceneBundles.Clear();
    }

    /// <summary>
    /// Unload(false) frees bundle data but leaves loaded objects in use; only a true unload clears
    /// the dictionary here.
    /// </summary>
    void UnLoadObjectBundles(bool bDestroy)
    {
        foreach (var bundle in m_LoadedBundles.Values)
        {
            bundle.Unload(bDestroy);
        }

        if (bDestroy)
        {
            m_LoadedBundles.Clear();
        }
    }

    IEnumerator LoadGameBundles()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoadGameBundles()...");
        string dataPath = Bundles.BundlePath;

        if (Directory.Exists(dataPath))
        {
            string[] FileNames = Directory.GetFiles(dataPath);

            Dictionary<string, WWW> mapLoadList = new Dictionary<string, WWW>();
            foreach (string filepath in FileNames)
            {
                if (filepath.Contains(".meta"))
                    continue;//발견 패스

                if (!filepath.Contains(".ion"))
                    continue;//발견 패스

                string path = Bundles.WWWFileHeader + filepath;
                string keyName = Path.GetFileNameWithoutExtension(filepath);


                // These checks are substring tests on the whole path, so any path containing
                // Scene_ is left to the level loaders.
                if (filepath.Contains("Scene_"))
                {
                }
                else
                {
                    // A second file with the same name without extension makes Add throw.
                    mapLoadList.Add(keyName, new WWW(path));
                }
                
                // Creates at most one request per frame.
                yield return null ; 
            }
            List<string> RemoveList = new List<string>();

            bool bAllLoad = false;
            while (!bAllLoad)
            {
                bAllLoad = true;
								
                // Finished entries are collected in RemoveList and removed after the loop, since a
                // Dictionary cannot change while it is being enumerated.
                foreach (KeyValuePair<string, WWW> pair in mapLoadList)
                {
                    if (pair.Value.isDone == false)
                    {
                        bAllLoad = false;
                        continue;
                    }
                    else
                    {
                        m_LoadedBundles.Add(pair.Key, pair.Value.assetBundle);
                        RemoveList.Add(pair.Key);
                        pair.Value.Dispose();
                    }
                }
                foreach (string delname in RemoveList)
                {
                    mapLoadList.Remove(delname);
                }
                RemoveList.Clear();

                // Polls once per frame until every request is done.
                if (!bAllLoad)
                    yield return null;
            } // End While
            mapLoadList.Clear();
            // Only set when the bundle folder exists.
            GameMain.AssetManager.IsReady = true;
        }
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoadGameBundles() end.");
    } // End IEnumatiom

    
    void Awake()
    {

    }
    
    void Start()
    {
        StartCoroutine(LoadGameBundles());
    }
    
    void OnDestroy()
    {
        DestroySceneBundles();
        UnLoadObjectBundles(true);
    }

    /// <summary>
    /// Unlike OnDestroy, this keeps loaded objects alive; the dictionary is cleared either way, so
    /// Load returns null until bundles are loaded again.
    /// </summary>
    public void Collect()
    {
        UnLoadObjectBundles(false);
        m_LoadedBundles.Clear();
    }

    public void LoadLevelAdditive(string str)
    {
        StartCoroutine(LoadLevelAdditive_Coroutine(str));
    }

    /// <summary>
    /// Loads the level additive(레벨을 추가하여 로드)
    /// </summary>
    /// <returns>The level additive(레벨을 추가하여 로드).</returns>
    /// <param name="str">String.</param>
    IEnumerator LoadLevelAdditive_Coroutine(string str)
    {
        // Scene bundles follow the pattern BundlePath/Scene_<name>.ion; a missing file only logs
        // an error and loads nothing.
        string dataPath = Bundles.BundlePath + "/Scene_" + str + ".ion";

        if (!File.Exists(dataPath))
        {
            CDebugRule.Error("번들 " + dataPath + " 파일이 존재 하지 않습니다.");
        }
        else
        {
            dataPath = Bundles.WWWFileHeader + dataPath;

            WWW www = new WWW(dataPath);
            
            while (!www.isDone)
                yield return null;

            // The bundle must be loaded before Unity is asked for the scene by name; additive
            // loads keep earlier scene bundles.
            m_SceneBundles.Add(www.assetBundle);

            Application.LoadLevelAdditive(str);

            www.Dispose();
            www = null;
        }    
    }


    public void LoadLevel(string str)
    {
        StartCoroutine(LoadLevel_Coroutine(str));
    }

    IEnumerator LoadLevel_Coroutine(string str)
    {
        string dataPath = Bundles.BundlePath + "/Scene_" + str + ".ion";

        if (!File.Exists(dataPath))
        {
            CDebugRule.Error("번들 " + dataPath + " 파일이 존재 하지 않습니다.");
        }
        else
        {
            // Earlier scene bundles are unloaded together with their objects before the new one is
            // read.
            DestroySceneBundles();

            dataPath = Bundles.WWWFileHeader + dataPath;

            WWW www = new WWW(dataPath);

            while (!www.isDone)
                yield return null;

            m_SceneBundles.Add(www.assetBundle);

            Application.LoadLevel(str);

            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// The check object must carry an AsyncLoadLevelCheck, which receives the AsyncOperation of the
    /// load.
    /// </summary>
    public void LoadLevelAsync(string str, ref GameObject AsyncLoadLevelCheckObject)
    {
        StartCoroutine(LoadLevelAsync_Coroutine(str, AsyncLoadLevelCheckObject));
    }

    IEnumerator LoadLevelAsync_Coroutine(string str, GameObject AsyncLoadLevelCheckObject)
    {
        string dataPath = Bundles.BundlePath + "/Scene_" + str + ".ion";

        if (!File.Exists(dataPath))
        {
            CDebugRule.Error("번들 " + dataPath + " 파일이 존재 하지 않습니다.");
        }
        else
        {
            DestroySceneBundles();

            dataPath = Bundles.WWWFileHeader + dataPath;

            WWW www = new WWW(dataPath);
            while (!www.isDone)
                yield return null;

            m_SceneBundles.Add(www.assetBundle);

            AsyncLoadLevelCheck check = AsyncLoadLevelCheckObject.GetComponent<AsyncLoadLevelCheck>();
            check.m_AsyncOperation = Application.LoadLevelAsync(str);
            www.Dispose();
            www = null;
        }
    }

    public AssetBundleRequest LoadAsync(string str, System.Type eType)
    {
        // A path such as Weapons/Bow/Arrow01 picks bundle Weapons and object Arrow01; middle
        // segments are ignored, and a path without separators uses the same string for both.
        // Returns null when the bundle is not loaded.
        char[] delimiterChars = { '/', '\\' };
        string[] Temps = str.Split(delimiterChars);
        string bundleName = Temps[0];

        AssetBundle pAssetBundle = null;
        string objectName = string.Empty;
        objectName = Temps[Temps.Length - 1];

        if (m_LoadedBundles.ContainsKey(bundleName))
        {
            pAssetBundle = m_LoadedBundles[bundleName];

            AssetBundleRequest result = pAssetBundle.LoadAsync(objectName, eType);

            return result;
        }
        
        return null;
    }

    public UnityEngine.Object Load(string str, System.Type eType)
    {
        // Same path split as LoadAsync, but loads synchronously.
        char[] delimiterChars = { '/', '\\' };
        string[] Temps = str.Split(delimiterChars);
        string bundleName = Temps[0];

        AssetBundle pAssetBundle = null;
        string objectName = string.Empty;
        objectName = Temps[Temps.Length - 1];

        CDebugRule.Log(LOG_TYPE.DEBUG, "bundleName : " + bundleName + " objectName : " + objectName);

        if (m_LoadedBundles.ContainsKey(bundleName))
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "bundleName : " + bundleName + " found!! ");

            pAssetBundle = m_LoadedBundles[bundleName];

            UnityEngine.Object result = pAssetBundle.Load(objectName, eType);

            return result;
        }

        return null;
    }
}
