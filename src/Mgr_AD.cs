/*
 * Shows a randomly chosen ad entry from a table and opens its URL when clicked. SetAD_Random picks
 * the entry, shows the big icon on pads and the small one otherwise, and activates only the
 * collider that matches. OnClick_AD opens the URL and sends a Flurry analytics event. In test mode
 * each click picks a new ad.
 */
using ION.Rule;
using ION.Share;
using UnityEngine;

public class Mgr_AD : MonoBehaviour
{
	public Unit_IconBase	BG_Sprite;

	public BoxCollider	boxColBig;
	public BoxCollider	boxColSmall;

	CADDataText				m_rAdDataText;

	bool					m_bClickThenExitGame;
		
	public string CurrentGameName
	{
		get 
		{
			// This is empty before any ad has been chosen or after a failed lookup.
			return (m_rAdDataText != null) ? m_rAdDataText.Name : string.Empty;
		}
	}

	public bool IsClickThenExitGame
	{
		get 
		{ 
			return m_bClickThenExitGame;
		}
		set 
		{ 
			m_bClickThenExitGame = value;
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

	public void SetAD_Random()
	{

		// It is cleared before the lookup so that CurrentGameName and OnClick_AD never see an
		// entry left from an earlier call.
		m_rAdDataText = null;

		// A failed lookup is reported; m_rAdDataText stays null and no ad is shown.
		if (! UITableHelper.instance.LookupRandomADDataText(ref m_rAdDataText) )
		{
			CDebugRule.Error();
			return;
		}

		// Only one of the two collider objects is active, matching the icon size shown.
		if ( NGUI_Main.IsPad )
		{
			CDebugRule.Log( LOG_TYPE.DEBUG, "m_rAdDataText.IconBig :  " + m_rAdDataText.IconBig );
			BG_Sprite.SetIconIndex( m_rAdDataText.IconBig, true );

			NGUITools.SetActive(boxColBig.gameObject, true);
			NGUITools.SetActive(boxColSmall.gameObject, false);
		}
		else 
		{
			CDebugRule.Log( LOG_TYPE.DEBUG, "m_rAdDataText.IconSmall :  " + m_rAdDataText.IconSmall );
			BG_Sprite.SetIconIndex( m_rAdDataText.IconSmall, true );

			NGUITools.SetActive(boxColBig.gameObject, false);
			NGUITools.SetActive(boxColSmall.gameObject, true);
		}





	}

	public void OnClick_AD()
	{
		// Clicks are ignored until an ad has been set successfully.
		if ( m_rAdDataText != null )
		{
			Application.OpenURL( m_rAdDataText.Url );
			// Reports the click as an Advertising event with Count set to Kakao_Click.
			GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Advertising.ToString(), C2SFlurryScript.ParamName.Count.ToString(), C2SFlurryScript.ParamValue.Kakao_Click.ToString()  );

			if (NGUI_Main.IsTest)
			{
				SetAD_Random();
			}
		}
	}


}
