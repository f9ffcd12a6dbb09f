/*
 * Lets the player pick a display language. Each language button passes its LOCALIZATION_TYPE to
 * MB_OkCancel. Picking the language already in use does nothing and leaves the popup open. Any
 * other choice opens an OK/Cancel box whose callback, CallBack_ChangeLanguage on Mgr_CallBack,
 * receives the chosen type, and this popup closes.
 */
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;



/// <summary>
/// 언어 설정 우측 사이드 화면의 Controller이다.

/// </summary>

/// <para>클래스명 : View_Popup_Language</para>

public class View_Popup_Language : View_PrefabBase
{
	#region property [ protected ]

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}


	#endregion


	//***************************************************************

	#region Unity [ protected ]

	protected override void
	Start ()
	{
	    //-------------------------------
	    if( IsStarted == true )
	    {
	    	return;
	    }


	    //-------------------------------
	    base.Start();
	} // Start()


	#endregion


	//***************************************************************

	#region function [ private ]

	//***************************************************************

	// NGUI UI Event

	private void
	OnClick_KR()
	{
		MB_OkCancel( LOCALIZATION_TYPE.KR );
	} // OnClick_KR()


	private void
	OnClick_EN()
	{
		MB_OkCancel( LOCALIZATION_TYPE.EN );	
	} // OnClick_EN()


	private void
	OnClick_FR()
	{
		MB_OkCancel( LOCALIZATION_TYPE.FR );	
	} // OnClick_FR()


	private void
	OnClick_DE()
	{
		MB_OkCancel( LOCALIZATION_TYPE.DE );	
	} // OnClick_DE()


	private void
	OnClick_JP()
	{
		MB_OkCancel( LOCALIZATION_TYPE.JP );	
	} // OnClick_JP()


	private void
	OnClick_CH()
	{
		MB_OkCancel( LOCALIZATION_TYPE.CH );	
	} // OnClick_CH()

	private void
	OnClick_ZH()
	{
		MB_OkCancel( LOCALIZATION_TYPE.ZH );	
	} // OnClick_ZH()


	private void
	OnClick_Close()
	{
		Close();
	} // OnClick_Close()




	private void
	MB_OkCancel( LOCALIZATION_TYPE eLocaliztionType )
	{
		LOCALIZATION_TYPE eCurrentType	= CClientOption.Instance.LocalizationType;

		// Choosing the current language returns before Close, so the popup stays open and no box
		// appears.
		if( eCurrentType == eLocaliztionType )
			return;

	    // The chosen type travels as the box's data. The language is changed only by the callback,
	    // not here.
	    MessageBoxMgr.MB_OkCancel
	    (
	        UIHelper.STR( 200030 /** message */  ),
	        Mgr_CallBack.This.gameObject,
	        "CallBack_ChangeLanguage",
	        eLocaliztionType
	    );

		// The popup closes right after opening the box, whatever the player then answers.
		Close();
	} // MB_OkCancel




    #endregion


} // class View_Popup_Language
