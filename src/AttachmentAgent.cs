/*
 * Tracks objects parented under named child nodes of this object's snapshot model, keyed by node
 * name, so they can be re-parented when the model changes. Public Attach finds the node and
 * parents the object only once the ION_Object reports IsLoadEnd. Before that it only records the
 * object, and AttachObjects later parents every recorded object under the matching nodes of a
 * given snapshot. AllDetachAndSave unparents everything but keeps the records, while Detach and
 * DestroyAttach drop the record as well.
 */
using UnityEngine;
using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;

public class AttachmentAgent : MonoBehaviour
{
    ION_Object m_Parent;
    bool m_bFacility = false;

    /// <summary>
    /// Maps a node name to the objects attached there; RemoveAttachInfo deletes a key when its list
    /// empties, but AllDetachAndSave can leave empty lists behind.
    /// </summary>
    Dictionary<string, List<GameObject>> m_AttachObjects = new Dictionary<string, List<GameObject>>();

    public bool IsFacility
    {
        set
        {
            m_bFacility = value;
        }
        get
        {
            return m_bFacility;
        }
    }
    public ION_Object Parent
    {
        set
        {
            m_Parent = value;
        }
        get
        {
            return m_Parent;
        }
    }

    /// <summary>
    /// Gives the child an identity local transform under the node, then replaces the unit scale
    /// with AttachmentScale if the snapshot carries a SnapshotInfo.
    /// </summary>
    void Attach(Transform parent, GameObject child)
    {
        child.transform.parent = parent;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;

        SnapshotInfo snapshotInfo = null;
        if (gameObject.GetComponent<ION_Object>().SnapShot != null)
        {
            snapshotInfo = gameObject.GetComponent<ION_Object>().SnapShot.GetComponent<SnapshotInfo>();
            if (snapshotInfo != null)
                child.transform.localScale = snapshotInfo.AttachmentScale;
        }
    }

    public void NodesLocalTransformAdjust(string strName, Transform source)
    {
    }

    public bool Attach(string nodeName, GameObject obj)
    {
        // Facility objects use suffixed node names, so a request for "Hand" is looked up and
        // recorded under "Hand_FacilityNode".
        if (IsFacility)
            nodeName = nodeName + "_FacilityNode";

        //base attach
        if (GetComponent<ION_Object>().IsLoadEnd == true)
        {
            if (gameObject.GetComponent<ION_Object>().SnapShot == null)            
				CDebugRule.Error("Attach(string nodeName, GameObject obj)");

            // Until the model has finished loading, the object is only recorded below and
            // AttachObjects parents it later; a missing node returns false and records nothing.
            Transform findTrasform = CSnapshotRule.This.FindChildNodeRecursively(gameObject, nodeName);
            if (findTrasform != null)
            {
                Attach(findTrasform, obj);
            }
            else
            {
				CDebugRule.Log(LOG_TYPE.DEBUG, "Attach(string nodeName, GameObject obj) failed!!  NodeName : " + nodeName);
                return false;
            }
        }

        //add data..
        if (m_AttachObjects.ContainsKey(nodeName))
        {
            List<GameObject> attachments = m_AttachObjects[nodeName];
            // Adding the same object twice under one node stores it twice.
            attachments.Add(obj);        
        }
        else
        {
            List<GameObject> attachment = new List<GameObject>();
            attachment.Add(obj);
            m_AttachObjects.Add(nodeName, attachment );
        }

        return true;
    }

    public bool Attach(string nodeName, ION_Object obj)
    {
        // The ION_Object's Parent is set before attaching and stays set even when the attach
        // fails.
        obj.Parent = gameObject.GetComponent<ION_Object>();
        return Attach(nodeName,  obj.gameObject );
    }

    public bool Detach(GameObject obj, bool InitTransform)
    {
        if (obj != null)
        {
           // Record removal must run before the parent is cleared, because RemoveAttachInfo reads
           // the parent's name to find the key. The result reports whether a record existed, while
           // the object is unparented either way.
           bool bExistInfo =  RemoveAttachInfo(obj);                       
            obj.transform.parent = null;

            if (InitTransform == true)
            {
                obj.transform.localPosition = Vector3.zero; ;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
            }
            return bExistInfo;
        }
        return false;
    }

    /// <summary>
    /// Unparents without touching the records, so a later AttachObjects call re-parents the object.
    /// </summary>
    public void OnlyDetach(GameObject obj, bool InitTransform)
    {
        if (obj != null)
        {            
            obj.transform.parent = null;

            if (InitTransform == true)
            {
                obj.transform.localPosition = Vector3.zero; ;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
            }
        }
    }

    public void AllDetachAndSave()
    {
        // Live objects are unparented but stay recorded. Destroyed ones compare equal to null in
        // Unity and are pruned, through a second list because a list cannot change while it is
        // enumerated.
        foreach (List<GameObject> val in m_AttachObjects.Values)
        {
            List<GameObject> saveList = new List<GameObject>();

            foreach (GameObject obj in val)
            {
                if (obj != null)
                {
                    if (obj.transform.parent != null)
                        OnlyDetach(obj, false);
                }
                else
                {
                    saveList.Add(obj);
                }
            }
            foreach (GameObject destroyedObject in saveList)
            {
                val.Remove(destroyedObject);
            }
            
        }
    }
    /// <summary>
    /// Destroys only objects that had a record; an untracked object is still unparented and reset
    /// by Detach but survives.
    /// </summary>
    public virtual bool DestroyAttach(GameObject obj)
    {
            if (Detach(obj, true))
            {
                Destroy(obj);
                return true;
            }
        return false;
       
    }

    public bool Detach(ION_Object obj, bool bInitTransform )
    {
        return Detach(obj.gameObject, bInitTransform);
    }

    /// <summary>
    /// Removes the object from the first list that holds it, and if that list empties, deletes the
    /// key named after the current parent transform. Keys are deleted after the loop because the
    /// dictionary cannot change during enumeration. An unparented object returns false.
    /// </summary>
    public bool RemoveAttachInfo(GameObject obj)
    {
        if (obj.transform.parent != null)
        {
            string strNodeName = obj.transform.parent.name;
            List<string> deleteList = new List<string>();
            bool bRemoved = false;
            foreach (List<GameObject> val in m_AttachObjects.Values)
            {
                if (val.Contains(obj))
                {
                    val.Remove(obj);

                    if (val.Count == 0)
                    {
                        deleteList.Add(strNodeName);
                    }
                    bRemoved = true;
                    break;
                }
            }
            foreach (string strDeleteNode in deleteList)
            {
                m_AttachObjects.Remove(strDeleteNode);
            }
            return bRemoved;
        }
        return false;
    }

    public void AttachObjects(GameObject SnapShot)
    {
        // Nodes not found in the given snapshot are skipped and keep their records for a later
        // call.
        foreach (string key in m_AttachObjects.Keys )
        {
            Transform findTrasform = CSnapshotRule.This.FindChildNodeRecursively(SnapShot, key);
            if (findTrasform != null)
            {
                List<GameObject> attachments = m_AttachObjects[key];
                foreach (var val in attachments.ToArray())
                {
                    Attach(findTrasform, val);
                }
            }
        }
    }
    private class SaveAttachmentObject
    {
        public string AttachNode { get; set; }
        public GameObject AttachObject { get; set; }
    }
}
