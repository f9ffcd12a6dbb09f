/*
 * Stream payload carrying an integer two-dimensional rectangle bound, rt2dBound.
 */
using ION.Math;

namespace ION.Simulation
{
    public class CCellStream : ISimulationStream
    {
        public TRectangle2d<int> rt2dBound;
    }
}
