using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_CLIENT_ACCEPT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CLIENT_ACCEPT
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
            get { return Marshal.SizeOf( typeof( ZTOC_CLIENT_ACCEPT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_CLIENT_MESSAGE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CLIENT_MESSAGE
    {
        public SYSTEM_MESSAGE_TYPE eMessageType;
        public SYSTEM_PROCESS_TYPE eProcessType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CLIENT_MESSAGE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_CLIENT_NOTICE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CLIENT_NOTICE
    {
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CLIENT_NOTICE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_CLIENT_PING (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CLIENT_PING
    {
        [MarshalAs( UnmanagedType.I8 )]
        public long lTick;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CLIENT_PING ) ); }
        }
    }
}
