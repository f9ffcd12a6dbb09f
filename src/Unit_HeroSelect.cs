/*
 * Holds a slot's avatar and copies its kind index onto the face icon, or 0 when the avatar is
 * null.
 */
using UnityEngine;

public class Unit_HeroSelect : UnityEngine.MonoBehaviour {

	public Unit_IconFace	Icon;

	ION.Simulation.CClientAvatar	m_avatar;
	public ION.Simulation.CClientAvatar TargetAvatar
	{
		get{ return m_avatar;}
		set
		{
			m_avatar = value;
			if(m_avatar != null)
			{
				Icon.KindIndex = m_avatar.KindIndex;
			}
			else
			{
				Icon.KindIndex = 0;
			}
		}
	}
}
