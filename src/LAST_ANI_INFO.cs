using UnityEngine;

using ION;
using ION.Simulation;

using ION.Rule;

//
// Ani 상태를 체크할 구조체
//
public class LAST_ANI_INFO
{
	public AniClip m_LastAniClipInfo;
	public AniType m_eType;

	public LAST_ANI_INFO()
	{
	}
}

//
// Ani Pause 정보를 설정해주는 클래스
//
public class ANIPAUSE
{
	AnimationState	m_AniState;
	float			m_fPauseTime;
	float			m_fSaveSpeed;

	public ANIPAUSE( AnimationState state, float fPauseTime )
	{
		this.m_AniState	= state;
		// The speed is saved before being set to 0 so that UnPause can restore it.
		this.m_fSaveSpeed	= m_AniState.speed;
		this.m_fPauseTime	= fPauseTime;
		
		m_AniState.speed = 0.0f;
	}
	
	/// <summary>
	/// Returns true while the pause is still running; false once it has ended, and from then on.
	/// </summary>
	public	bool	Update( float fDeltaTime )
	{
		if( m_fPauseTime > 0.0f )
		{
			m_fPauseTime		-= fDeltaTime;
		}
		else
		{
			// A pause made with zero or negative time ends here, restoring the saved speed once.
			UnPause();
			
			return	false;
		}
		
		if( m_fPauseTime <= 0.0f )
		{
			UnPause();
			
			return	false;
		}
		
		return	true;
	}
	
	void	UnPause()
	{
		if( m_AniState != null )
		{
			m_AniState.speed	= m_fSaveSpeed;
			m_AniState			= null;
		}
		
		m_fPauseTime = 0.0f;
	}
}
