/*
 * Shows one product's reward in a popup and forwards a purchase click to a caller-chosen object.
 * Start plays a sound outside test mode and reads a Config from inside the Dlg_Popup.Config in
 * UserData. It looks the product up in the product reward table. It then shows the single
 * ProductPart slot that matches the reward's item count and fills it. OnClick_Buy reads the same
 * nested Config again, sends its UserData through SendMessage, and closes the popup.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// 캐시 이벤트 화면의 Controller이다.

/// </summary>

/// <para>클래스명 : View_Popup_Cash_Event</para>

/// <para>작성일 : 2013-07-01 </para>

public class View_Popup_Cash_Event : View_PrefabBase
{
	//***************************************************************

	#region field [ public ]

	public struct Config
	{
		public string               strProduct   ;      // 상품
		public GameObject           eventObject  ;      // 적용할 받을 오브젝트.
		public string               eventFunction;      // SendMessage()로 보낼 함수 이름.
		/// <summary>
		/// Passed as the SendMessage argument when Buy is clicked, so the receiving function gets
		/// whatever the caller put here.
		/// </summary>
		public object               UserData     ;


	} // struct Config


	/// <summary>
	/// Each slot stands for one item count, indexed by count minus one. Only one slot is ever
	/// active, and an empty array shows nothing.
	/// </summary>
	public ProductBonusPart[] ProductPart = new ProductBonusPart[0];


	#endregion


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


	    //-------------------------------
	    if( NGUI_Main.IsTest == false )
	    {
	    	ION_GameSoundManager.PlaySoundOneshot( "Sound/FX/UI/Mission_Complete" );
	    }


	    //-------------------------------
	    Dlg_Popup.Config    popupData		= ( Dlg_Popup.Config )UserData;
	    // Config is a struct, so this unboxing throws if the popup's UserData is not a boxed
	    // Config.
	    Config				viewData		= ( Config )popupData.UserData;

	    string				ProductIndex	= viewData.strProduct;

	    CProductRewardTable productRewardTable = null;
	    ShareComponent.LookupTable< CProductRewardTable >( TABLE_TYPE.PRODUCT_REWARD, ref productRewardTable );

	    CProductReward  productReward = null;
	    // An unknown product logs an error and closes the popup before any slot is touched.
	    if( !productRewardTable.LookupData( ProductIndex, ref productReward ) )
	    {
	    	CDebugRule.Error();
	    	Close();
	    	return;
	    }


	    // The item count picks the slot. With 3 items this is 2, so only ProductPart[2] is shown.
	    // With 0 items it is -1, so every slot is hidden.
	    int maxItemCount = productReward.ItemList.Count - 1;

	    for( int i = 0, count = ProductPart.Length; i < count; ++i )
	    {
	    	if( i != maxItemCount )
	    	{
	    	    NGUITools.SetActive( ProductPart[i].gameObject, false );
	    	} // if
	    	else
	    	{
	    	    NGUITools.SetActive( ProductPart[i].gameObject, true );
	    	    // The chosen slot gets the product key and the whole reward, not just one item.
	    	    ProductPart[i].SetData_Item( ProductIndex, productReward );
	    	}
	    }


	} // Start() 


	#endregion


	//***************************************************************

	#region function [ private ]

	// NGUI UI Event

	private void
	OnClick_Close()
	{
		Close();
	} // OnClick_Close()




	private void
	OnClick_Buy()
	{
    	Dlg_Popup.Config    popupData   = ( Dlg_Popup.Config )UserData;
    	Config              viewData    = ( Config )popupData.UserData;


		// Both a target and a function name are needed. If either is missing, the click only
		// closes the popup. DontRequireReceiver keeps a missing method from raising an error.
		if( ( viewData.eventObject != null ) &&
		    ( !string.IsNullOrEmpty( viewData.eventFunction ) ) )
		{
    	    viewData.eventObject.SendMessage
    	    (
    	    	viewData.eventFunction,
    	    	viewData.UserData,
    	    	SendMessageOptions.DontRequireReceiver
    	    );
		} // if


		Close();

	} // OnClick_Buy()


    #endregion


} // class View_Popup_Cash_Event
