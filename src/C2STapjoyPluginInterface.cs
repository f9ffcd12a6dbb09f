using System;
using UnityEngine;

public abstract class C2STapjoyPluginInterface : C2SCommonPluginInterface {
		
	/// <summary>
	/// Success codes are positive. Each failure code is the negative of its action's code, so -3
	/// pairs with SPENDPOINTS. CLOSE has no failure code.
	/// </summary>
	public const int TAPJOY_GETPOINTS               = 1;
	public const int TAPJOY_FEATUREDAPP             = 2;
	public const int TAPJOY_SPENDPOINTS             = 3;
	public const int TAPJOY_AWARDPOINTS             = 4;	
	public const int TAPJOY_CLOSE                   = 5;
	public const int TAPJOY_GETPOINTS_FAILED        = -1;
	public const int TAPJOY_FEATUREDAPP_FAILED      = -2;
	public const int TAPJOY_SPENDPOINTS_FAILED      = -3;
	public const int TAPJOY_AWARDPOINTS_FAILED      = -4;
	
	public abstract int  getVersion();
	// Log mode setting
	public abstract void setLog(bool isLog);
	// Set Callback
	public abstract void setNotifier(String unityObjName, String unityFuncName);
	public abstract void setUserID(string userID);
	public abstract void setVideo(bool isEnable);
	public abstract void setActionID(string actionID);
	public abstract void setConnectInfo(String appID, String secretKey);
	// Connect Tapjoy Server     
	public abstract void tapjoyConnect();
	// Open Offerwall Web Page
	public abstract void showOffers();
	// Open offer for a currency
	public abstract void showOffersWithCurrencyID(String currencyID, bool enableCurrencySelector);
	// Open Featured App 
	public abstract void getFeaturedApp();
	// Update Tap point
	public abstract void getPoints();
	// Spend Tap point
	public abstract void spendPoints(int pnt);
	// Income Tap point
	public abstract void awardPoints(int pnt);
	// Pause (Plugin Pause)
	public abstract void pause();
	// Resume (Plugin Resume)
	public abstract void resume();
}
