using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_PVP_INFO (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_PVP_INFO
    {
        public TEAM_POINT aTeamPoint;
        public ARENA_TARGET_UNIT_STATE eState;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTeamCount;
        [MarshalAs( UnmanagedType.I4 )]
        public int nWinTeam;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_PVP_INFO ) ); }
        }
    }
}
