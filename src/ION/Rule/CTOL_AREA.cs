using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOL_AREA_EXPLORE (client to lobby server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOL_AREA_EXPLORE
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int nVersionCode;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bSecret;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOL_AREA_EXPLORE ) ); }
        }
    }

    /// <summary>
    /// Event CTOL_AREA_FRIEND (client to lobby server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOL_AREA_FRIEND
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOL_AREA_FRIEND ) ); }
        }
    }

    /// <summary>
    /// Event CTOL_AREA_VERIFY (client to lobby server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOL_AREA_VERIFY
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOL_AREA_VERIFY ) ); }
        }
    }
}
