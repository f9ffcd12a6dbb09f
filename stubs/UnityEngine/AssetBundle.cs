// The Unity stand-in: UnityEngine.AssetBundle; no bundles exist, so it loads from Resources.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Contains always answers false, and Unload does nothing.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        public Object Load(string name)
        {
            return Resources.Load(name);
        }

        public Object Load(string name, Type type)
        {
            return Resources.Load(name, type);
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_Asset = Resources.Load(name, type);
            return r;
        }

        public bool Contains(string name)
        {
            return false;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
