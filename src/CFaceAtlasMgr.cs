using UnityEngine;
using System.Collections.Generic;
using ION.Simulation;

/// <summary>
/// The users' face pictures: one atlas per user id (or per picture URL), filled by a download of
/// the user's picture, and the picture URLs and countries the servers tell of avatars and friends.
/// </summary>
public class CFaceAtlasMgr : MonoBehaviour
{
    public static CFaceAtlasMgr instance = null;

    private CNewAtlasMgr m_FaceAtlas = new CNewAtlasMgr();
    private Dictionary<string, string> m_mapUserUrl = new Dictionary<string, string>();
    private Dictionary<ulong, string> m_mapAvatarUrl = new Dictionary<ulong, string>();
    private Dictionary<ulong, string> m_mapAvatarCountry = new Dictionary<ulong, string>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool LookupAtlas(string strUser, out UIAtlas rAtlas)
    {
        return m_FaceAtlas.LookupAtlas(strUser, out rAtlas);
    }

    /// <summary>
    /// The user's atlas, its picture taken from the URL the server gave for the user.
    /// </summary>
    public UIAtlas CreateAtlas(string strUser, bool bRequest)
    {
        string strUrl = null;
        m_mapUserUrl.TryGetValue(strUser, out strUrl);
        return CreateAtlas(strUser, strUrl, bRequest);
    }

    public UIAtlas CreateAtlas(string strUser, string strUrl, bool bRequest)
    {
        if (!string.IsNullOrEmpty(strUrl))
        {
            m_mapUserUrl[strUser] = strUrl;
        }
        return m_FaceAtlas.CreateAtlas(strUser, bRequest);
    }

    /// <summary>
    /// Asks for the pictures of the new atlases whose URL is known; the others wait for their URL.
    /// </summary>
    public void RequestNewImage()
    {
        List<string> ltRequested = new List<string>();
        foreach (System.Collections.DictionaryEntry rEntry in m_FaceAtlas.NewMaterialTable)
        {
            string strUser = rEntry.Key as string;
            string strUrl = null;
            if (!m_mapUserUrl.TryGetValue(strUser, out strUrl) || string.IsNullOrEmpty(strUrl))
            {
                continue;
            }

            if (GameCommonUtillity.This != null)
            {
                GameCommonUtillity.This.RequestUserPic(strUser, strUrl, rEntry.Value as Material);
                ltRequested.Add(strUser);
            }
        }

        foreach (string strUser in ltRequested)
        {
            m_FaceAtlas.NewMaterialTable.Remove(strUser);
        }
    }

    /// <summary>
    /// The user's picture has arrived in its atlas's material.
    /// </summary>
    public void LoadImageFinish(string strUser)
    {
        m_FaceAtlas.NewMaterialTable.Remove(strUser);
    }

    public UIAtlas GetImageByURL(string strUrl)
    {
        UIAtlas rAtlas = null;
        if (LookupAtlas(strUrl, out rAtlas))
        {
            return rAtlas;
        }

        rAtlas = CreateAtlas(strUrl, strUrl, true);
        RequestNewImage();
        return rAtlas;
    }

    public UIAtlas GetNationImage(string strCountry)
    {
        return UIHelper.GetNationFlagAtlas(strCountry, true);
    }

    public void ClearAtlasAll()
    {
        m_FaceAtlas.ClearAtlasAll();
    }

    public void AddUserImageUrls(CSimulationIdentity idAvatar, string strUrl)
    {
        m_mapAvatarUrl[idAvatar.Identity] = strUrl;
    }

    public void AddUserCountry(CSimulationIdentity idAvatar, string strCountry)
    {
        m_mapAvatarCountry[idAvatar.Identity] = strCountry;
    }

    public bool LookUserImageUrl(CSimulationIdentity idAvatar, out string strUrl)
    {
        return m_mapAvatarUrl.TryGetValue(idAvatar.Identity, out strUrl);
    }

    public bool LookUserCountry(CSimulationIdentity idAvatar, out string strCountry)
    {
        return m_mapAvatarCountry.TryGetValue(idAvatar.Identity, out strCountry);
    }

    /// <summary>
    /// A friend's picture URL; an atlas already made for the friend gets its picture requested.
    /// </summary>
    public void RecvUserImageUrl(string strUser, string strUrl)
    {
        m_mapUserUrl[strUser] = strUrl;

        UIAtlas rAtlas = null;
        if (LookupAtlas(strUser, out rAtlas))
        {
            m_FaceAtlas.NewMaterialTable[strUser] = rAtlas.spriteMaterial;
            RequestNewImage();
        }
    }

    public bool IsHaveDungeonAvatarImage(CClientAvatar rAvatar)
    {
        return m_mapAvatarUrl.ContainsKey(rAvatar.Self.Identity);
    }
}
