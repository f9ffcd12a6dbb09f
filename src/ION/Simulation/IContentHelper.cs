/*
 * Contract for a set of simulation objects keyed by CSimulationIdentity: add an object, delete one
 * by identity, clear all, look one up by type, and test for emptiness or membership.
 */
namespace ION.Simulation
{
    public interface IContentHelper
    {
        bool AddContent(CSimulationObject rContent);
		bool DeleteContent(CSimulationIdentity rContentIdentity);
		void RemoveContent();

        /// <summary>
        /// The bool gives the lookup outcome and the object comes back through ref T, which must be
        /// a CSimulationObject type.
        /// </summary>
        bool LookupContent<T>(CSimulationIdentity rContentIdentity,ref T rContent) where T : CSimulationObject;

		bool IsEmptyContent();
		bool IsExistContent(CSimulationIdentity rContentIdentity);
    }
}
