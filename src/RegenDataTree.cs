/*
 * Stores regen points as a tree under the REGEN_DATA_TREE root: areas keyed by ID, groups keyed by
 * index within an area, and points inside each group. Each point has a kind, a position and a
 * direction angle. The root and each area pair a list for XmlSerializer with a dictionary that the
 * array setters rebuild; groups keep only a list of points. Clone copies an area, group or point
 * deeply. OverwriteArea and OverwriteGroup swap a new object in for an existing key in both the
 * list and the dictionary.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ION.Rule;

/// <summary>
/// One regen point; m_Kind is stored as a plain int.
/// </summary>
public class RegenInfo
{
    [XmlAttribute("KIND")]
    public int m_Kind;
    [XmlAttribute("POS_X")]
    public float m_PosX = 0.0F;
    [XmlAttribute("POS_Y")]
    public float m_PosY = 0.0F;
    [XmlAttribute("POS_Z")]
    public float m_PosZ = 0.0F;
    [XmlAttribute("DIR_ANGLE")]
    public float m_DirAngle = 0.0F;

    public RegenInfo()
    {
    }

    /// <summary>
    /// Field-by-field copy, independent of the original.
    /// </summary>
    public RegenInfo Clone()
    {
        RegenInfo info = new RegenInfo();
        info.m_Kind = m_Kind;
        info.m_PosX = m_PosX;
        info.m_PosY = m_PosY;
        info.m_PosZ = m_PosZ;
        info.m_DirAngle = m_DirAngle;
        return info;
    }
}

/// <summary>
/// Points of one group plus its DELAY value; points have no key and stay in insertion order.
/// </summary>
public class RegenGroup
{
    [XmlAttribute("INDEX")]
    public int m_GroupID = 0;

    [XmlAttribute("DELAY")]
    public int m_Delay;

    [XmlIgnore]
    private List<RegenInfo> m_RegenInfoList = new List<RegenInfo>();

    public RegenGroup()
    {
    }

    public RegenGroup Clone()
    {
        RegenGroup group = new RegenGroup();
        group.m_GroupID = m_GroupID;
        group.m_Delay = m_Delay;

        RegenInfo[] list = new RegenInfo[m_RegenInfoList.Count];

        for (int nInfo = 0; nInfo < m_RegenInfoList.Count; nInfo++)
        {
            list[nInfo] = m_RegenInfoList[nInfo].Clone();
        }

        // Assigning through the property gives the copy its own list.
        group.RegenInfos = list;

        return group;
    }

    [XmlElement("REGEN_POINT")]
    public RegenInfo[] RegenInfos
    {
        set
        {
            // There is no dictionary to rebuild here; the array is copied into a new list.
            m_RegenInfoList = new List<RegenInfo>(value);
        }
        get
        {
            return m_RegenInfoList.ToArray();
        }
    }

    public void Add(RegenInfo p)
    {
        // RegenInfo has no Equals override, so only the same instance is refused; two points with
        // equal values are both kept.
        if (!m_RegenInfoList.Contains(p))
        {
            m_RegenInfoList.Add(p);
        }
    }

    public void Remove(RegenInfo p)
    {
        if (m_RegenInfoList.Contains(p))
        {
            m_RegenInfoList.Remove(p);
        }
    }
}

/// <summary>
/// Groups of one area, keyed by m_GroupID, plus a running maximum group ID.
/// </summary>
public class RegenArea
{
    [XmlAttribute("ID")]
    public int m_AreaID = 0;

    /// <summary>
    /// Highest group ID seen by Add. The array setter, Clone and Remove leave it unchanged, so
    /// after a Load it stays 0 until Add or the MaxGroupID setter changes it.
    /// </summary>
    [XmlIgnore]
    private int m_MaxGroupID = 0;

    [XmlIgnore]
    private List<RegenGroup> m_RegenPointGroupList = new List<RegenGroup>();

    [XmlIgnore]
    private Dictionary<int, RegenGroup> m_RegenPointGroupMap = new Dictionary<int, RegenGroup>();

    public RegenArea()
    {
    }

    [XmlElement("GROUP")]
    public RegenGroup[] RegenGroups
    {
        set
        {
            m_RegenPointGroupList = new List<RegenGroup>(value);
            m_RegenPointGroupMap = new Dictionary<int, RegenGroup>();

            for (int nInfo = 0; nInfo < m_RegenPointGroupList.Count; nInfo++)
            {
                RegenGroup p = m_RegenPointGroupList[nInfo];
                // A repeated group INDEX in the input makes Dictionary.Add throw
                // ArgumentException.
                m_RegenPointGroupMap.Add(p.m_GroupID, p);
            }
        }
        get
        {
            return m_RegenPointGroupList.ToArray();
        }
    }

    public RegenArea Clone()
    {
        RegenArea p = new RegenArea();
        p.m_AreaID = m_AreaID;

        RegenGroup[] list = new RegenGroup[m_RegenPointGroupList.Count];

        for (int nInfo = 0; nInfo < m_RegenPointGroupList.Count; nInfo++)
        {
            list[nInfo] = m_RegenPointGroupList[nInfo].Clone();
        }

        // Assigning through the property rebuilds the copy's group map.
        p.RegenGroups = list;

        return p;
    }

    public bool ExistGroup(int nGroupID)
    {
        return m_RegenPointGroupMap.ContainsKey(nGroupID);
    }

    /// <summary>
    /// Does nothing when the ID is absent; otherwise it replaces the entry in the map and at the
    /// same position in the list, so order is kept.
    /// </summary>
    public void OverwriteGroup(RegenGroup p)
    {
        if (m_RegenPointGroupMap.ContainsKey(p.m_GroupID))
        {
            m_RegenPointGroupMap[p.m_GroupID] = p;

            for (int nGroup = 0; nGroup < m_RegenPointGroupList.Count; nGroup++)
            {
                RegenGroup temp = m_RegenPointGroupList[nGroup];
                if (temp.m_GroupID == p.m_GroupID)
                {
                    m_RegenPointGroupList[nGroup] = p;
                }
            }
        }
    }

    public bool Add(RegenGroup p)
    {
        if (ExistGroup(p.m_GroupID))
        {
            return false;
        }

        m_RegenPointGroupMap.Add(p.m_GroupID, p);
        m_RegenPointGroupList.Add(p);

        // Adding groups 3, 7, then 5 leaves the maximum at 7; a refused duplicate never reaches
        // this line.
        m_MaxGroupID = Math.Max(m_MaxGroupID, p.m_GroupID);

        return true;
    }

    public RegenGroup FindRegenGroup(int nGroupID)
    {
        if (m_RegenPointGroupMap.ContainsKey(nGroupID))
        {
            return m_RegenPointGroupMap[nGroupID];
        }
        return null;
    }

    public void Remove(RegenGroup p)
    {
        if (m_RegenPointGroupMap.ContainsKey(p.m_GroupID))
        {
            // Removes whichever group holds that ID, even when p is a different object with the
            // same ID.
            m_RegenPointGroupList.Remove(m_RegenPointGroupMap[p.m_GroupID]);
            m_RegenPointGroupMap.Remove(p.m_GroupID);
        }
    }

    /// <summary>
    /// Not written to XML, so Load does not restore it.
    /// </summary>
    [XmlIgnore]
    public int MaxGroupID
    {
        set
        {
            m_MaxGroupID = value;
        }
        get
        {
            return m_MaxGroupID;
        }
    }
}

/// <summary>
/// Root of the regen tree, with areas keyed by m_AreaID.
/// </summary>
[XmlRoot("REGEN_DATA_TREE")]
public class RegenAreaTable
{
    [XmlIgnore]
    private List<RegenArea> m_RegenAreaList = new List<RegenArea>();

    [XmlIgnore]
    private Dictionary<int, RegenArea> m_RegenAreaMap = new Dictionary<int, RegenArea>();

    public RegenAreaTable()
    {
    }

    [XmlElement("AREA")]
    public RegenArea[] RegenAreas
    {
        set
        {
            m_RegenAreaList = new List<RegenArea>(value);
            m_RegenAreaMap = new Dictionary<int, RegenArea>();

            for (int nInfo = 0; nInfo < m_RegenAreaList.Count; nInfo++)
            {
                RegenArea p = m_RegenAreaList[nInfo];
                // A repeated area ID in the input makes Dictionary.Add throw ArgumentException.
                m_RegenAreaMap.Add(p.m_AreaID, p);
            }
        }
        get
        {
            return m_RegenAreaList.ToArray();
        }
    }

    public bool ExistArea(int nAreaID)
    {
        return m_RegenAreaMap.ContainsKey(nAreaID);
    }

    /// <summary>
    /// Does nothing when the ID is absent; otherwise it replaces the area in the map and in place
    /// in the list.
    /// </summary>
    public void OverwriteArea(RegenArea p)
    {
        if (m_RegenAreaMap.ContainsKey(p.m_AreaID))
        {
            m_RegenAreaMap[p.m_AreaID] = p;

            for (int nArea = 0; nArea < m_RegenAreaList.Count; nArea++)
            {
                RegenArea temp = m_RegenAreaList[nArea];
                if (temp.m_AreaID == p.m_AreaID)
                {
                    m_RegenAreaList[nArea] = p;
                }
            }
        }
    }

    public bool Add(RegenArea p)
    {
        // Refuses an area ID already present; OverwriteArea replaces one instead.
        if (ExistArea(p.m_AreaID))
        {
            return false;
        }

        m_RegenAreaMap.Add(p.m_AreaID, p);
        m_RegenAreaList.Add(p);
        return true;
    }

    public RegenArea FindRegenArea(int nAreaID)
    {
        if (m_RegenAreaMap.ContainsKey(nAreaID))
        {
            return m_RegenAreaMap[nAreaID];
        }
        return null;
    }

    public void Remove(RegenArea p)
    {
        if (m_RegenAreaMap.ContainsKey(p.m_AreaID))
        {
            // Removes whichever area holds that ID, even when p is a different object with the
            // same ID.
            m_RegenAreaList.Remove(m_RegenAreaMap[p.m_AreaID]);
            m_RegenAreaMap.Remove(p.m_AreaID);
        }
    }

    public static void Save(RegenAreaTable list, string path)
    {
        using (StreamWriter writer = new StreamWriter(path))
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing xsi
            // and xsd declarations.
            ns.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(typeof(RegenAreaTable));
            serializer.Serialize(writer, list, ns);
        }
    }

    /// <summary>
    /// Errors from opening the file or parsing the XML propagate to the caller.
    /// </summary>
    public static RegenAreaTable Load(string path)
    {
        using (StreamReader reader = new StreamReader(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RegenAreaTable));
            RegenAreaTable info = serializer.Deserialize(reader) as RegenAreaTable;
            return info;
        }
    }
}
