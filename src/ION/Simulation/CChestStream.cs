/*
 * Simulation stream payload carrying an unsigned area index and item index.
 */
namespace ION.Simulation
{
    public class CChestStream : ISimulationStream
    {
        public uint idxArea;
        public uint idxItem;
    }
}
