/*
 * Holds enemies as content, can overwrite every enemy's Agro with one fixed value, and hands out
 * CEnemyIterator snapshots that copy the content into a list.
 */
using System.Collections.Generic;
using ION.Rule;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientEnemyInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientEnemyInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.ENEMY);
        }

        #endregion

        #region ( Member Method )

        public CEnemyIterator Iterator()
        {
            return new CEnemyIterator(IterateContent());
        }

        public bool ClearAgro()
        {
            foreach (CClientEnemy pkEnemy in IterateContent())
            {
                pkEnemy.Agro = 99999999;
            }
            return true;
        }

        #endregion
    }

    public class CEnemyIterator
    {
        private List<CClientEnemy> m_ltEnemy = new List<CClientEnemy>();

        /// <summary>
        /// Copies the content once at construction, so later inventory changes are not seen. Each
        /// entry is cast to CClientEnemy, which throws for any other type.
        /// </summary>
        public CEnemyIterator(IEnumerable<CSimulationObject> ltContent)
        {
            foreach (CClientEnemy pkEnemy in ltContent)
                m_ltEnemy.Add(pkEnemy);
        }

        /// <summary>
        /// Returns the internal list itself, so callers can change it.
        /// </summary>
        public List<CClientEnemy> EnemyList { get { return m_ltEnemy; } }
        public int Size { get { return m_ltEnemy.Count; } }
    }
}
