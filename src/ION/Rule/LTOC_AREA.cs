using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event LTOC_AREA_CHANNEL (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_AREA_CHANNEL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxChannel;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.U4 )]
        public uint dwAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxPort;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_AREA_CHANNEL ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_AREA_FRIEND (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_AREA_FRIEND
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.I4 )]
        public int nSeat;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxKind;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.U4 )]
        public uint dwAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxPort;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_AREA_FRIEND ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_AREA_JOIN (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_AREA_JOIN
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint dwAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxPort;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_AREA_JOIN ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_AREA_READY (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_AREA_READY
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxChannel;
        [MarshalAs( UnmanagedType.U4 )]
        public uint dwAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxPort;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bSecret;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_AREA_READY ) ); }
        }
    }

    /// <summary>
    /// Event LTOC_AREA_SEARCH (lobby server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LTOC_AREA_SEARCH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxKind;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( LTOC_AREA_SEARCH ) ); }
        }
    }
}
