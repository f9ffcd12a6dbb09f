/*
 * Keeps the client's loaded lands in a hashtable keyed by each land's identity value and routes an
 * actor's subscription calls to the matching land. Lands enter through AddLand and leave one at a
 * time through DeleteLand or all at once through RemoveLand. Both removal paths call Save on a
 * land before dropping it. Disconnect empties the table before handing off to the base manager.
 * Every lookup first checks IsExistLand, so an unknown identity yields false instead of a null
 * land.
 */
namespace ION.Simulation
{
    using Rule;

    public class CClientLandManager : CClientSimulationManager
    {
        /// <summary>
        /// Keyed by CSimulationIdentity.Identity, not by the identity object itself. LookupLand
        /// casts the stored value back to the type the caller asks for.
        /// </summary>
        protected System.Collections.Hashtable m_mapLand = new System.Collections.Hashtable();

        public CClientLandManager()
        {
        }

        ////////////////////////////////////////////////////////////////

        public override bool Connect(CClientSimulationComponent rSimulationComponent)
        {
            if (!base.Connect(rSimulationComponent))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public override void Disconnect()
        {
            // Lands are saved and dropped before the base manager disconnects.
            RemoveLand();

            base.Disconnect();
        }

        ////////////////////////////////////////////////////////////////

        public bool AddLand(CClientLand rLand)
        {
            // Checking first turns a duplicate key into a false result; Hashtable.Add would throw
            // on the same key.
            if (IsExistLand(rLand.Self))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_mapLand.Add(rLand.Self.Identity, rLand);

            return true;
        }

        public bool DeleteLand(CSimulationIdentity rLandIdentity)
        {
            CClientLand pkLand = null;
            // An unknown identity fails here, so neither Save nor Remove runs.
            if (!LookupLand<CClientLand>(rLandIdentity, ref pkLand))
            {
                return CDebugRule.ErrorReturn(false);
            }
            // Saved first, then removed from the table.
            pkLand.Save();

            m_mapLand.Remove(rLandIdentity.Identity);

            return true;
        }

        public void RemoveLand()
        {
            ISimulationObject pkLand = null;
            foreach (System.Collections.DictionaryEntry pkLandEntry in m_mapLand)
            {
                // Entries are read as ISimulationObject, so this loop needs only Save and not the
                // full land type.
                pkLand = pkLandEntry.Value as ISimulationObject;
                CDebugRule.Assert(null != pkLand);
                pkLand.Save();
            }

            // Cleared only after the loop, because a Hashtable cannot be changed while it is being
            // enumerated.
            m_mapLand.Clear();
        }

        ////////////////////////////////////////////////////////////////

        public bool LookupLand<T>(CSimulationIdentity rLandIdentity, ref T rLand)
        {
            if (!IsExistLand(rLandIdentity))
            {
                return false;
            }

            // The cast throws InvalidCastException if the stored land is not a T. A missing key
            // never reaches this line.
            rLand = (T)m_mapLand[rLandIdentity.Identity];

            return true;
        }

        public bool IsEmptyLand()
        {
            // Count is never negative, so this is true only for an empty table.
            if (m_mapLand.Count <= 0)
            {
                return true;
            }

            return false;
        }

        public bool IsExistLand(CSimulationIdentity rLandIdentity)
        {
            return m_mapLand.ContainsKey(rLandIdentity.Identity);
        }

        ////////////////////////////////////////////////////////////////

        public bool AddSubscriber(CSimulationIdentity rLandIdentity, CClientActor rActor)
        {
            CClientLand pkLand = null;
            // A missing land and a refusal by the land itself both fail through
            // CDebugRule.ErrorReturn. The land receives the actor's Self identity rather than the
            // actor object.
            if (!LookupLand<CClientLand>(rLandIdentity, ref pkLand))
            {
                return CDebugRule.ErrorReturn(false);
            }

            if (!pkLand.AddSubscriber(rActor.Self))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public bool DeleteSubscriber(CSimulationIdentity rLandIdentity, CClientActor rActor)
        {
            CClientLand pkLand = null;
            if (!LookupLand<CClientLand>(rLandIdentity, ref pkLand))
            {
                return CDebugRule.ErrorReturn(false);
            }

            if (!pkLand.DeleteSubscriber(rActor.Self))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public bool IsExistSubscriber(CSimulationIdentity rLandIdentity, CClientActor rActor)
        {
            CClientLand pkLand = null;
            // A missing land is reported through ErrorReturn, unlike a land that exists but lacks
            // the actor, which simply returns false.
            if (!LookupLand<CClientLand>(rLandIdentity, ref pkLand))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return pkLand.IsExistSubscriber(rActor.Self);
        }
    }
}
