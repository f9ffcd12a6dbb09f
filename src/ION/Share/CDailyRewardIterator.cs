/*
 * Takes a snapshot of a table's entries at construction, sorted by key, into a list. Later changes
 * to the source table do not reach it.
 */
namespace ION.Share {
    using System.Collections;
    using System.Collections.Generic;

    using ION.Rule;
    using ION.Engine;

    public class CDailyRewardIterator {

        // Variables in class declaration
        private List<CDailyReward> m_ltData = new List<CDailyReward>();

        // Class Constructor
        public CDailyRewardIterator(Hashtable rData) {

            // SortedList orders the entries by key with the default comparer, so uint keys from
            // CDailyRewardTable come out in ascending index order: keys 3, 1, 2 give rewards 1, 2,
            // 3.
            SortedList rSortedList = new SortedList(rData);
            CDebugRule.Assert("CDailyRewardIterator(rSortedList != null)", rSortedList != null);
            foreach (DictionaryEntry rEntry in rSortedList) {
                m_ltData.Add(rEntry.Value as CDailyReward);
            }
        }

        /// <summary>
        /// Returns the backing list itself, so a caller that changes it changes this iterator.
        /// </summary>
        public List<CDailyReward> DataList {

            get {
                return m_ltData;
            }
        }

        public int Size {
            get {
                return m_ltData.Count;
            }
        }

    } // endclass CDailyRewardIterator

} // endnamespace ION.Share
