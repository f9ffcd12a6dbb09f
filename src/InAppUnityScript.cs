/*
 * Drives in-app purchases through a C2SInAppPlugin component that Start adds to this GameObject,
 * with the nested InAppCB receiving the plugin's callbacks. Product ids come from the shared
 * PRODUCT_DATA table and are chosen by the current build market and a currency type. They are
 * handed to the plugin when it is initialized. ShopStart has to reach iapStoreStart before ItemBuy
 * works: on the way it may first run a market-target selection, then initialize the plugin, and
 * only on a later call start the store. A purchase sets the callback's m_bItemBuying flag, which
 * blocks further purchases until BUY_FAILED, BUY_CANCELED or BuyClear resets it, and ShopEnd waits
 * on that flag before ending the store.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IONLIB_CODEBASE = ION;

/// <summary>
/// The plugin, the id list and the market number are static, so all instances share one plugin and
/// one id list, and the last Start to run replaces the stored plugin.
/// </summary>
public class InAppUnityScript : MonoBehaviour
{
	// platform - android /ios
	private static C2SInAppPlugin inAppUnityPlugin;
	/// <summary>
	/// Created in Start; ShopStart, ItemBuy, CanBuyItem, BuyClear and OnReceivedInAppItem all
	/// dereference it, so they must not run before Start.
	/// </summary>
	private InAppCB inappcb;
	/// <summary>
	/// Set by TARGETING_SUCCESS to whether the selected market number equals 8, and then passed to
	/// INAPP_IDS so it loads the LEBI currency ids.
	/// </summary>
	public static bool s_isLebi = false;
	/// <summary>
	/// Makes each target-selection branch in ShopStart run at most once per instance; it is set
	/// without waiting for the plugin's answer.
	/// </summary>
	private bool   m_bLebiCheck   = false;
	/// <summary>
	/// True from the iapStoreStart call in ShopStart until ShopEnd; ItemBuy refuses to buy while it
	/// is false.
	/// </summary>
	private bool	m_bShopStart	= false;

	/// <summary>
	/// Product ids given to the plugin; null means not initialized as far as IsAreadyInit is
	/// concerned.
	/// </summary>
	public static string[] m_InAppItems = null;

	/// <summary>
	/// Market number passed to iapInitialize; it starts as GOOGLEPLAY, is remapped by Initialize
	/// for some build markets and is overwritten by TARGETING_SUCCESS with the selected target.
	/// </summary>
	public static int m_nMarketNumber = (int)C2SInAppPlugin.MARKET.GOOGLEPLAY;
	
	//----함수형 델리게이트 정의
	public delegate void DelegateInappTargetSelect(bool bLebi);
	public delegate void DelegateInappTargetSelectFaild();
	//----델리게이트 객체 선언
	public static DelegateInappTargetSelect OnInappTargetSelect;
	/// <summary>
	/// Invoked by TARGETING_FAILED only if assigned, while OnInappTargetSelect receives the Lebi
	/// flag after a successful selection and is logged as an error when unassigned.
	/// </summary>
	public static DelegateInappTargetSelectFaild OnInappTargetSelectFaild;

	/// <summary>
	/// Holds the KRW cash price from BUY_SUCCESS for the OLLEH, TSTORE and GOOGLEPLAY branches;
	/// OnReceivedInAppItem resets it to 0.
	/// </summary>
	public static float m_fSaveSucessPayment = 0f;
	
	void Start () 
	{
		Debug.Log("InAppUnityScript Start...");

		inappcb = new InAppCB();
		
		// The plugin component is attached, created, given the callback object and the log flag
		// here, before any other method on this class uses it.
		inAppUnityPlugin = gameObject.AddComponent<C2SInAppPlugin>();	
		
		inAppUnityPlugin.createPlugin();
		inAppUnityPlugin.setCallback(inappcb);
		inAppUnityPlugin.setLogged(VersionSetting.ms_bVersionLog);
		IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.INFORMATION, "InApp ver : " + inAppUnityPlugin.getVersion());

		Debug.Log("InAppUnityScript Start...End");
	}

	/// <summary>
	/// Returns the product row for the current build market, or null when the PRODUCT_DATA table is
	/// absent or the row lookup fails (reported through CDebugRule.Error). A build market with no
	/// case here also yields null, but without any error log.
	/// </summary>
	private static IONLIB_CODEBASE.Share.CProductData GetProductData()
	{
		IONLIB_CODEBASE.Share.CProductDataTable rProductDataTable = null;
		if(IONLIB_CODEBASE.Share.CClientShareComponent.Instance.LookupTable<IONLIB_CODEBASE.Share.CProductDataTable>(IONLIB_CODEBASE.Rule.TABLE_TYPE.PRODUCT_DATA, ref rProductDataTable))
		{
			IONLIB_CODEBASE.Share.CProductData rProductData = null;
			switch(VersionSetting.CURRENT_MARKET)
			{
				case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.AND_GLOBAL_GOOGLE, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
				case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE_CN:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.AND_GLOBAL_GOOGLE_CN, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}	
				}
				break;
				case VersionSetting.MARKET.UNITY_KAKAO:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.AND_KAKAO, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
				case VersionSetting.MARKET.UNITY_IPHONE_GLOBAL:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.IOS_GLOBAL, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
				case VersionSetting.MARKET.UNITY_IPHONE_KAKAO:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.IOS_KAKAO, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
				case VersionSetting.MARKET.UNITY_OLLEH:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.AND_OLLEH, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
				case VersionSetting.MARKET.UNITY_TSTORE:
				{
					if(!rProductDataTable.LookupData(IONLIB_CODEBASE.Rule.MARKET_TYPE.AND_TSTORE, ref rProductData))
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Error();
						return null;
					}
				}
				break;
			}
			return rProductData;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the product ids for one currency of the market's product row, or null if there is no
	/// row. The currency is LEBI when bLebi is set, KRW for UNITY_KAKAO, UNITY_OLLEH and
	/// UNITY_TSTORE, and USD otherwise; for example, a UNITY_TSTORE build with bLebi false gets the
	/// KRW list.
	/// </summary>
	private static string[] INAPP_IDS(bool bLebi)
	{
		IONLIB_CODEBASE.Share.CProductData rProductData = GetProductData();
		if(rProductData != null)
		{
			IONLIB_CODEBASE.Rule.CURRENCY_TYPE eType = IONLIB_CODEBASE.Rule.CURRENCY_TYPE.USD;
			
			if(bLebi)
			{//레비가 먼저 선택됐는지
				eType = IONLIB_CODEBASE.Rule.CURRENCY_TYPE.LEBI;
			}
			else
			{
				switch(VersionSetting.CURRENT_MARKET)
				{
					case VersionSetting.MARKET.UNITY_KAKAO:
					case VersionSetting.MARKET.UNITY_OLLEH:
					case VersionSetting.MARKET.UNITY_TSTORE:
						eType = IONLIB_CODEBASE.Rule.CURRENCY_TYPE.KRW;
						break;
					case VersionSetting.MARKET.UNITY_IPHONE_KAKAO:
					case VersionSetting.MARKET.UNITY_IPHONE_GLOBAL:
					case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE:
					case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE_CN:
					default:
						break;
				}
			}
			
			return rProductData.Iterator(eType).DataList.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Maps the build market to a plugin market number, and only when no ids are loaded yet, loads
	/// them and initializes the plugin with auto-verify on. Markets without a case here, such as
	/// the iPhone ones, keep whatever m_nMarketNumber already holds.
	/// </summary>
	void Initialize()
	{
		Debug.Log("InAppUnityScript(Initalize) Start...");

		switch (VersionSetting.CURRENT_MARKET)
		{
			case VersionSetting.MARKET.UNITY_KAKAO:
			case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE:
			case VersionSetting.MARKET.UNITY_GLOBAL_GOOGLE_CN:
				m_nMarketNumber = (int)C2SInAppPlugin.MARKET.GOOGLEPLAY;
				break;
			case VersionSetting.MARKET.UNITY_OLLEH:
				m_nMarketNumber = (int)C2SInAppPlugin.MARKET.OLLEH;
				break;
			case VersionSetting.MARKET.UNITY_TSTORE:
				m_nMarketNumber = (int)C2SInAppPlugin.MARKET.TSTORE;
				break;
        }

		// If the product table is missing or yields no ids, m_InAppItems stays null and the plugin
		// is not initialized, so the next ShopStart comes back here.
		if (m_InAppItems == null)
		{
			if (IONLIB_CODEBASE.Share.CClientShareComponent.Instance.IsExistTable(IONLIB_CODEBASE.Rule.TABLE_TYPE.PRODUCT_DATA))
			{
				m_InAppItems = INAPP_IDS(false);
			}

			if (m_InAppItems != null)
			{
				// The test-server call is made before iapInitialize.
				if(VersionSetting.ms_bUserInapTestServer)
				{//테스트 서버 사용할때
					inAppUnityPlugin.iapUseTestServer();
				}
				
				bool bAutoVerify = false;
				bAutoVerify = true;
				Debug.Log("<<<<< inAppUnityPlugin.iapInitialize >>>>>> ");
				Debug.Log("m_nMarketNumber : " + m_nMarketNumber);
				Debug.Log("m_InAppItems : " + m_InAppItems);
				Debug.Log("APPLICATION_ID : " + VersionSetting.APPLICATION_ID);
				Debug.Log("bAutoVerify : " + bAutoVerify);
				inAppUnityPlugin.iapInitialize(m_nMarketNumber, m_InAppItems, VersionSetting.APPLICATION_ID, bAutoVerify);
				
				IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.INFORMATION, "InApp version : " + inAppUnityPlugin.getVersion());
			}
		}

		Debug.Log("InAppUnityScript(Initalize) Start...OK");
	}

	//구매대행 프로세스
	public bool ShopStart()
	{
		// Each call advances one step and returns. China builds first simulate a selection of
		// target 8, builds that need a Lebi check ask the plugin to select a target, and an
		// uninitialized plugin is then initialized; only after that is the store started. The
		// loading image shown on entry is hidden only on the initialized path. The method returns
		// false only when the store is already started.
		NGUI_Main.Instance.ShowLoadingImage_Simple();
		
		Debug.Log("ShopStart().......");
		
		if(!m_bLebiCheck && VersionSetting.IsChinaVersion )
		{	// 레비 문제 해결 (중국 대만만)
			m_bLebiCheck = true;
			// Calls the callback directly with target 8, so s_isLebi becomes true and the plugin
			// is reinitialized with the LEBI ids without a selection dialog.
			inappcb.TARGETING_SUCCESS(8);
			return true;
		}
		
		if (!m_bLebiCheck && UIHelper.IsNeedLebiCheck())
		{
			Debug.Log("ShopStart() iapSelectTarget()");
			// The plugin's answer comes back through TARGETING_SUCCESS or TARGETING_FAILED on
			// inappcb.
			inAppUnityPlugin.iapSelectTarget(inappcb);
			m_bLebiCheck = true;
			return true;
		}

		// When TARGETING_SUCCESS has already filled m_InAppItems, Initialize is skipped, because
		// being initialized only means the id list is non-null.
		if (!IsAreadyInit())
		{
			Initialize();
			return true;
		}
		else
		{
			NGUI_Main.Instance.HideLoadingImage_Simple();

			if (!m_bShopStart)
			{
				m_bShopStart = true;
				Debug.Log("ShopStart() iapStoreStart()");
				inAppUnityPlugin.iapStoreStart();
				
				return true;
			}
		}
		
		return false;
	}

	//구매대행 끝낼때 사용
	public bool ShopEnd()
	{
		// Clears m_bShopStart at once, so ItemBuy is refused from now on, but leaves iapStoreEnd
		// to a coroutine that first waits for any purchase in progress. Returns false if the store
		// was not started.
		if(m_bShopStart)
		{
			m_bShopStart = false;
			StartCoroutine(Coroutine_ShopEnd());
			return true;
		}
		return false;
	}

	private IEnumerator Coroutine_ShopEnd()
	{
		// Polls once per frame; if m_bItemBuying is never cleared, iapStoreEnd is never reached.
		while(inappcb.m_bItemBuying)
		{
			yield return null;
		}
		
		inAppUnityPlugin.iapStoreEnd();
	}

	/// <summary>
	/// Requires a started store and no purchase in progress. It requests strPID from the plugin and
	/// then records it on the callback as the purchase in progress, so further ItemBuy calls fail
	/// until BUY_FAILED, BUY_CANCELED or BuyClear clears it.
	/// </summary>
	public bool ItemBuy(string strPID)
	{
		Debug.Log("ItemBuy(), strPID : " + strPID);
		if (!m_bShopStart)
		{
			Debug.LogError("Please ShopStart() call before ItemBuy");
			return false;
		}
		
		if(!CanBuyItem())
		{
			Debug.LogWarning("Already ItemBuying : " + inappcb.m_strBuyingItem);
			return false;
		}

		string strOrderKey = "0";
		string strHubuid = string.Empty;
		
		strOrderKey = getOrderKey();
		strHubuid = DRATADEXHub2Script.This.PlayerInfo.m_strUID;
		
		// Quantity is fixed at 1, and the player UID is sent as the hub uid; the same UID also
		// begins the order key.
		inAppUnityPlugin.iapBuyItem(strPID, 1, strHubuid, strOrderKey);
		
		inappcb.m_strBuyingItem = strPID;
		inappcb.m_bItemBuying = true;
		
		if(NGUI_Main.Instance != null)
		{
			NGUI_Main.Instance.ShowLoadingImage_Simple();
		}
		
		return true;
	}

	public void BuyClear()
	{
		inappcb.m_bItemBuying = false;
		inappcb.m_strBuyingItem = string.Empty;
	}

	/// <summary>
	/// Finishes a delivered purchase: it tells the plugin the purchase is done, clears the
	/// in-progress state so ItemBuy works again, and zeroes the saved payment.
	/// </summary>
	public void OnReceivedInAppItem()
	{
		inAppUnityPlugin.iapBuyFinish();

		BuyClear();
		
		if (m_fSaveSucessPayment != 0)
		{
			m_fSaveSucessPayment = 0f;
		}
	}

	public bool CanBuyItem()
	{
		return !inappcb.m_bItemBuying;
	}

	void Update () 
	{
	
	}
	
	/// <summary>
	/// Concatenates the player UID, the DateTime.Now tick count and APPLICATION_ID with no
	/// separators; for UID "u1", 12345 ticks and id "app" the key is "u112345app".
	/// </summary>
	public static string getOrderKey()
	{
		string strOrderKey = string.Empty;
		strOrderKey = DRATADEXHub2Script.This.PlayerInfo.m_strUID;
		strOrderKey += System.DateTime.Now.Ticks.ToString();
		strOrderKey += VersionSetting.APPLICATION_ID;
		
		return strOrderKey;
	}

	/// <summary>
	/// Forwards Unity pause and resume to the plugin's activity pause and resume hooks.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
			inAppUnityPlugin.onActivityPaused();
		else
			inAppUnityPlugin.onActivityResumed();
	}
	
	/// <summary>
	/// Counts as initialized whenever m_InAppItems is non-null, whether Initialize or
	/// TARGETING_SUCCESS set it.
	/// </summary>
	private bool IsAreadyInit()
	{
        if(m_InAppItems == null)
			return false;
		
		return true;
	}

	/// <summary>
	/// Receives purchase, license and target-selection callbacks from the plugin and holds the
	/// in-progress purchase state that the outer class reads and resets. It reaches the outer class
	/// only through that class's static members.
	/// </summary>
	private class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
	{
		public bool m_bItemBuying = false;
		public string m_strBuyingItem = string.Empty;
		
		// query list
		public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// Logs the first quantity entries of stateValue, which is cast to an ItemList array,
			// then calls GameMain.This.ShopStart.
			Debug.Log("GET_ITEM_LIST");

			ItemList[] itemList = (ItemList[])stateValue;
			for (int i = 0; i < quantity; ++i)
			{
				Debug.Log("itemList[" + i + "] (pid) : " + itemList[i].productID);
				Debug.Log("itemList[" + i + "] (price)    : " + itemList[i].formattedString);
				Debug.Log("itemList[" + i + "] (itemname) : " + itemList[i].localizedTitle);
				Debug.Log("itemList[" + i + "] (itemdiv)  : " + itemList[i].localizedDescription);
			}

			GameMain.This.ShopStart();
		}

		// buy
		public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// Reads the market number from the reply and, for OLLEH, TSTORE, LEBI and GOOGLEPLAY,
			// builds a receipt bundle with platform, OS, MAC address and language and sends it
			// through the matching CClientSimulationComponent call; the other markets are only
			// logged. It does not clear m_bItemBuying; BuyClear, which OnReceivedInAppItem calls,
			// does that.
			Debug.Log("BUY_SUCCESS");
			Debug.Log("PID : " + pid);
			Debug.Log("quantity : " + quantity);
			Debug.Log("hubuid : " + hubuid);
			Debug.Log("orderKey : " + orderKey);
			
			IONLIB_CODEBASE.Share.CProductData rProductData = InAppUnityScript.GetProductData();
			IONLIB_CODEBASE.Share.CCashPrice rCashPrice = null;

			IONLIB_CODEBASE.Share.CProductItem rProductItem = null;
			// The cash price only feeds m_fSaveSucessPayment. The callback stops early only when
			// the cash price table exists and has no entry for the item; a missing product row,
			// item or table leaves rCashPrice null and processing goes on.
			if(rProductData != null && rProductData.LookupData(pid, ref rProductItem) && IONLIB_CODEBASE.Share.CClientShareComponent.Instance != null)
			{
				IONLIB_CODEBASE.Share.CCashPriceTable rCashPriceTable = null;
				if(IONLIB_CODEBASE.Share.CClientShareComponent.Instance.LookupTable<IONLIB_CODEBASE.Share.CCashPriceTable>(IONLIB_CODEBASE.Rule.TABLE_TYPE.CASH_PRICE, ref rCashPriceTable)
					&& !rCashPriceTable.LookupData(rProductItem.ItemIndex, ref rCashPrice))
				{
					IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.ERROR, "BUY_SUCCESS() Error!");	
					return;	
				}
			}

			// stateValue is cast to a string array: slot 0 holds the market number as text and
			// slot 1 the market name, and each market reads its own fixed slots, such as 35 and 36
			// for GOOGLEPLAY.
			string[] reply = (string[])stateValue;
			Debug.Log("stateValue MARKET_NAME : " + reply[1]);
			
			switch (int.Parse(reply[0]))
			{
				case (int)C2SInAppPlugin.MARKET.OLLEH:
					// INSERT_SHOP_OLLEH
					Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + reply[6]);
					Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + reply[7]);
					IONLIB_CODEBASE.Rule.CReceiptBundle rOllehReceiptBundle = new IONLIB_CODEBASE.Rule.CReceiptBundle();
					IONLIB_CODEBASE.Rule.CDebugRule.Assert("BUY_SUCESS rReceiptBundle is null", rOllehReceiptBundle != null);
					rOllehReceiptBundle.Platform = IONLIB_CODEBASE.Rule.CSystemRule.GetPlatformCharacter(Application.platform);
					rOllehReceiptBundle.OsVersion = IONLIB_CODEBASE.Rule.CSystemRule.GetOSVersion();
					rOllehReceiptBundle.MacAddress = IONLIB_CODEBASE.Rule.CNetworkRule.GetMacAddress();
					rOllehReceiptBundle.Language = IONLIB_CODEBASE.CClientOption.Instance.GameLanguage; 
					if (rCashPrice != null)
					{
						InAppUnityScript.m_fSaveSucessPayment = rCashPrice.KRW;
					}
					// The first-purchase flag is true exactly when IsExistArea returns false; the
					// TSTORE, LEBI and GOOGLEPLAY branches compute it the same way.
					bool bOllehFirst = IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.IsExistArea() ? false : true;
					// On a false return the error is logged and the callback returns, and nothing
					// in this method clears the in-progress purchase.
					if( !IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.SendShopOlleh(rOllehReceiptBundle, reply[6], bOllehFirst) ) 
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.ERROR, "SendShopOlleh() Error!! Critical!!!");
						return;
					}
					break;
				case (int)C2SInAppPlugin.MARKET.TSTORE:
					// TSTORE_RECEIPT.
					Debug.Log("stateValue TSTORE_TRANSACTION : " + reply[4]);
					IONLIB_CODEBASE.Rule.CReceiptBundle rTstoreReceiptBundle = new IONLIB_CODEBASE.Rule.CReceiptBundle();
					IONLIB_CODEBASE.Rule.CDebugRule.Assert("BUY_SUCESS rReceiptBundle is null", rTstoreReceiptBundle != null);
					rTstoreReceiptBundle.Platform = IONLIB_CODEBASE.Rule.CSystemRule.GetPlatformCharacter(Application.platform);
					rTstoreReceiptBundle.OsVersion = IONLIB_CODEBASE.Rule.CSystemRule.GetOSVersion();
					rTstoreReceiptBundle.MacAddress = IONLIB_CODEBASE.Rule.CNetworkRule.GetMacAddress();
					rTstoreReceiptBundle.Language = IONLIB_CODEBASE.CClientOption.Instance.GameLanguage; 
					if (rCashPrice != null)
					{
						InAppUnityScript.m_fSaveSucessPayment = rCashPrice.KRW;
					}
					bool bTstoreFirst = IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.IsExistArea() ? false : true;
					if( !IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.SendShopTstore(rTstoreReceiptBundle, reply[4], bTstoreFirst) ) 
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.ERROR, "SendShopTstore() Error!! Critical!!!");
						return;
					}
					break;
				case (int)C2SInAppPlugin.MARKET.OZSTORE:
					// OZSTORE_RECEIPT.
					Debug.Log("stateValue OZSTORE_DATELOCAL : " + reply[8]);
					break;
				case (int)C2SInAppPlugin.MARKET.THIRDPARTY:
					Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + reply[9]);
					break;
				case (int)C2SInAppPlugin.MARKET.QIIP:
					Debug.Log("stateValue QIIP_DATELOCAL : " + reply[10]);
					break;
				case (int)C2SInAppPlugin.MARKET.HAMI:
					Debug.Log("stateValue HAMI_DATELOCAL : " + reply[11]);
					break;
				// Unlike the other sending branches, LEBI also passes pid and never sets
				// m_fSaveSucessPayment.
				case (int)C2SInAppPlugin.MARKET.LEBI:
					// LEBI_RECEIPT.
					Debug.Log("stateValue LEBI_BILLINGNUM : " + reply[12]);
					IONLIB_CODEBASE.Rule.CReceiptBundle rLebiReceiptBundle = new IONLIB_CODEBASE.Rule.CReceiptBundle();
					IONLIB_CODEBASE.Rule.CDebugRule.Assert("BUY_SUCESS rReceiptBundle is null", rLebiReceiptBundle != null);
					rLebiReceiptBundle.Platform = IONLIB_CODEBASE.Rule.CSystemRule.GetPlatformCharacter(Application.platform);
					rLebiReceiptBundle.OsVersion = IONLIB_CODEBASE.Rule.CSystemRule.GetOSVersion();
					rLebiReceiptBundle.MacAddress = IONLIB_CODEBASE.Rule.CNetworkRule.GetMacAddress();
					rLebiReceiptBundle.Language = IONLIB_CODEBASE.CClientOption.Instance.GameLanguage; 
					bool bLebiFirst = IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.IsExistArea() ? false : true;			
					if( !IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.SendShopLebi(rLebiReceiptBundle, pid, reply[12], bLebiFirst) ) 
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.ERROR, "SendShopLebi() Error!! Critical!!!");
						return;
					}
					break;
				case (int)C2SInAppPlugin.MARKET.PLASMA:
					// PLASMA_RECEIPT.
					Debug.Log("stateValue PLASMA_PAYMENTID : " + reply[13]);
					Debug.Log("stateValue PLASMA_PURCHASEID : " + reply[14]);
					Debug.Log("stateValue PLASMA_ITEMID : " + reply[15]);
					Debug.Log("stateValue PLASMA_VERIFYURL : " + reply[16]);
					Debug.Log("stateValue PLASMA_PARAM1 : " + reply[17]);
					Debug.Log("stateValue PLASMA_PARAM2 : " + reply[18]);
					Debug.Log("stateValue PLASMA_PARAM3 : " + reply[19]);
					break;
				case (int)C2SInAppPlugin.MARKET.AMAZON:
					// AMAZON_RECEIPT.
					Debug.Log("stateValue AMAZON_PRODUCTID : " + reply[21]);
					Debug.Log("stateValue AMAZON_USERID : " + reply[22]);
					Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + reply[23]);
					Debug.Log("stateValue AMAZON_REQUESTID : " + reply[24]);
					break;
				case (int)C2SInAppPlugin.MARKET.KDDI:
					// KDDI_RECEIPT.
					Debug.Log("stateValue KDDI_TRANSACTION : " + reply[25]);
					Debug.Log("stateValue KDDI_SIGNATURE : " + reply[26]);
					break;
				case (int)C2SInAppPlugin.MARKET.MM:
					// MM_RECEIPT.
					Debug.Log("stateValue MM_ORDERID : " + reply[27]);
					Debug.Log("stateValue MM_PURCHASEDATE : " + reply[28]);
					break;
				case (int)C2SInAppPlugin.MARKET.GOOGLEPLAY:
					// GOOGLEPLAY_RECEIPT.
					Debug.Log("stateValue GOOGLEPLAY_RECEIPT : " + reply[35]);
					Debug.Log("stateValue GOOGLEPLAY_SIGNATURE : " + reply[36]);
                    //start 해외버전 계산 처리 하기 위하여
                    IONLIB_CODEBASE.Rule.CReceiptBundle rGoogleReceiptBundle = new IONLIB_CODEBASE.Rule.CReceiptBundle();
                    IONLIB_CODEBASE.Rule.CDebugRule.Assert("BUY_SUCESS rReceiptBundle is null", rGoogleReceiptBundle != null);
					rGoogleReceiptBundle.Platform = IONLIB_CODEBASE.Rule.CSystemRule.GetPlatformCharacter(Application.platform);
					rGoogleReceiptBundle.OsVersion = IONLIB_CODEBASE.Rule.CSystemRule.GetOSVersion();
					rGoogleReceiptBundle.MacAddress = IONLIB_CODEBASE.Rule.CNetworkRule.GetMacAddress();
					rGoogleReceiptBundle.Language = IONLIB_CODEBASE.CClientOption.Instance.GameLanguage; 
					if (rCashPrice != null)
					{
						InAppUnityScript.m_fSaveSucessPayment = rCashPrice.KRW;
					}
					bool bGoogleFirst = IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.IsExistArea() ? false : true;
					// Slot 36, logged as the signature, is passed before slot 35, logged as the
					// receipt.
					if(!IONLIB_CODEBASE.Simulation.CClientSimulationComponent.Instance.SendShopGoogle(rGoogleReceiptBundle, reply[36], reply[35], bGoogleFirst) )
					{
						IONLIB_CODEBASE.Rule.CDebugRule.Log(IONLIB_CODEBASE.Rule.LOG_TYPE.ERROR, "SendShopGoogle() Error!! Critical!!!");
						return;
					}
					//end
					break;
				default:
					break;
			}
		}

		// buy failed
		public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// stateValue is cast to ErrorStateValue. The in-progress purchase is cleared so
			// ItemBuy can run again, and the loading image is hidden if NGUI_Main.Instance exists.
			Debug.Log("BUY_FAILED");
			Debug.Log("PID : " + pid);
			Debug.Log("quantity : " + quantity);
			Debug.Log("hubuid : " + hubuid);
			Debug.Log("orderKey : " + orderKey);
			
			ErrorStateValue stateValueClass = (ErrorStateValue)stateValue;

			Debug.LogError("stateValue errorCode : " + stateValueClass.errorCode);
			Debug.LogError("stateValue errorValue : " + stateValueClass.errorValue);
			Debug.LogError("stateValue errorMsg : " + stateValueClass.errorMsg);

			m_bItemBuying = false;
			m_strBuyingItem = string.Empty;

			if(NGUI_Main.Instance != null)
			{
				NGUI_Main.Instance.HideLoadingImage_Simple();
			}
		}
		
		// buy canceled
		public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// Clears the same state as BUY_FAILED, but only logs stateValue without casting it.
			Debug.Log("BUY_CANCELED");
			Debug.Log("PID : " + pid);
			Debug.Log("quantity : " + quantity);
			Debug.Log("hubuid : " + hubuid);
			Debug.Log("orderKey : " + orderKey);
			Debug.Log("stateValue : " + stateValue);

			m_bItemBuying = false;
			m_strBuyingItem = string.Empty;

			if(NGUI_Main.Instance != null)
			{
				NGUI_Main.Instance.HideLoadingImage_Simple();
			}
		}

		// restore
		public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// Uses the same reply layout as BUY_SUCCESS but only logs it: nothing is sent and no
			// purchase state changes, and GOOGLEPLAY falls to the default case.
			Debug.Log("RESTORE_SUCCESS");
			Debug.Log("PID : " + pid);
			Debug.Log("quantity : " + quantity);
			Debug.Log("hubuid : " + hubuid);
			Debug.Log("orderKey : " + orderKey);

			string[] reply = (string[])stateValue;
			Debug.Log("stateValue MARKET_NAME : " + reply[1]);

			switch (int.Parse(reply[0]))
			{
				case (int)C2SInAppPlugin.MARKET.OLLEH:
					// INSERT_SHOP_OLLEH
					Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + reply[6]);
					Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + reply[7]);
					break;
				case (int)C2SInAppPlugin.MARKET.TSTORE:
					// TSTORE_RECEIPT.
					Debug.Log("stateValue TSTORE_TRANSACTION : " + reply[4]);
					break;
				case (int)C2SInAppPlugin.MARKET.OZSTORE:
					// OZSTORE_RECEIPT.
					Debug.Log("stateValue OZSTORE_DATELOCAL : " + reply[8]);
					break;
				case (int)C2SInAppPlugin.MARKET.THIRDPARTY:
					Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + reply[9]);
					break;
				case (int)C2SInAppPlugin.MARKET.QIIP:
					Debug.Log("stateValue QIIP_DATELOCAL : " + reply[10]);
					break;
				case (int)C2SInAppPlugin.MARKET.HAMI:
					Debug.Log("stateValue HAMI_DATELOCAL : " + reply[11]);
					break;
				case (int)C2SInAppPlugin.MARKET.LEBI:
					// LEBI_RECEIPT.
					Debug.Log("stateValue LEBI_BILLINGNUM : " + reply[12]);
					break;
				case (int)C2SInAppPlugin.MARKET.PLASMA:
					// PLASMA_RECEIPT.
					Debug.Log("stateValue PLASMA_PAYMENTID : " + reply[13]);
					Debug.Log("stateValue PLASMA_PURCHASEID : " + reply[14]);
					Debug.Log("stateValue PLASMA_ITEMID : " + reply[15]);
					Debug.Log("stateValue PLASMA_VERIFYURL : " + reply[16]);
					Debug.Log("stateValue PLASMA_PARAM1 : " + reply[17]);
					Debug.Log("stateValue PLASMA_PARAM2 : " + reply[18]);
					Debug.Log("stateValue PLASMA_PARAM3 : " + reply[19]);
					break;
				case (int)C2SInAppPlugin.MARKET.AMAZON:
					// AMAZON_RECEIPT.
					Debug.Log("stateValue AMAZON_PRODUCTID : " + reply[21]);
					Debug.Log("stateValue AMAZON_USERID : " + reply[22]);
					Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + reply[23]);
					Debug.Log("stateValue AMAZON_REQUESTID : " + reply[24]);
					break;
				case (int)C2SInAppPlugin.MARKET.KDDI:
					// KDDI_RECEIPT.
					Debug.Log("stateValue KDDI_TRANSACTION : " + reply[25]);
					Debug.Log("stateValue KDDI_SIGNATURE : " + reply[26]);
					break;
				case (int)C2SInAppPlugin.MARKET.MM:
					// MM_RECEIPT.
					Debug.Log("stateValue MM_ORDERID : " + reply[27]);
					Debug.Log("stateValue MM_PURCHASEDATE : " + reply[28]);
					break;
				default:
					break;
			}
		}
					
		// authroize license
		public void AUTHORIZE_LICENSE_SUCCESS(object stateValue)
		{
			Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);
		}
		
		public void AUTHORIZE_LICENSE_FAILED(object stateValue)
		{
			Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
		}

		// target select
		public void TARGETING_SUCCESS(int target)
		{
			// Rebuilds the plugin for the selected market. It stores target as the market number,
			// uninitializes the plugin, sets s_isLebi when target is 8, reloads the ids for that
			// currency and reinitializes with auto-verify off, then notifies OnInappTargetSelect.
			Debug.Log("TARGETING_SUCCESS " + target);
			
			//----타게팅을 수행한후 시장 번호를 세팅해 줍니다.
			InAppUnityScript.m_nMarketNumber = target;
			
			InAppUnityScript.inAppUnityPlugin.iapUninitialize();
			
			//----어떤 시장인지 구분해줄 bool값---
			bool selectedMarketDivision = (8 == InAppUnityScript.m_nMarketNumber);

			InAppUnityScript.s_isLebi = selectedMarketDivision;

			// Without the product table, the earlier m_InAppItems, possibly null, goes to
			// iapInitialize unchanged.
			if(IONLIB_CODEBASE.Share.CClientShareComponent.Instance.IsExistTable(IONLIB_CODEBASE.Rule.TABLE_TYPE.PRODUCT_DATA))
			{
				InAppUnityScript.m_InAppItems = InAppUnityScript.INAPP_IDS(InAppUnityScript.s_isLebi);
			}
			
			InAppUnityScript.inAppUnityPlugin.iapInitialize(InAppUnityScript.m_nMarketNumber, InAppUnityScript.m_InAppItems, VersionSetting.APPLICATION_ID, false);
			
			if(InAppUnityScript.OnInappTargetSelect != null)
			{
				Debug.Log("OnInappTargetSelect delegate is CALLED!!! isLebi : " + selectedMarketDivision);	
				InAppUnityScript.OnInappTargetSelect(selectedMarketDivision);
			}
			else
			{
				Debug.LogError("OnInappTargetSelect delegate is NULL!!!");
			}
		}

		/// <summary>
		/// Changes no state here; m_bLebiCheck is already true, so the next ShopStart skips target
		/// selection and goes on to Initialize.
		/// </summary>
		public void TARGETING_FAILED(int error)
		{
			Debug.Log("TARGETING_FAILED " + error);
			
			if(InAppUnityScript.OnInappTargetSelectFaild != null)
			{
				InAppUnityScript.OnInappTargetSelectFaild();
			}
		}
	}
}
