/*
 * Stream payload carrying a single 32-bit unsigned idxUnion value.
 */
using System;

namespace ION.Simulation
{
    public class CUnionStream : ISimulationStream
    {
        public UInt32 idxUnion;
    }
}
