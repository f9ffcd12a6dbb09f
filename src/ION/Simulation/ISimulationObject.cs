namespace ION.Simulation
{
    /// <summary>
    /// Load reads from an ISimulationStream and reports a bool; Save and Sweep take no arguments.
    /// </summary>
    public interface ISimulationObject
    {
        bool Load(ISimulationStream rStream);
		void Save();
		void Sweep();
    }
}
