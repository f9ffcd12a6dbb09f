/*
 * Setting PointerObject stores the object and attaches its transform under this object through
 * CSnapshotRule.AttachTo.
 */
using UnityEngine;
using ION.Rule;

public class DontBlock : MonoBehaviour 
{

	private	GameObject m_PointerObject = null;

	public	GameObject PointerObject{
		get
		{
			return m_PointerObject;
		}
		set
		{
			m_PointerObject = value;
			CSnapshotRule.AttachTo(this.transform, m_PointerObject.transform);
		}
	}

}
