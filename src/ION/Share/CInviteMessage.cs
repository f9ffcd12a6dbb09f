/*
 * Plain data holder that pairs a message index with its text and has no behaviour of its own.
 */
using UnityEngine;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//--------------------------------------------------------------------------------------------
	// CInviteMessage Class Implementation
	//--------------------------------------------------------------------------------------------
	public class CInviteMessage
	{
		public uint idxMessage;
		public string strMessage;
	} // CInviteMessage
} // ION.Share
