/*
 * Base for client inventories; holds the given simulation component until Save clears it.
 */
namespace ION.Simulation {
public class CClientSimulationInventory : CSimulationInventory {
	private				CClientSimulationComponent m_rSimulationComponent;
	public				CClientSimulationInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity) {
		m_rSimulationComponent = rSimulationComponent;
		// The reference is stored before the assert runs, so a null component is only reported,
		// not refused here.
		ION.Rule.CDebugRule.Assert(null != m_rSimulationComponent);
	}
	/// <summary>
	/// The out form of the lookup the callers use beside the ref form.
	/// </summary>
	public bool LookupContent<T>(CSimulationIdentity rContentIdentity, out T rContent) where T : CSimulationObject {
		rContent = null;
		return LookupContent<T>(rContentIdentity, ref rContent);
	}
	protected CClientSimulationComponent
				   SimulationComponent {
		get {
			return m_rSimulationComponent;
		}
	}
	public override bool
			Load(ISimulationStream rStream) {
		return base.Load(rStream);
	}
	/// <summary>
	/// After Save, SimulationComponent returns null, so subclass work that needs it must happen
	/// before Save.
	/// </summary>
	public override void Save() {
		m_rSimulationComponent = null;
		base.Save();
	}
}
}
