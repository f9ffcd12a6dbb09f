/*
 * Describes one effect to play: the node it attaches to, an effect name, a sound name, and
 * optional icon, mask and reference values. NodeFxUnitList collects several of them. Constructors
 * that take no sound set SoundName to an empty string, and any field a constructor skips keeps its
 * default of false or 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeFxUnit
{
    public string NodeName;
    public string FxName;
    public string SoundName;
    public bool bReference;
    public uint IconIndex;
    public uint MaskIndex;

    public NodeFxUnit(string nodeName, string fxName)
    {
        this.NodeName = nodeName;
        this.FxName = fxName;
        this.SoundName = string.Empty;
    }

    public NodeFxUnit(string nodeName, string fxName, bool _bReference)
    {
        this.NodeName = nodeName;
        this.FxName = fxName;
        this.SoundName = string.Empty;
        this.bReference = _bReference;
    }


    public NodeFxUnit(string nodeName, string fxName, string soundName)
    {
        this.NodeName = nodeName;
        this.FxName = fxName;
        this.SoundName = soundName;
    }

    public NodeFxUnit(string nodeName, string fxName, string soundName, uint idxIcon, uint idxMask)
    {
        this.NodeName = nodeName;
        this.FxName = fxName;
        this.SoundName = soundName;
        this.IconIndex = idxIcon;
        this.MaskIndex = idxMask;
    }
}

public class NodeFxUnitList
{
    List<NodeFxUnit> m_Data = new List<NodeFxUnit>();
    /// <summary>
    /// The getter returns a new array and the setter builds a new list, so later changes to either
    /// one leave the stored list as it is.
    /// </summary>
    public NodeFxUnit[] Data
    {
        get
        {
            return m_Data.ToArray();
        }
        set
        {
            m_Data = new List<NodeFxUnit>(value);
        }
    }

    public void Add(NodeFxUnit data)
    {
        m_Data.Add(data);
    }
}
