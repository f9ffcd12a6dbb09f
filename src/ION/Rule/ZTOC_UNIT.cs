using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_UNIT_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_UNIT_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idDynashot;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxAbility;
        public DURATION_SORT_TYPE eSortType;
        public DURANTION_ABILITY_TYPE eAbilityType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_UNIT_LOAD ) ); }
        }
    }
}
