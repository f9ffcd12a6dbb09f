/*
 * Maps step numbers to CForgeWork entries for one grade; AddData rejects a step that is already
 * present, and LookupData returns false for an unknown step.
 */
namespace ION.Share
{
    /// <summary>
    /// 대장간 등급별 데이터 입니다.
    /// </summary>
    public class CForgeWorkGrade
    {
        /// <summary>
        /// Keys are boxed uint steps, and Hashtable matches boxed values only when their types
        /// agree, so keeping both methods' parameters as uint keeps lookups hitting.
        /// </summary>
        System.Collections.Hashtable m_mapData = new System.Collections.Hashtable();


        public CForgeWorkGrade()
        {
        }
        /// <summary>
        /// 데이터를 추가 합니다.
        /// </summary>
        public bool AddData(uint idxStep, CForgeWork rForgeWork)
        {
            if (m_mapData.ContainsKey(idxStep))
            {
                return false;
            }

            m_mapData.Add(idxStep, rForgeWork);

            return true;
        }
        /// <summary>
        /// 단계에 따른 데이터를 찾습니다.
        /// </summary>
        public bool LookupData(uint idxStep, ref CForgeWork rForgeWork)
        {
            if (!m_mapData.ContainsKey(idxStep))
            {
                return false;
            }
            rForgeWork = (CForgeWork)m_mapData[idxStep];

            return true;
        }
    }

}
