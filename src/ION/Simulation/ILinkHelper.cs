namespace ION.Simulation
{
    /// <summary>
    /// AddLink takes the key identity and the linked object as separate arguments, while deletion,
    /// lookup and membership use the identity alone; LookupLink returns the object through ref T.
    /// </summary>
    public interface ILinkHelper
    {
        bool AddLink(CSimulationIdentity rLinkIdentity,CSimulationObject rLink);
		bool DeleteLink(CSimulationIdentity rLinkIdentity);
		void RemoveLink();

		bool LookupLink<T>(CSimulationIdentity rLinkIdentity,ref T rLink) where T : CSimulationObject;

		bool IsEmptyLink();
		bool IsExistLink(CSimulationIdentity rLinkIdentity);
    }
}
