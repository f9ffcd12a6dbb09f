/*
 * Holds animation clip names as a tree: target name, then weapon animation type, then animation
 * type, then numbered clips. Each level keeps a list for order and XML output, plus a dictionary
 * keyed by its type or name for lookup. The tree is filled in one of two ways. XmlSerializer
 * assigns whole arrays through the properties, whose setters rebuild the dictionaries. LoadDataXml
 * instead walks a parsed text asset and calls the Add methods level by level. CleanData prunes
 * from the top down: each level cleans its children first, then drops any child left empty.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ION.Engine;
using ION.Rule;

/// <summary>
/// Clips of one animation type, addressed by a 1-based number that maps to list position number -
/// 1.
/// </summary>
public class AniClipList
{
    [XmlAttribute("ANIMATION_TYPE")]
    public AniType m_AnimationType;

    [XmlIgnore]
    List<AniClip> m_ClipList = new List<AniClip>();

    public AniClipList()
    {
    }

    public bool Add(AniClip clip)
    {
        m_ClipList.Add(clip);
        return true;
    }

    public void Remove(int number)
    {
        // Number 1 removes the first clip; 0 or a number above Count makes RemoveAt throw
        // ArgumentOutOfRangeException.
        m_ClipList.RemoveAt(number - 1);
    }

    public void Remove(AniClip clip)
    {
        m_ClipList.Remove(clip);
    }

    public string FindClipName(int number)
    {
        // Out-of-range numbers give an empty string instead of an exception; with three clips,
        // both 0 and 4 return empty.
        if (m_ClipList.Count < number)
            return string.Empty;

        if (number <= 0)
            return string.Empty;

        return FindClipInfo(number).m_ClipName;
    }

    public AniClip FindClipInfo(int number)
    {
        if (m_ClipList.Count < number)
            return null;

        if (number <= 0)
            return null;

        // Lookup is by list position, not by each clip's m_Number field; the two agree after
        // CleanData renumbers.
        return m_ClipList[number - 1];
    }

    [XmlElement("ANI_CLIP")]
    public AniClip[] AniClips
    {
        set
        {
            // XmlSerializer assigns the whole array on load; the new list copies it, so later Add
            // or Remove calls leave that array alone.
            m_ClipList = new List<AniClip>(value);
        }
        get
        {
            return m_ClipList.ToArray();
        }
    }

    public void CleanData()
    {
        // Iterates a snapshot because Remove edits m_ClipList during the loop; every clip's
        // m_ClipName must be non-null here.
        foreach(AniClip clip in m_ClipList.ToArray())
        {
            if (clip.m_ClipName.Length <= 0)
                Remove(clip);
        }

        // Renumbering closes gaps: clips named a, empty, b come out as a = 1 and b = 2.
        for (int i = 0; i < m_ClipList.Count; ++i)
        {
            m_ClipList[i].m_Number = i + 1;
        }
    }
}

/// <summary>
/// Clip lists for one weapon animation type, with at most one list per AniType.
/// </summary>
public class TypeAniList
{
    [XmlAttribute("WEAPON_TYPE")]
    public WEAPON_ANI_TYPE m_WType;

    [XmlIgnore]
    List<AniClipList> m_TypeAniList = new List<AniClipList>();

    [XmlIgnore]
    Dictionary<AniType, AniClipList> m_TypeAniDic = new Dictionary<AniType, AniClipList>();

    public TypeAniList()
    {
    }

    public bool Add(AniClipList clipList)
    {
        // Refuses a duplicate or NONE type with false, so the list and dictionary stay in step.
        if (m_TypeAniDic.ContainsKey(clipList.m_AnimationType))
            return false;

        if (clipList.m_AnimationType == AniType.NONE)
            return false;

        m_TypeAniList.Add(clipList);
        m_TypeAniDic.Add(clipList.m_AnimationType, clipList);
        return true;
    }

    public void Remove(AniType aniType)
    {
        if (m_TypeAniDic.ContainsKey(aniType))
        {
            m_TypeAniList.Remove(m_TypeAniDic[aniType]);
            m_TypeAniDic.Remove(aniType);
        }
    }

    public void Remove(AniClipList list)
    {
        if (m_TypeAniDic.ContainsValue(list))
        {
            // ContainsValue is a linear scan; the removal itself then goes by the list's own type
            // key.
            m_TypeAniList.Remove(m_TypeAniDic[list.m_AnimationType]);
            m_TypeAniDic.Remove(list.m_AnimationType);
        }
    }

    public AniClipList FindAniClipList(AniType aniType)
    {
        if (m_TypeAniDic.ContainsKey(aniType))
            return m_TypeAniDic[aniType];

        return null;
    }

    [XmlElement("CLIP_LIST")]
    public AniClipList[] AniClipLists
    {
        set
        {
            // This path does not skip NONE, and a repeated ANIMATION_TYPE makes Dictionary.Add
            // throw ArgumentException.
            m_TypeAniList = new List<AniClipList>(value);
            m_TypeAniDic = new Dictionary<AniType, AniClipList>();
            foreach (AniClipList list in m_TypeAniList)
            {
                m_TypeAniDic.Add(list.m_AnimationType, list);
            }
        }
        get
        {
            return m_TypeAniList.ToArray();
        }
    }

    public void CleanData()
    {
        // Works on a copy because Remove edits m_TypeAniList; a list whose clips all had empty
        // names is dropped after its own cleanup.
        AniClipList[] tempList = m_TypeAniList.ToArray();
        foreach (AniClipList list in tempList)
        {
            list.CleanData();
            if(list.AniClips.Length <= 0)
                Remove(list.m_AnimationType);
        }
    }
}

/// <summary>
/// All weapon-type lists for one target name, with at most one per WEAPON_ANI_TYPE and NONE refused
/// by Add.
/// </summary>
public class AniList
{
    [XmlAttribute("TARGET_NAME")]
    public string m_TargetName;

    [XmlIgnore]
    List<TypeAniList> m_AniList = new List<TypeAniList>();

    [XmlIgnore]
    Dictionary<WEAPON_ANI_TYPE, TypeAniList> m_AniDic = new Dictionary<WEAPON_ANI_TYPE, TypeAniList>();

    public AniList()
    {
    }

    public bool Add(TypeAniList list)
    {
        if (m_AniDic.ContainsKey(list.m_WType))
            return false;

        if(list.m_WType == WEAPON_ANI_TYPE.NONE)
            return false;

        m_AniList.Add(list);
        m_AniDic.Add(list.m_WType, list);
        return true;
    }

    public void Remove(WEAPON_ANI_TYPE eType)
    {
        if (m_AniDic.ContainsKey(eType))
        {
            m_AniList.Remove(m_AniDic[eType]);
            m_AniDic.Remove(eType);
        }
    }

    public void Remove(TypeAniList list)
    {
        if (m_AniDic.ContainsValue(list))
        {
            m_AniList.Remove(m_AniDic[list.m_WType]);
            m_AniDic.Remove(list.m_WType);
        }
    }

    public TypeAniList FindAniList(WEAPON_ANI_TYPE eType)
    {
        if (m_AniDic.ContainsKey(eType))
            return m_AniDic[eType];

        return null;
    }

    [XmlElement("WEAPON_ANILIST")]
    public TypeAniList[] TypeAniLists
    {
        set
        {
            // Rebuilds the lookup as TypeAniList does; a repeated WEAPON_TYPE throws
            // ArgumentException.
            m_AniList = new List<TypeAniList>(value);
            m_AniDic = new Dictionary<WEAPON_ANI_TYPE, TypeAniList>();
            foreach (TypeAniList list in m_AniList)
            {
                m_AniDic.Add(list.m_WType, list);
            }
        }
        get
        {
            return m_AniList.ToArray();
        }
    }

    public void CleanData()
    {
        TypeAniList[] tempList = m_AniList.ToArray();
        foreach (TypeAniList list in tempList)
        {
            list.CleanData();
            if (list.AniClipLists.Length <= 0)
                Remove(list.m_WType);
        }
    }
}

/// <summary>
/// Root of the tree, keyed by target name; m_bLoad marks a table filled by LoadSlow or LoadDataXml.
/// </summary>
[XmlRoot("ANI_LIST_TABLE")]
public class AniListTable
{
    [XmlIgnore]
    public bool m_bLoad = false;

    [XmlIgnore]
    List<AniList> m_AniList = new List<AniList>();

    [XmlIgnore]
    Dictionary<string, AniList> m_AniDic = new Dictionary<string, AniList>();

    public AniListTable()
    {
    }

    [XmlIgnore]
    private static AniListTable ms_This = null;

    [XmlElement("ANI_LIST")]
    public AniList[] AniLists
    {
        set
        {
            m_AniList = new List<AniList>(value);
            m_AniDic = new Dictionary<string, AniList>();
            foreach (AniList list in m_AniList)
            {
                m_AniDic.Add(list.m_TargetName, list);
            }
        }
        get
        {
            return m_AniList.ToArray();
        }
    }

    public AniList FindAniList(string targetName)
    {
        if (m_AniDic.ContainsKey(targetName))
            return m_AniDic[targetName];

        return null;
    }

    public bool Add(AniList aniList)
    {
        // A target name already present makes Add return false and leaves the stored list in
        // place; Overwrite replaces it.
        if (m_AniDic.ContainsKey(aniList.m_TargetName))
            return false;

        m_AniList.Add(aniList);
        m_AniDic.Add(aniList.m_TargetName, aniList);
        return true;
    }

    public bool Overwrite(AniList aniList)
    {
        // Removes the old entry first so Add cannot refuse the key; always reports true.
        if (m_AniDic.ContainsKey(aniList.m_TargetName))
        {
            Remove(aniList.m_TargetName);
        }

        Add(aniList);
        return true;
    }

    public bool IsExistTarget(string targetName)
    {
        return m_AniDic.ContainsKey(targetName);
    }

    public void Remove(string targetName)
    {
        if (m_AniDic.ContainsKey(targetName))
        {
            m_AniList.Remove(m_AniDic[targetName]);
            m_AniDic.Remove(targetName);
        }
    }

    public void Remove(AniList list)
    {
        if (m_AniDic.ContainsValue(list))
        {
            m_AniList.Remove(m_AniDic[list.m_TargetName]);
            m_AniDic.Remove(list.m_TargetName);
        }
    }

    public static void SaveXml(AniListTable table, string path)
    {
        using (StreamWriter writer = new StreamWriter(path))
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing xsi
            // and xsd declarations on the root.
            ns.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(typeof(AniListTable));
            serializer.Serialize(writer, table, ns);
        }
    }

    public static void SaveJson(AniListTable table, string path)
    {

    }

    /// <summary>
    /// Builds the tree through the array setters and sets m_bLoad on success; file and XML errors
    /// propagate to the caller.
    /// </summary>
    public static AniListTable LoadSlow(string path)
    {
        using (StreamReader reader = new StreamReader(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AniListTable));
            AniListTable info = serializer.Deserialize(reader) as AniListTable;
            if (info != null)
            {
                info.m_bLoad = true;
            }
            return info;
        }
    }

    /// <summary>
    /// On the first get, loads the shared table from the Table/AniListTable text asset. If that
    /// asset is missing, the get returns null and tries again next time. The setter can install or
    /// clear the shared instance.
    /// </summary>
    [XmlIgnore]
    public static AniListTable This
    {
        set
        {
            ms_This = value;
        }
        get
        {
            if (ms_This == null)
            {
                TextAsset textAsset = GameMain.AssetManager.LoadTextAsset("Table/AniListTable");

                if (textAsset != null)
                {
                    ms_This = new AniListTable();
                    ms_This.LoadDataXml(textAsset.text);
                }
            }
            return ms_This;
        }
    }

    public void LoadDataXml(string strXmlData)
    {
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(strXmlData);
        // Each level reads child node lists by element name and reads attributes by @-prefixed
        // keys.
        foreach (XMLNode aniListTable in rootNode["ANI_LIST_TABLE"] as XMLNodeList)
        {
            XMLNode aniListTableNode = aniListTable as XMLNode;
            foreach (XMLNode aniList in aniListTableNode["ANI_LIST"] as XMLNodeList)
            {
                XMLNode aniListNode = aniList as XMLNode;
                AniList newAniList = new AniList();
                newAniList.m_TargetName = aniListNode["@TARGET_NAME"] as string;
                foreach (XMLNode weaponAnilist in aniListNode["WEAPON_ANILIST"] as XMLNodeList)
                {
                    XMLNode weaponAnilistNode = weaponAnilist as XMLNode;
                    TypeAniList typeAniList = new TypeAniList();
                    // Enum.Parse throws on a name that is not a WEAPON_ANI_TYPE member, which ends
                    // the rest of the load.
                    typeAniList.m_WType = (WEAPON_ANI_TYPE)Enum.Parse(typeof(WEAPON_ANI_TYPE), weaponAnilistNode["@WEAPON_TYPE"] as string);
                    foreach (XMLNode clipList in weaponAnilistNode["CLIP_LIST"] as XMLNodeList)
                    {
                        XMLNode clipListNode = clipList as XMLNode;
                        AniClipList clip = new AniClipList();
                        clip.m_AnimationType = (AniType)Enum.Parse(typeof(AniType), clipListNode["@ANIMATION_TYPE"] as string);

                        foreach (XMLNode aniClip in clipListNode["ANI_CLIP"] as XMLNodeList)
                        {
                            XMLNode aniClipNode = aniClip as XMLNode;
                            AniClip newClip = new AniClip();
                            // int.Parse throws if NUMBER is not numeric; clips are stored in
                            // document order, not by this number.
                            newClip.m_Number = int.Parse(aniClipNode["@NUMBER"] as string);
                            newClip.m_ClipName = aniClipNode["@CLIPNAME"] as string;

                            // ARMED_INFO is optional; without it the clip keeps its default armed
                            // type.
                            if (aniClipNode["@ARMED_INFO"] != null)
                            {
                                newClip.m_AniArmedType = (ArmedType)Enum.Parse(typeof(ArmedType), aniClipNode["@ARMED_INFO"] as string);
                            }

                            clip.Add(newClip);
                        }
                        // The Add calls' return values are ignored, so duplicate or NONE types and
                        // repeated target names are silently dropped and the first one wins.
                        typeAniList.Add(clip);
                    }
                    newAniList.Add(typeAniList);
                }
                Add(newAniList);
            }
        }

        // Set only after the whole walk finishes, so an exception above leaves the flag unchanged.
        m_bLoad = true;
    }

    public void LoadDataJson(string strJsonData)
    {
    }

    public void CleanData()
    {
        AniList[] tempList = m_AniList.ToArray();
        foreach (AniList list in tempList)
        {
            list.CleanData();
            if (list.TypeAniLists.Length <= 0)
                Remove(list);
        }
    }
}
