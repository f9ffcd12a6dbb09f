/*
 * Holds static state for regen group objects: a list of the registered groups, the current one,
 * and a dictionary of flags keyed by group ID. AddRegentGroup makes the added object current and
 * records its ID, and RemoveRegenGroup undoes both. FindGroupID scans the list for the highest ID
 * and returns 0 when the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolData
{
    private static GameObject ms_CurRegenGroupObject = null;
    private static List<GameObject> ms_RegenGroupObjectList = new List<GameObject>();
    public static Dictionary<int, bool> ms_boolDic = new Dictionary<int, bool>();
    public static List<GameObject> ms_EventPointList = new List<GameObject>();

    public static GameObject CurRegenGroupObject
    {
        get
        {
            return ms_CurRegenGroupObject;
        }
        set
        {
            ms_CurRegenGroupObject = value;
        }
    }

    public static List<GameObject> RegenGroupObjectList
    {
        get
        {
            return ms_RegenGroupObjectList;
        }
    }

    public static void AddRegentGroup(GameObject obj)
    {
        ms_CurRegenGroupObject = obj;
        ms_RegenGroupObjectList.Add(obj);

        RegenGroupComponent rRegenGroupComponent = obj.GetComponent<RegenGroupComponent>();
        if (rRegenGroupComponent != null)
        {
            // Only the first object with a given ID adds the entry, which starts as false, and is
            // renamed; for example, ID 3 gives RegenGroup3. A later object with the same ID is
            // still listed and made current, but it keeps its name.
            if (!ms_boolDic.ContainsKey(rRegenGroupComponent.regenGroup.m_GroupID))
            {
                ms_boolDic.Add(rRegenGroupComponent.regenGroup.m_GroupID, false);
                rRegenGroupComponent.gameObject.name = "RegenGroup" + rRegenGroupComponent.regenGroup.m_GroupID;
            }
        }
    }

    public static void RemoveRegenGroup(GameObject obj)
    {
        if (ms_CurRegenGroupObject == obj)
        {
            ms_CurRegenGroupObject = null;
        }

        ms_RegenGroupObjectList.Remove(obj);

        RegenGroupComponent rRegenGroupComponent = obj.GetComponent<RegenGroupComponent>();
        if (rRegenGroupComponent != null)
        {
            if (ms_boolDic.ContainsKey(rRegenGroupComponent.regenGroup.m_GroupID))
            {
                // Because the entry is keyed only by ID, removing one of two objects that share an
                // ID drops the flag for both.
                ms_boolDic.Remove(rRegenGroupComponent.regenGroup.m_GroupID);
            }
        }
    }

    public static int FindGroupID()
    {
        int nResult = 0;

        foreach (GameObject rGameObject in ms_RegenGroupObjectList)
        {
            RegenGroupComponent rRegenGroupComponent = rGameObject.GetComponent<RegenGroupComponent>();
            if (rRegenGroupComponent != null)
            {
                // Starting from 0, Math.Max means negative IDs never take the result below 0.
                nResult = Math.Max(rRegenGroupComponent.regenGroup.m_GroupID, nResult);
            }
        }

        return nResult;
    }
}
