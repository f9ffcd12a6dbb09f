/*
 * Keeps a component's data tables in a hashtable keyed by TABLE_TYPE, with at most one table per
 * type. AddTable, DeleteTable and LookupTable each check IsExistTable first and report a misuse
 * through CDebugRule.ErrorReturn with the type name, and ShutDown empties the registry. The
 * lifecycle methods simply succeed by default, leaving derived components to override them.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CBaseShareComponent : IComponent
    {
        // Member Variables
        private Hashtable m_mapTable = new Hashtable();


        // Constructor
        public CBaseShareComponent() { }


        // Function
        public virtual bool StartUp() { return true; }
        public virtual void ShutDown()
        {
            // Only the registry is emptied; the table objects themselves are not told to shut
            // down.
            m_mapTable.Clear();
        }

        public virtual bool Execute(CInstruction rInstruction) { return true; }
        public virtual bool Update(ION.Engine.CShareTimer rTimer) { return true; }

        public bool AddTable(TABLE_TYPE eTableType, ITable rTable)
        {
            if(IsExistTable(eTableType))
            {
                return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }

            m_mapTable.Add(eTableType, rTable);
            return true;
        }

        public bool DeleteTable(TABLE_TYPE eTableType)
        {
            if(false == IsExistTable(eTableType))
            {
                return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }

            m_mapTable.Remove(eTableType);
            return true;
        }

        public bool LookupTable<T>(TABLE_TYPE eTableType, ref T rTable)
        {
            if(false == IsExistTable(eTableType))
            {
                return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }

            // The cast throws InvalidCastException when T does not match the stored table's type;
            // for a missing type rTable is left unchanged.
            rTable = (T)m_mapTable[eTableType];
            return true;
        }

        public bool IsExistTable(TABLE_TYPE eTableType)
        {
            return m_mapTable.ContainsKey(eTableType);
        }
    }

    public class CShareException : Exception
    {
        public CShareException(string strMessage)
        : base(strMessage)
        { }

        /// <summary>
        /// Appends the order after a dash, e.g. ("Load failed", 3) gives "Load failed - 3".
        /// </summary>
        public CShareException(string strMessage, int nOrder)
        : base(String.Format("{0} - {1}", strMessage, nOrder))
        { }
    }
}
