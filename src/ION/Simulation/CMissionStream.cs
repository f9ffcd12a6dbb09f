/*
 * Stream payload carrying an unsigned idxMission and the avatar's simulation identity.
 */
using System;

namespace ION.Simulation
{
    public class CMissionStream : ISimulationStream
    {
        public UInt32 idxMission;
        public CSimulationIdentity kAvatarIdentity;
    }
}
