namespace ION.Simulation
{
    /// <summary>
    /// Observers are added, deleted and checked by object reference rather than by identity, and
    /// can all be cleared at once.
    /// </summary>
    public interface IObserverHelper
    {
        bool AddObserver(CSimulationObject rObserver);
		bool DeleteObserver(CSimulationObject rObserver);
		void RemoveObserver();

		bool IsEmptyObserver();
		bool IsExistObserver(CSimulationObject rObserver);
    }
}
