/*
 * Skill inventory whose only addition is an iterator filtered by skill index and level.
 */
namespace ION.Simulation {
public class CClientSkillInventory : CClientSimulationInventory {
	public				CClientSkillInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent) {
		ION.Rule.CDebugRule.Assert(rObjectIdentity.Object == 11u);
	}
	/// <summary>
	/// Each call wraps a fresh enumeration of the held skills.
	/// </summary>
	public CSkillIterator		Iterator(uint idxSkill, int uLevel) { return new CSkillIterator(IterateContent(), idxSkill, uLevel); }
}
}
