/*
 * Tracks skill cooldowns held as content and turns each one's remaining time into a completion
 * percentage, using the shared cooldown table for the full period length.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;
using ION.Math;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientCooltimeInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientCooltimeInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.COOLTIME);
        }

        #endregion  // SimulationInventory

        #region ( Property )

        /// <summary>
        /// Reads CClientShareComponent.Instance on each access; that component supplies the
        /// cooldown data table.
        /// </summary>
        protected CClientShareComponent ShareComponent
        {
            get
            {
                return CClientShareComponent.Instance;
            }
        }
        #endregion  // Property

        #region ( Member Method )

        public CCooltimeIterator Iterator(uint idxSkill)
        {
            return new CCooltimeIterator(IterateContent(), idxSkill);
        }

        /// <summary>
        /// Fails before touching any entry if the table is missing. A missing row in mid-loop fails
        /// after earlier entries have already been updated.
        /// </summary>
        public bool UpdateCooltime(CShareTimer rTimer)
        {
            Debug.Assert(rTimer != null);

            CCooltimeDataTable pkTable = null;
            if (!ShareComponent.LookupTable<CCooltimeDataTable>(TABLE_TYPE.COOLTIME_DATA, ref pkTable))
                return Debug.ErrorReturn<bool>(false);

            CCooltimeData pkData = null;
            foreach (CClientCooltime pkCooltime in IterateContent())
            {
                // Finished cooldowns are set to 100 without a table lookup.
                if (pkCooltime.TargetTime <= rTimer.Now)
                {
                    pkCooltime.ProgressPercent = 100;
                    continue;
                }

                if (!pkTable.LookupData(pkCooltime.CooltimeIndex, ref pkData))
                    return Debug.ErrorReturn<bool>(false);

                // Elapsed time is the period minus what remains: a 10 s period with the target 4 s
                // away gives 6 s, so 60 percent.
                System.TimeSpan rPassedSpan = pkData.PeriodSpan - (pkCooltime.TargetTime - rTimer.Now);
                pkCooltime.ProgressPercent = ((double)rPassedSpan.TotalSeconds / pkData.PeriodSpan.TotalSeconds) * 100;
            }

            return true;
        }

        #endregion  // CClientCooltimeInventory
    }
}
