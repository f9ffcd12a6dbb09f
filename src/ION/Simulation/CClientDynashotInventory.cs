/*
 * Holds dynashot entries as content and answers whether any entry carries a given ability type.
 */
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientDynashotInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientDynashotInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.DYNASHOT);
        }
        #endregion  // SimulationInventory

        #region ( Member Method )

        public bool UpdateDynashot(CShareTimer rTimer)
        {
            Debug.Assert(rTimer != null);

            foreach (CClientDynashot pkDynashot in IterateContent())
            {
                if (pkDynashot.TargetTime <= rTimer.Now)
                    continue;
            }

            return true;
        }

        /// <summary>
        /// Scans in order and returns true on the first entry whose AbilityType matches. It returns
        /// false for an empty inventory or when nothing matches. Each entry is cast to
        /// CClientDynashot, so the content must hold only that type.
        /// </summary>
        public bool IsExistDynashot(DURANTION_ABILITY_TYPE eAbilityType)
        {
            foreach (CClientDynashot pkDynashot in IterateContent())
            {
                if (pkDynashot.AbilityType == eAbilityType)
                    return true;
            }

            return false;
        }

        #endregion  // CClientDynashotInventory
    }
}
