/*
 * Filters a content sequence into a list of units once, at construction, by sort type, by role
 * type, or by role type together with the limit flag. The list keeps the input order and is handed
 * out directly, so callers can change it.
 */
using System.Collections.Generic;

namespace ION.Simulation
{
    /// <summary>
    /// 클라이언트 유닛이 미리 정렬되어 있는 반복자
    /// </summary>
    public class CUnitIterator
    {
        private List<CClientUnit> m_ltUnit = new List<CClientUnit>();

        public CUnitIterator(IEnumerable<CSimulationObject> ltContent,
                            ION.Rule.UNIT_SORT_TYPE eSortType)
        {
            // The foreach casts every element to CClientUnit, so a non-unit in the sequence throws
            // InvalidCastException.
            foreach(CClientUnit rObject in ltContent)
            {
                if(eSortType != rObject.SortType)
                    continue;

                m_ltUnit.Add(rObject);
            }
        }

        public CUnitIterator(IEnumerable<CSimulationObject> ltContent,
                            ION.Rule.UNIT_ROLE_TYPE eRoleType)
        {
            foreach(CClientUnit rObject in ltContent)
            {
                if(eRoleType != rObject.RoleType)
                    continue;

                m_ltUnit.Add(rObject);
            }
        }

        public CUnitIterator(IEnumerable<CSimulationObject> ltContent,
                            ION.Rule.UNIT_ROLE_TYPE eRoleType,
                            bool bLimit)
        {
            foreach(CClientUnit rObject in ltContent)
            {
                // A unit is kept only when both conditions match: a matching role with IsLimit
                // true is skipped when bLimit is false.
                if((eRoleType != rObject.RoleType) || (rObject.IsLimit != bLimit))
                    continue;

                m_ltUnit.Add(rObject);
            }
        }

        public List<CClientUnit> UnitList { get { return m_ltUnit; } }

        public int Size { get { return m_ltUnit.Count; } }
    }
}
