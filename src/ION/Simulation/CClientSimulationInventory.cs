namespace ION.Simulation {
/// <summary>
/// Base class for client inventories; it keeps the simulation component that subclasses use to
/// create objects.
/// </summary>
public class CClientSimulationInventory : CSimulationInventory {
	private				CClientSimulationComponent m_rSimulationComponent;
	public				CClientSimulationInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity) {
		m_rSimulationComponent = rSimulationComponent;
		ION.Rule.CDebugRule.Assert(null != m_rSimulationComponent);
	}
	protected CClientSimulationComponent
				   SimulationComponent {
		get {
			return m_rSimulationComponent;
		}
	}
	/// <summary>
	/// The client inventory reads nothing from the stream and always reports success.
	/// </summary>
	public override bool
			Load(ISimulationStream rStream) {
		return true;
	}
	public override void Save() {
		// The component reference is cleared before the base save, so SimulationComponent is null
		// after Save.
		m_rSimulationComponent = null;
		base.Save();
	}
}
}
