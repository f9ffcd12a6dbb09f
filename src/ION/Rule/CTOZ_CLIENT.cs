using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_CLIENT_PING (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_CLIENT_PING
    {
        [MarshalAs( UnmanagedType.I8 )]
        public long lTick;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_CLIENT_PING ) ); }
        }
    }
}
