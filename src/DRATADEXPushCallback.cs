/*
 * Callback contract for received GCM or local pushes, each with an ID and a remaining count.
 */
using UnityEngine;

public interface DRATADEXPushCallback {
	
	void onReceivedGCMPush( int pushID, int remainPushCallback );
	void onReceivedLocalPush( int pushID, int remainPushCallback );

}
