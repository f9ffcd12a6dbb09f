/*
 * Face button for one hero. Assigning a different HeroID refreshes at once: the hero is looked up
 * and its kind index goes to the face icon, or 0 is used when the ID is null. Refresh starts the
 * component itself when needed, because the setter can run before Start.
 */
using UnityEngine;

using ION.Share;
using ION.Simulation;
using ION.Rule;

public class House_FaceButton : MonoBehaviour
{
	private bool m_bStarted = false;

	public LockMarkMgr LockMgr;
	private Unit_IconFace m_FaceIcon;

	private bool m_bRefresh = false;
	private CSimulationIdentity m_idHero;
	public CSimulationIdentity HeroID
	{
		set
		{
			// Reassigning the same hero does nothing.
			if ((m_idHero == null) || (!m_idHero.IsSame(value)))
			{
				m_idHero = value;
				Refresh();
			}
		}

		get
		{
			return m_idHero;
		}
	}

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	void Start()
	{
		if (m_bStarted)
		{
			return;
		}

		m_FaceIcon = GetComponentInChildren<Unit_IconFace>();
		CDebugRule.Assert(string.Empty, (m_FaceIcon != null));

		m_bStarted = true;
	}

	void Update()
	{
		if (m_bRefresh)
		{
			Refresh();
		}
	}

	void Refresh()
	{
		if (!m_bStarted)
		{
			Start();
		}

		if (NGUI_Main.IsTest == true)
		{
			return;
		}

		if (m_idHero != null)
		{
			CClientLand land = SimulationComponent.Land;

			CClientAvatar avatarInfo;
			if (land.AvatarInventory.LookupContent<CClientAvatar>(m_idHero, out avatarInfo))
			{
				m_FaceIcon.KindIndex = avatarInfo.KindIndex;
			}
		}
		else
		{
			m_FaceIcon.KindIndex = 0;
		}

		m_bRefresh = false;
        // Outside test mode, every refresh turns the lock mark off.
        LockMgr.IsLock = false;
	}
}
