using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOL_CLIENT_PING (client to lobby server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOL_CLIENT_PING
    {
        [MarshalAs( UnmanagedType.I8 )]
        public long lTick;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOL_CLIENT_PING ) ); }
        }
    }
}
