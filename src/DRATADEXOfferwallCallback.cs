/*
 * Callback contract that hands an offerwall result code to the implementer.
 */
using UnityEngine;

public interface DRATADEXOfferwallCallback {

	void onOfferwallCallback( int result );

}
