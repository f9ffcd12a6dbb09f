using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_CHEST_GAIN (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CHEST_GAIN
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idChest;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CHEST_GAIN ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_CHEST_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CHEST_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idChest;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CHEST_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_CHEST_TEAR (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_CHEST_TEAR
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idChest;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_CHEST_TEAR ) ); }
        }
    }
}
