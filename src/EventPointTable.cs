/*
 * Stores event points under the EVENT_POINT_TREE root, grouped by event type within areas keyed by
 * area ID. Each point has an index, a position and a direction angle. Every level pairs a list,
 * which XmlSerializer reads and writes through the array properties, with a dictionary that those
 * setters rebuild for lookup by key. Clone at the point, type and area levels copies deeply,
 * building new children and assigning them through the same setters so the copies' dictionaries
 * are rebuilt too. Save and Load are static and write or read a whole file.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ION.Rule;

/// <summary>
/// One placed point; m_Index is its key within an EventPoints set.
/// </summary>
public class EventPointInfo
{
    [XmlAttribute("INDEX")]
    public int m_Index = 0;
    [XmlAttribute("POS_X")]
    public float m_PosX = 0.0F;
    [XmlAttribute("POS_Y")]
    public float m_PosY = 0.0F;
    [XmlAttribute("POS_Z")]
    public float m_PosZ = 0.0F;
    [XmlAttribute("DIR_ANGLE")]
    public float m_DirAngle = 0.0F;

    public EventPointInfo()
    {
    }

    /// <summary>
    /// Field-by-field copy, so edits to the clone leave the original untouched.
    /// </summary>
    public EventPointInfo Clone()
    {
        EventPointInfo info = new EventPointInfo();
        info.m_Index = m_Index;
        info.m_PosX = m_PosX;
        info.m_PosY = m_PosY;
        info.m_PosZ = m_PosZ;
        info.m_DirAngle = m_DirAngle;
        return info;
    }
}

/// <summary>
/// Points of one event type, unique by m_Index.
/// </summary>
public class EventPoints
{
    [XmlAttribute("TYPE")]
    public EVENT_POINT_TYPE m_eType;

    [XmlIgnore]
    private List<EventPointInfo> m_EventPointList = new List<EventPointInfo>();

    private Dictionary<int, EventPointInfo> m_EventPointDic = new Dictionary<int, EventPointInfo>();

    public EventPoints()
    {
    }

    [XmlElement("POINT")]
    public EventPointInfo[] EventPointInfos
    {
        set
        {
            m_EventPointList = new List<EventPointInfo>(value);
            m_EventPointDic = new Dictionary<int, EventPointInfo>();

            // Duplicate INDEX values in the input make Dictionary.Add throw ArgumentException.
            for (int nInfo = 0; nInfo < m_EventPointList.Count; nInfo++)
            {
                EventPointInfo p = m_EventPointList[nInfo];
                m_EventPointDic.Add(p.m_Index, p);
            }
        }
        get
        {
            return m_EventPointList.ToArray();
        }
    }

    public EventPoints Clone()
    {
        EventPoints p = new EventPoints();
        p.m_eType = m_eType;

        EventPointInfo[] list = new EventPointInfo[m_EventPointList.Count];

        for (int nInfo = 0; nInfo < m_EventPointList.Count; nInfo++)
        {
            list[nInfo] = m_EventPointList[nInfo].Clone();
        }

        // Assigning through the property rather than the field rebuilds the clone's index
        // dictionary.
        p.EventPointInfos = list;

        return p;
    }

    public bool Exist(EventPointInfo p)
    {
        // Matches by index only, so a different object with the same index counts as existing.
        return m_EventPointDic.ContainsKey(p.m_Index);
    }

    public bool Add(EventPointInfo p)
    {
        // A taken index is refused with false, and the stored point stays.
        if (m_EventPointDic.ContainsKey(p.m_Index))
        {
            return false;
        }

        if (!m_EventPointList.Contains(p))
        {
            m_EventPointList.Add(p);
            m_EventPointDic.Add(p.m_Index, p);
            return true;
        }
        return false;
    }

    public void Remove(EventPointInfo p)
    {
        // Removal is by instance; the dictionary entry is dropped by the point's current index.
        if (m_EventPointList.Contains(p))
        {
            m_EventPointList.Remove(p);
            m_EventPointDic.Remove(p.m_Index);
        }
    }
}

/// <summary>
/// Event point sets of one area, at most one per EVENT_POINT_TYPE.
/// </summary>
public class EventPointsArea
{
    [XmlAttribute("ID")]
    public int m_AreaID = 0;

    [XmlIgnore]
    private List<EventPoints> m_EventPointsArea = new List<EventPoints>();

    private Dictionary<EVENT_POINT_TYPE, EventPoints> m_EventPointsDic = new Dictionary<EVENT_POINT_TYPE, EventPoints>();

    public EventPointsArea()
    {
    }

    [XmlElement("EVENT")]
    public EventPoints[] EventPointsArray
    {
        set
        {
            m_EventPointsArea = new List<EventPoints>(value);
            m_EventPointsDic = new Dictionary<EVENT_POINT_TYPE, EventPoints>();

            for (int nInfo = 0; nInfo < m_EventPointsArea.Count; nInfo++)
            {
                EventPoints p = m_EventPointsArea[nInfo];
                // A repeated TYPE in the input makes Dictionary.Add throw ArgumentException.
                m_EventPointsDic.Add(p.m_eType, p);
            }
        }
        get
        {
            return m_EventPointsArea.ToArray();
        }
    }

    public EventPointsArea Clone()
    {
        EventPointsArea p = new EventPointsArea();
        p.m_AreaID = m_AreaID;

        EventPoints[] list = new EventPoints[m_EventPointsArea.Count];

        for (int nInfo = 0; nInfo < m_EventPointsArea.Count; nInfo++)
        {
            list[nInfo] = m_EventPointsArea[nInfo].Clone();
        }

        // Assigning through the property rebuilds the copy's type dictionary.
        p.EventPointsArray = list;

        return p;
    }

    public bool ExistEventType(EVENT_POINT_TYPE eType)
    {
        return m_EventPointsDic.ContainsKey(eType);
    }

    /// <summary>
    /// Returns null when the area has no points of that type.
    /// </summary>
    public EventPoints FindEventPoints(EVENT_POINT_TYPE eType)
    {
        if( m_EventPointsDic.ContainsKey(eType) )
        {
            return m_EventPointsDic[eType];
        }
        return null;
    }

    public bool Add(EventPoints p)
    {
        if (m_EventPointsDic.ContainsKey(p.m_eType))
        {
            return false;
        }

        if (!m_EventPointsArea.Contains(p))
        {
            m_EventPointsArea.Add(p);
            m_EventPointsDic.Add(p.m_eType, p);
            return true;
        }

        return false;
    }

    public void Remove(EventPoints p)
    {
        if (m_EventPointsArea.Contains(p))
        {
            m_EventPointsArea.Remove(p);
            m_EventPointsDic.Remove(p.m_eType);
        }
    }
}

/// <summary>
/// Root of the event point tree, with areas keyed by m_AreaID.
/// </summary>
[XmlRoot("EVENT_POINT_TREE")]
public class EventPointTable
{
    [XmlIgnore]
    private List<EventPointsArea> m_EventPointsAreaList = new List<EventPointsArea>();

    [XmlIgnore]
    private Dictionary<int, EventPointsArea> m_EventPointsAreaMap = new Dictionary<int, EventPointsArea>();

    public EventPointTable()
    {
    }

    [XmlElement("AREA")]
    public EventPointsArea[] EventPointsAreas
    {
        set
        {
            m_EventPointsAreaList = new List<EventPointsArea>(value);
            m_EventPointsAreaMap = new Dictionary<int, EventPointsArea>();

            for (int nInfo = 0; nInfo < m_EventPointsAreaList.Count; nInfo++)
            {
                EventPointsArea p = m_EventPointsAreaList[nInfo];
                // A repeated area ID in the input makes Dictionary.Add throw ArgumentException.
                m_EventPointsAreaMap.Add(p.m_AreaID, p);
            }
        }
        get
        {
            return m_EventPointsAreaList.ToArray();
        }
    }

    public bool ExistArea(int nAreaID)
    {
        return m_EventPointsAreaMap.ContainsKey(nAreaID);
    }

    public bool Add(EventPointsArea p)
    {
        // Refuses an area ID already present; the existing area stays.
        if (ExistArea(p.m_AreaID))
        {
            return false;
        }

        m_EventPointsAreaMap.Add(p.m_AreaID, p);
        m_EventPointsAreaList.Add(p);
        return true;
    }

    public EventPointsArea FindEventPointsArea(int nAreaID)
    {
        if (m_EventPointsAreaMap.ContainsKey(nAreaID))
        {
            return m_EventPointsAreaMap[nAreaID];
        }
        return null;
    }

    public void Remove(EventPointsArea p)
    {
        // Removes whichever area holds that ID, even when p is a different object with the same
        // ID.
        if (m_EventPointsAreaMap.ContainsKey(p.m_AreaID))
        {
            m_EventPointsAreaList.Remove(m_EventPointsAreaMap[p.m_AreaID]);
            m_EventPointsAreaMap.Remove(p.m_AreaID);
        }
    }

    public static void Save(EventPointTable list, string path)
    {
        using (StreamWriter writer = new StreamWriter(path))
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing xsi
            // and xsd declarations.
            ns.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(typeof(EventPointTable));
            serializer.Serialize(writer, list, ns);
        }
    }

    /// <summary>
    /// Errors from opening the file or parsing the XML propagate to the caller.
    /// </summary>
    public static EventPointTable Load(string path)
    {
        using (StreamReader reader = new StreamReader(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(EventPointTable));
            EventPointTable info = serializer.Deserialize(reader) as EventPointTable;
            return info;
        }
    }
}
