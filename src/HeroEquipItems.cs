/*
 * Fills a set of equipment slot widgets, found among this object's children, with the items the
 * current hero has equipped. Start builds a table from each slot's EquipType to its widget. Init
 * first empties every widget and resets its checkbox, then places each slotted item whose SlotType
 * has a matching widget; items without one are ignored.
 */
using UnityEngine;
using System.Collections;

public class HeroEquipItems : MonoBehaviour {

    private bool m_bStarted = false;
    Hashtable m_EquipItems = new Hashtable();

    void Start()
    {
        if (m_bStarted)
            return;

        m_bStarted = true;

        Inventory_NormalEquipUnit[] children = gameObject.GetComponentsInChildren<Inventory_NormalEquipUnit>();

        foreach (Inventory_NormalEquipUnit equip in children)
            m_EquipItems.Add(equip.EquipType, equip);
    }

    public void Init()
    {
        if(!m_bStarted)
            Start();

        ClearItems();

        if (NGUI_Main.IsTest)
            return;

        ION.Simulation.CClientAvatar rHero = HeroFaceView.Hero;
            
        if( null != rHero )
        {
            foreach (ION.Simulation.CClientItem rItem in rHero.SlotInventory.IterateContent())
            {
                if (m_EquipItems.ContainsKey(rItem.SlotType))
                {
                    Inventory_NormalEquipUnit equipUnit = (Inventory_NormalEquipUnit)m_EquipItems[rItem.SlotType];
                    equipUnit.SetItem(rItem);
                }
            }
        }
    }

    private void ClearItems()
    {
        foreach (DictionaryEntry element in m_EquipItems)
        {
            Inventory_NormalEquipUnit item = (Inventory_NormalEquipUnit)element.Value;
            item.SetItem(null);

            UICheckbox checkBox = item.GetComponent<UICheckbox>();
            checkBox.ForceReset();
        }
    }
}
