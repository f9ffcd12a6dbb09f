/*
 * Five 32-bit team values laid out in declaration order with no padding (Pack = 1), forming a
 * fixed 20-byte block when marshalled.
 */
using System.Runtime.InteropServices;

namespace ION.Rule
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct TEAM_POINT
    {
        /// <summary>
        /// Each I4 field marshals as a four-byte signed integer, so nTeam1 sits at offset 0 and
        /// nTeam5 at offset 16.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int nTeam1;

        [MarshalAs(UnmanagedType.I4)]
        public int nTeam2;

        [MarshalAs(UnmanagedType.I4)] 
        public int nTeam3;

        [MarshalAs(UnmanagedType.I4)] 
        public int nTeam4;

        [MarshalAs(UnmanagedType.I4)] 
        public int nTeam5;
    }
}
