/*
 * Places clickable world map area markers from the world map position table and makes every area
 * draggable. Awake first records the WorldMap_Object children already in the hierarchy. It then
 * creates a prefab marker only for table rows whose index none of those children carries, and
 * copies the sample drag settings onto both new and pre-existing areas. When done it sends
 * OnFinish_AddWorldmapObjectByTable to EventObject, which View_WorldMap uses to collect its area
 * list. A failed table lookup returns before that message is sent.
 */
using ION.Rule;
using ION.Share;
using System;
using UnityEngine;

public class AddWorldmapObjectByTable : MonoBehaviour
{
    public GameObject eventTarget;
    public GameObject prefabWorldmapObject;
    public UIDragObject sampleDragObject;

    public GameObject EventObject;

    void Awake()
    {
        // Captured before any marker is spawned, so this array holds only hand-placed areas and
        // the loop at the end never adds a second drag component to a spawned marker.
        WorldMap_Object[] arrayAreas = GetComponentsInChildren<WorldMap_Object>();
        CWorldmapPositionTable rTable = null;
        if (false == CClientShareComponent.Instance.LookupTable<CWorldmapPositionTable>(TABLE_TYPE.WORLDMAP_POSITION, ref rTable))
        {
            CDebugRule.Error();
            return;
        }

        System.Collections.IEnumerator iter = rTable.Enumer;
        while (iter.MoveNext())
        {
            CWorldmapPosition rWorldmapPosition = iter.Current as CWorldmapPosition;

            // A hand-placed area with the same index wins, and the table row is skipped rather
            // than duplicated.
            if (null != Array.Find<WorldMap_Object>(arrayAreas, (WorldMap_Object obj) => { return obj.AreaIndex == rWorldmapPosition.nIndex; }))
                continue;

            GameObject go = NGUITools.AddChild(gameObject, prefabWorldmapObject);
            // Table coordinates are local to this object; z is fixed at 0.
            go.transform.localPosition = new Vector3(rWorldmapPosition.fPosX, rWorldmapPosition.fPosY, 0);

            UIButtonMessage button = go.GetComponent<UIButtonMessage>();
            // Clicks on the marker are routed to eventTarget.
            button.target = eventTarget;

            WorldMap_Object obj2 = go.GetComponent<WorldMap_Object>();
            obj2.idxArea = rWorldmapPosition.nIndex;
            obj2.WorldMapIconIndex = rWorldmapPosition.idxIcon;

            UIDragObject d2 = go.AddComponent<UIDragObject>();
            d2.Copy(sampleDragObject);
        }

        for (int i=0, end=arrayAreas.Length; i<end; i++)
        {
            WorldMap_Object obj3 = arrayAreas[i];
            UIDragObject d = obj3.gameObject.AddComponent<UIDragObject>();
            d.Copy(sampleDragObject);
        }

        if (null != EventObject)
        {
            EventObject.SendMessage("OnFinish_AddWorldmapObjectByTable", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
