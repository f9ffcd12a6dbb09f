/*
 * Keeps notes in step when a guest user is replaced: notes under the old user take the new user
 * and nickname.
 */
using System;

namespace ION.Simulation {
public class CClientNoteInventory : CClientSimulationInventory {
	public				CClientNoteInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent) {
		ION.Rule.CDebugRule.Assert(rObjectIdentity.Object == 4u);
	}
	/// <summary>
	/// Matching is exact string equality; returns true even when no note matched.
	/// </summary>
	public bool			UpdateNote(string strGuest, string strUser, string strNickname) {
		foreach(CClientNote rNote in IterateContent()) {
			if(strGuest == rNote.User) {
				rNote.User = strUser;
				rNote.Writer = strNickname;
			}
		}
		return true;
	}
}
}
