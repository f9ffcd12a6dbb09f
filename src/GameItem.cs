/*
 * Item scene object. Awake runs the base registration, then marks the object as an item snapshot
 * type, and SimulItem returns the linked simulation object as CClientItem, or null when it is
 * another type.
 */
using ION;
using ION.Simulation;
using UnityEngine;

/// 아이템 클래스.
public class GameItem : ION_Object
{
    /// 아이템 타입.
    public enum ItemType
    {
        Type_UnKonwn = 0,
        Type_Equip,
        Type_Drop,
    }
    protected ItemType m_Item_Type = ItemType.Type_UnKonwn;

    protected override void Awake()
    {
        base.Awake();

        m_Object_Type = ION.Rule.SNAPSHOT_TYPE.Type_Item;
    }

    public CClientItem SimulItem
    {
        get
        {
            return this.m_SimulObject as CClientItem;
        }
    }
}
