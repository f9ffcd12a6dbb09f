/*
 * Holds an ordered list of kind indices, exposed as the same mutable list for callers to fill.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
    public class CSeriesData
    {
        // member data
        private List<UInt32> m_ltKind = new List<uint>();

        //  constructor
        public CSeriesData()
        {
        }

        // property
        public List<UInt32> KindList { get { return m_ltKind; } }
    }
}
