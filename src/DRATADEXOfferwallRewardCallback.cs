/*
 * Callback contract for an offerwall reward: error code and message, result, event ID, asset code
 * and amount.
 */
using System;

using UnityEngine;

public interface DRATADEXOfferwallRewardCallback {

	void onOfferwallRewardCallback( int error, 
					String errorMessage, 
					int result, 
					String eventID,
					String assetCode, 
					int assetAmount );

}
