using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event LTOC_CLIENT_ACCEPT (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_CLIENT_ACCEPT
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int nVersionCode;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxMagic;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_CLIENT_ACCEPT ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_CLIENT_MESSAGE (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_CLIENT_MESSAGE
    {
        public SYSTEM_MESSAGE_TYPE eMessageType;
        public SYSTEM_PROCESS_TYPE eProcessType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_CLIENT_MESSAGE ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_CLIENT_PING (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_CLIENT_PING
    {
        [MarshalAs( UnmanagedType.I8 )]
        public long lTick;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_CLIENT_PING ) ); }
        }
    }
}
