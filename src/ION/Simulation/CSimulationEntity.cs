/*
 * Abstract simulation entity that adds no state to CSimulationObject. Load reports base failure
 * through CDebugRule.ErrorReturn, and Save only runs the base Save.
 */
using ION.Rule;

namespace ION.Simulation
{
    public abstract class CSimulationEntity : CSimulationObject
    {
        public CSimulationEntity(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
        }

        public override bool Load(ISimulationStream rStream)
        {
            if (!base.Load(rStream))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public override void Save()
        {
            base.Save();
        }
    }
}
