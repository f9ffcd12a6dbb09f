/*
 * Stream payload with an unsigned idxSkill and a level defaulting to 1.
 */
namespace ION.Simulation
{
    public class CSkillStream : ISimulationStream
    {
        public uint idxSkill;
        public int uLevel = 1;
    }
}
