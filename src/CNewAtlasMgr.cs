using UnityEngine;
using System.Collections;

/// <summary>
/// Atlases made at run time, one per key (a user id, a country, an image URL), each with its own
/// material waiting for a downloaded picture. NewMaterialTable holds the materials of the atlases
/// whose picture is still to be requested, by key.
/// </summary>
public class CNewAtlasMgr
{
    private Hashtable m_mapAtlas = new Hashtable();
    private Hashtable m_mapNewMaterial = new Hashtable();

    public Hashtable NewMaterialTable
    {
        get { return m_mapNewMaterial; }
    }

    public bool LookupAtlas(string strKey, out UIAtlas rAtlas)
    {
        rAtlas = m_mapAtlas[strKey] as UIAtlas;
        return rAtlas != null;
    }

    /// <summary>
    /// Makes the key's atlas under NGUI_Main's atlas parent; with bRequest its picture is listed to
    /// be requested.
    /// </summary>
    public UIAtlas CreateAtlas(string strKey, bool bRequest)
    {
        UIAtlas rAtlas = null;
        if (LookupAtlas(strKey, out rAtlas))
        {
            return rAtlas;
        }

        GameObject go = new GameObject(strKey);
        if (NGUI_Main.IsLive && NGUI_Main.Instance.CustomAtlasParent != null)
        {
            go.transform.parent = NGUI_Main.Instance.CustomAtlasParent.transform;
        }

        rAtlas = go.AddComponent<UIAtlas>();
        rAtlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
        m_mapAtlas.Add(strKey, rAtlas);

        if (bRequest)
        {
            m_mapNewMaterial[strKey] = rAtlas.spriteMaterial;
        }
        return rAtlas;
    }

    public void ClearAtlasAll()
    {
        foreach (UIAtlas rAtlas in m_mapAtlas.Values)
        {
            if (rAtlas != null)
            {
                Object.Destroy(rAtlas.gameObject);
            }
        }
        m_mapAtlas.Clear();
        m_mapNewMaterial.Clear();
    }
}
