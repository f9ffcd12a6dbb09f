/*
 * One purchasable in-app product row. SetData fills in the price, the currency mark, the amount of
 * gold or gems, the name and the event badge from the share tables. OnClick builds a one-unit
 * CSaleBundle and asks for confirmation through either the event popup or an OK/Cancel box. Both
 * of these call DoBuyItem on this gameObject by name, and DoBuyItem sends the shop-buy request and
 * shows a loading image. SetData must run before a click, because the click reuses the stored item
 * index, the money type, the price label and strMoneyMark.
 */
using UnityEngine;
using ION.Rule;

public class Unit_CashProduct : MonoBehaviour {
	public UISprite spriteGold;
	public UISprite spriteGem;
	
	public UILabel Text_ProductCount_Fix;
	public UILabel Text_ProductCount_Add;
	public UILabel Text_Name;
	public UILabel Text_CashCount;
	public UILabel Text_MoneyMark;
	public UILabel Text_MoneyMark_Lebi;
	
	public string strMoneyMark = "$";
	
	public GameObject ObjectMarkMarketEvent_Olleh;
	public GameObject ObjectMarkMarketEvent_Default;
	
	bool					m_bMarketEvent;
	string					m_strProduct;
	uint 					m_idxTargetItem;
	MONEY_TYPE				m_eSaleType;
	
	// Properties __________________________________________________________________________________
	//
	protected ION.Share.CClientShareComponent ShareComponent
	{
		get { return ION.Share.CClientShareComponent.Instance; }
	}
	
	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get { return ION.Simulation.CClientSimulationComponent.Instance; }
	}
	
	// Public(Delegation) __________________________________________________________________________
	public void SetData(string strProduct, CURRENCY_TYPE currencyType, uint idxItem, MONEY_TYPE eMoneyType, bool bMarketEvent)
	{
		m_bMarketEvent = bMarketEvent;
		
		m_strProduct = strProduct;
		
		m_idxTargetItem = idxItem;
		
		
		
		m_eSaleType = eMoneyType;
		
		// The price is forced to KRW only when both the client option and the device language
		// resolve to KR.
		if ( ION.CClientOption.Instance.LocalizationType == LOCALIZATION_TYPE.KR &&
			 CSystemRule.GetLocalizationType( Application.systemLanguage ) == LOCALIZATION_TYPE.KR )
		{
			currencyType = CURRENCY_TYPE.KRW;
		}
		
		// With an AND_OLLEH badge present, exactly one of the two badges shows for an event
		// product; without it, only the default badge is toggled.
		if ( ObjectMarkMarketEvent_Olleh != null )
		{
			MARKET_TYPE marketType = UIHelper.GetMarketType();
			
			NGUITools.SetActive( ObjectMarkMarketEvent_Olleh, m_bMarketEvent && marketType == MARKET_TYPE.AND_OLLEH );
			NGUITools.SetActive( ObjectMarkMarketEvent_Default, m_bMarketEvent && marketType != MARKET_TYPE.AND_OLLEH );
		}
		else if ( ObjectMarkMarketEvent_Default != null )
		{
			NGUITools.SetActive( ObjectMarkMarketEvent_Default, m_bMarketEvent );
		}
		
		ION.Share.CCashPriceTable pCashPriceTable = null;
		// A failed lookup returns early, leaving the fields above set but the labels below
		// unchanged.
		if ( !ShareComponent.LookupTable( TABLE_TYPE.CASH_PRICE, ref pCashPriceTable ) ) {
			CDebugRule.Error();
			return;
		}
			
		ION.Share.CCashPrice pCashPrice = null;
		if ( !pCashPriceTable.LookupData( idxItem, ref pCashPrice ) ) {
			CDebugRule.Error();
			return;
		}
		
		
		switch( currencyType )
		{
		case ION.Rule.CURRENCY_TYPE.KRW:
			// KRW and LEBI prices are formatted through MoneyNumber, while USD uses the raw
			// ToString value.
			Text_CashCount.text = UIHelper.MoneyNumber( pCashPrice.KRW );
			NGUITools.SetActive( Text_MoneyMark.gameObject, true );
			NGUITools.SetActive( Text_MoneyMark_Lebi.gameObject, false );
			// Stores the shown mark so that the non-carrier confirmation text can put it in front
			// of the price.
			strMoneyMark = Text_MoneyMark.text = "\\";
			break;
		case ION.Rule.CURRENCY_TYPE.LEBI:
			Text_CashCount.text = UIHelper.MoneyNumber( pCashPrice.Lebi );
			NGUITools.SetActive( Text_MoneyMark.gameObject, false );
			NGUITools.SetActive( Text_MoneyMark_Lebi.gameObject, true );
			strMoneyMark = Text_MoneyMark_Lebi.text = UIHelper.STR( 400051100 );
			break;
		default:
			Text_CashCount.text = pCashPrice.USD.ToString();
			NGUITools.SetActive( Text_MoneyMark.gameObject, true );
			NGUITools.SetActive( Text_MoneyMark_Lebi.gameObject, false );
			strMoneyMark = Text_MoneyMark.text = "$";
			break;
		}
		
		
		
		
		ION.Share.CMoneyItem pMoneyItem = null;
		if ( !UITableHelper.instance.MoneyItemTable.LookupData( idxItem, ref pMoneyItem ) ) {
			CDebugRule.Error();
			return;
		}
		// A money item must grant a nonzero fixed amount.
		CDebugRule.Assert( "", pMoneyItem.Fix != 0 );
		
		switch ( pMoneyItem.MoneyType )
		{
		case MONEY_TYPE.MONEY_GOLD:
			SetGemGoldSprite( false );
			
			// Gold amounts are formatted with MoneyNumber, while gem amounts below use plain
			// ToString.
			Text_ProductCount_Fix.text = UIHelper.MoneyNumber( pMoneyItem.Fix );
			// The bonus label exists only on some prefabs, so it is tested through Unity's object
			// truth check before use.
			if ( Text_ProductCount_Add ) {
				Text_ProductCount_Add.text = UIHelper.MoneyNumber( pMoneyItem.Total );
			}
			break;
		case MONEY_TYPE.MONEY_GEM:
			SetGemGoldSprite( true );
			
			Text_ProductCount_Fix.text = pMoneyItem.Fix.ToString();
			if ( Text_ProductCount_Add ) {
				Text_ProductCount_Add.text = pMoneyItem.Total.ToString();
			}
			break;
		default:
			CDebugRule.Error();
			return;
		}
		
		if ( Text_Name != null )
			Text_Name.text = UITableHelper.instance.GetItemName( idxItem );
	}
	
	private void SetGemGoldSprite( bool bGem )
	{
		Color col = spriteGem.color;
		// Both sprites stay active and are switched by alpha, so exactly one of them is visible.
		col.a = ( bGem ) ? 1 : 0;
		spriteGem.color = col;		
		
		col = spriteGold.color;
		col.a = ( bGem ) ? 0 : 1;
		spriteGold.color = col;
	}
	
	// Event Handler _______________________________________________________________________________
	//
	void OnClick()
	{
		// A zero index means SetData was never given a real item.
		CDebugRule.Assert( "", m_idxTargetItem != 0 );
		
		CSaleBundle rSaleBundle = new CSaleBundle( m_idxTargetItem, m_eSaleType, 1 );
		
		if ( m_bMarketEvent )
		{
			UIOpenHelper.OpenPopup_ProductEvent( m_strProduct, gameObject, "DoBuyItem", rSaleBundle );
		}
		else
		{
			OpenOKCancelBox( rSaleBundle );
		}
	}
	
	private void OpenOKCancelBox( CSaleBundle rSaleBundle )
	{
		MARKET_TYPE marketType = UIHelper.GetMarketType();
		
		switch ( marketType )
		{
		case MARKET_TYPE.AND_OLLEH:
		case MARKET_TYPE.AND_TSTORE:
			{
				// AND_OLLEH and AND_TSTORE pass the name and the price as separate message
				// arguments.
				string strItemName = UITableHelper.instance.GetItemName( rSaleBundle.ItemIndex, rSaleBundle.Number );
				
				uint MsgID = 400051006;
				string strMsgHeader = UIHelper.STR( MsgID, strItemName, Text_CashCount.text );
				MessageBoxMgr.MB_OkCancel( strMsgHeader, gameObject, "DoBuyItem", rSaleBundle );
			}
			break;
		default:
			{
				string strItemName = UITableHelper.instance.GetItemName( rSaleBundle.ItemIndex, rSaleBundle.Number );
				{
					// Other markets append the mark and the price to the name, e.g. "$" and "4.99"
					// give "Name($4.99)".
					strItemName += string.Format( "({0})", strMoneyMark + Text_CashCount.text );
				}
				
				uint MsgID = 400051001;
				string strMsgHeader = UIHelper.STR( MsgID, strItemName );
				
				MessageBoxMgr.MB_OkCancel( strMsgHeader, gameObject, "DoBuyItem", rSaleBundle );
			}
			break;
		}
	}
	
	/// <summary>
	/// Private, but reached through the "DoBuyItem" callback name given to the message box and the
	/// event popup.
	/// </summary>
	private void DoBuyItem( CSaleBundle rSaleBundle )
	{
		ION_GameSoundManager.PlaySoundOneshot( "Sound/FX/Town Event/Buy" );
		
		// A purchase counts as made in a dungeon when the simulation reports no area.
		bool bDungeon = ( SimulationComponent.IsExistArea() ) ? false : true;
		
		// If the send fails, an error is logged and both the analytics record and the loading
		// image are skipped.
		if ( !SimulationComponent.SendShopBuy( rSaleBundle.ItemIndex, rSaleBundle.MoneyType, rSaleBundle.Number, bDungeon ) )
		{
			CDebugRule.Error();
			return;
		}	
		
		UIFlurryHelper.Record_ItemBuy_CashShop( rSaleBundle.ItemIndex, bDungeon );
		
		NGUI_Main.Instance.ShowLoadingImage_Simple();
	}
}
