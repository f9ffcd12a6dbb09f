/*
 * Lists one kind of in-app product, gold or gems according to ViewType, as rows in a UITable. Init
 * hooks the in-app target callbacks and builds the list. CreateUnit destroys the old rows, picks
 * the currency (forced to LEBI under s_isLebi), walks the product keys and skips any that do not
 * match the view. Each remaining key gets a prefab row filled through SetData and tracked in
 * m_listUnit. A successful target selection rebuilds the list, and a failed one closes the view.
 */
using UnityEngine;
using System.Collections;

using ION;
using ION.Rule;

public class View_CashShop : MyUIUnit_MultiViewBase 
{
	public enum Type
	{
		Gold,
		Gem,
	};
	
	public Type ViewType;

	public UITable tableInappProduct;

	public GameObject prefabInappProduct;
	public GameObject prefabInappProduct_Add;
	
	private ArrayList m_listUnit = new ArrayList();
	// Public(Delegation) __________________________________________________________________________
	//
	public override void Init()
	{
		base.Init();
		
		// These are assignments rather than additions, so only the most recently initialized view
		// receives the callbacks.
		InAppUnityScript.OnInappTargetSelect = new InAppUnityScript.DelegateInappTargetSelect(OnInappTargetSelect);
		InAppUnityScript.OnInappTargetSelectFaild = new InAppUnityScript.DelegateInappTargetSelectFaild(OnDelegateInappTargetSelectFaild);
		
		CreateUnit();
	}
	
	private void CreateUnit()
	{
		Clear();
		
		// ProductData
		ION.Share.CProductData pProductData = null;

		CURRENCY_TYPE currencyType = CURRENCY_TYPE.USD;
		UITableHelper.instance.LookupProductData( ref currencyType, ref pProductData );
		
		if ( InAppUnityScript.s_isLebi )
		{
			currencyType = CURRENCY_TYPE.LEBI;
		}
		
		// ProductRewardTable
		ION.Share.CProductRewardTable productRewardTable = null;
		if ( !ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CProductRewardTable>( ION.Rule.TABLE_TYPE.PRODUCT_REWARD, ref productRewardTable ) ) {
			CDebugRule.Error();
			return;
		}
		
		// ProductReward
		ION.Share.CProductReward productReward = null;
			
		ION.Share.CProductDataIterator iter = pProductData.Iterator( currencyType );
		foreach (string strKey in iter.DataList)
		{
			// A product counts as an event product exactly when the reward table has an entry for
			// its key.
			bool bMarketEvent = productRewardTable.LookupData( strKey, ref productReward );
			
			ION.Share.CProductItem productItem = null;
			if ( !pProductData.LookupData( strKey, ref productItem ) ) {
				continue;
			}
			
			uint idxItem = productItem.ItemIndex;
			
			// MoneyItemTable
			ION.Share.CMoneyItem pMoneyItem = null;
			if ( !UITableHelper.instance.MoneyItemTable.LookupData( idxItem, ref pMoneyItem ) ) {
				CDebugRule.Error();
				continue;
			}
			
			switch ( pMoneyItem.MoneyType )
			{
			case MONEY_TYPE.MONEY_GOLD: break;
			case MONEY_TYPE.MONEY_GEM: break;
			default:
				CDebugRule.Error();
				// An unknown money type ends the whole build, so later keys are not listed and the
				// table is not repositioned.
				return;
			}
			
			
			bool bGem = ( pMoneyItem.MoneyType == MONEY_TYPE.MONEY_GEM ) ? true : false;
			
			// The two comparisons evaluate left to right, so a row is skipped when the view kind
			// differs from the item kind, e.g. Gold view with a gem item gives false != true.
			if ( ViewType == Type.Gem != bGem )
			{
				continue;
			}
			
			// Unit
			GameObject pObject = null;
			
			// Items with a bonus amount use the prefab that has the extra bonus label.
			if ( pMoneyItem.Add > 0 || pMoneyItem.Add > 0 )
			{
				pObject = NGUITools.AddChild_FarAway( tableInappProduct.gameObject, prefabInappProduct_Add );
			}
			else
			{
				pObject = NGUITools.AddChild_FarAway( tableInappProduct.gameObject, prefabInappProduct );
			}
			
			Unit_CashProduct unitCashProduct = pObject.GetComponent<Unit_CashProduct>();
			
			// The sale money type is Lebi (won) under Lebi and cash (dollars) otherwise,
			// independent of the shown currency.
			unitCashProduct.SetData( strKey, currencyType, idxItem, (InAppUnityScript.s_isLebi) ? MONEY_TYPE.MONEY_LEBI : MONEY_TYPE.MONEY_CASH, bMarketEvent );
			
			m_listUnit.Add( unitCashProduct );
		}

		tableInappProduct.repositionNow = true;
	}
	
	private void Clear()
	{
		// DestroyImmediate removes the old rows at once, before new rows are added in the same
		// call.
		foreach ( Unit_CashProduct unit in m_listUnit )
		{
			DestroyImmediate( unit.gameObject );
		}
		
		m_listUnit.Clear();
	}
	
	// Event Handler _______________________________________________________________________________
	//
	public void OnInappTargetSelect( bool bLebi )
	{
		// The flag argument is not read; the rebuild takes its currency from s_isLebi instead.
		CreateUnit();
	}
	
	public void OnDelegateInappTargetSelectFaild()
	{
		Close();
	}
}
