/*
 * Stream payload with a step count starting at zero and a completion flag.
 */
namespace ION.Simulation
{
    public class CGoalStream : ISimulationStream
    {
        public int nStep = 0;
        public bool bComplete = false;
    }
}
