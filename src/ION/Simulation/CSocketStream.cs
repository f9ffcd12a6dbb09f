/*
 * Stream payload carrying a single unsigned idxSocket value.
 */
namespace ION.Simulation
{
    public class CSocketStream : ISimulationStream
    {
        public uint idxSocket;
    }
}
