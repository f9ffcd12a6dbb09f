/*
 * Holds data for a character's weapon and attached figure parts. WEAPON_INFO's Clear restores
 * every field to its declared default; PARTS_INFO pairs a part type and equip slot with a spawned
 * GameObject that Destroy removes.
 */
using UnityEngine;
using ION.Rule;

public class WEAPON_INFO
{
	public ION.Rule.WEAPON_ANI_TYPE				m_WeponType = ION.Rule.WEAPON_ANI_TYPE.WAT_EMPTY_HAND;
	public uint 								m_WeponFigureIndex = 0;
	public ION.Rule.APPLY_TYPE					m_WeponApplyType = APPLY_TYPE.APPLY_UNKNOWN;
	public string								m_AttachmentNodeName = string.Empty;
	public float 								m_WeaponRadius = 0.0f;

	public WEAPON_INFO() {}

	public void Clear()
	{
		m_WeponFigureIndex = 0;
		m_WeponType = ION.Rule.WEAPON_ANI_TYPE.WAT_EMPTY_HAND;
		m_WeponApplyType = APPLY_TYPE.APPLY_UNKNOWN;
		m_AttachmentNodeName = string.Empty;
		m_WeaponRadius = 0.0f;
	}
}

public class PARTS_INFO
{
	public ION.Rule.CharacterFigurePartsType	m_ePartsType;
	public GameObject							m_GameObject = null;
	public string								m_strAttachNode = null;
	public ION.Rule.EQUIP_TYPE					m_eSlotType = ION.Rule.EQUIP_TYPE.EMPTY_SLOT;

	public void Destroy()
	{
		// Nulling the field after destroying means a second call finds null and does nothing.
		if(m_GameObject != null)
		{
			GameObject.Destroy(m_GameObject);
			m_GameObject = null;
		}
	}
}
