/*
 * Snapshots a Hashtable of avatar data as a list in ascending key order by copying it into a
 * SortedList. The list is not updated when the table changes later, and DataList returns that same
 * list, not a copy.
 */
using System.Collections.Generic;
using System.Collections;

namespace ION.Share
{
    /// <summary>
    /// 배틀 아바타 데이터 반복자 구현.
    /// </summary>
    public class CAvatarDataIterator
    {
        List<CAvatarData> m_ltData = new List<CAvatarData>();

        public CAvatarDataIterator(Hashtable rData)
        {
            // sorted_list를 만들어 내부 자료 순서를 빌드.
            SortedList rOrder = new SortedList(rData);
            ION.Rule.CDebugRule.Assert(rOrder != null);

            foreach (DictionaryEntry dictData in rOrder)
            {
                m_ltData.Add(dictData.Value as CAvatarData);
            }
        }
        public List<CAvatarData> DataList
        {
            get { return m_ltData; }
        }
        public int Size
        {
            get { return m_ltData.Count; }
        }
    }
}
