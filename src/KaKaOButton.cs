/*
 * Drives a message button with three states, Normal, Cant and Already. Each state has its own
 * sprite, and the collider is enabled only in Normal so the button can be clicked. SetType stores
 * the state that IsCanSendKakaoMessage reads. SetShow toggles the whole object and its collider
 * together.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class KaKaOButton : MonoBehaviour 
{
	public GameObject		SpriteNormal;
	public GameObject		SpriteCant;
	public GameObject		SpriteAlready;

	public BoxCollider		boxCollier;	

	KAKAO_BUTTON_TYPE		m_eKaKaoButtonType;

	public bool IsCanSendKakaoMessage
	{
		// This is true only after SetType(Normal). The field starts at 0, which matches no enum
		// value, so it reads false before any SetType call.
		get 
		{ 
			return m_eKaKaoButtonType == KAKAO_BUTTON_TYPE.Normal;
		}
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetShow(bool bShow)
	{
		NGUITools.SetActive( gameObject, bShow );
		boxCollier.enabled = bShow;
	}

	public void SetType(KAKAO_BUTTON_TYPE eBtnType)
	{
		m_eKaKaoButtonType = eBtnType;

		bool bNormal = false;
		bool bCant = false;
		bool bAlready = false;

		// A value outside the three cases leaves all flags false, so every sprite is hidden and
		// the collider is left unchanged.
		switch (eBtnType) 
		{
			case KAKAO_BUTTON_TYPE.Normal:
			{
				bNormal = true;
				if ( boxCollier != null )
				{
					boxCollier.enabled = true;
				}
			}
			break;

			case KAKAO_BUTTON_TYPE.Cant:
			{
				bCant = true;
				if ( boxCollier != null )
				{
					boxCollier.enabled = false;
				}
			}
			break;

			case KAKAO_BUTTON_TYPE.Already:
			{
				bAlready = true;
				if ( boxCollier != null )
				{
					boxCollier.enabled = false;
				}
			}
			break;
		}

		// Each sprite is active only for its own state, so at most one of them is visible.
		if ( SpriteNormal != null )
		{
			SetButtonAlpha( SpriteNormal, bNormal );
		}
		
		if ( SpriteCant != null )
		{
			SetButtonAlpha( SpriteCant, bCant );
		}
		
		if ( SpriteAlready != null )
		{
			SetButtonAlpha( SpriteAlready, bAlready );
		}

	}

	void SetButtonAlpha(GameObject sprite, bool bShow )
	{
		NGUITools.SetActive( sprite, bShow );
	}


	/// <summary>
	/// The values start at 1, leaving 0 as the unset default of the field.
	/// </summary>
	public enum KAKAO_BUTTON_TYPE
	{
		Normal		= 1,	
		Cant		= 2,
		Already		= 3,
	}
}
