namespace ION.Simulation
{
    /// <summary>
    /// Subscribers are held by CSimulationIdentity alone, with no object attached, and can be
    /// added, deleted, cleared or checked.
    /// </summary>
    public interface ISubscriberHelper
    {
        bool AddSubscriber(CSimulationIdentity rSubscriberIdentity);
		bool DeleteSubscriber(CSimulationIdentity rSubscriberIdentity);
		void RemoveSubscriber();

		bool IsEmptySubscriber();
		bool IsExistSubscriber(CSimulationIdentity rSubscriberIdentity);
	}
}
