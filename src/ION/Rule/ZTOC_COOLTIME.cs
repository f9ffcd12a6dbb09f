using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_COOLTIME_ACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COOLTIME_ACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idCooltime;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxCooltime;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COOLTIME_ACTIVE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COOLTIME_INACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COOLTIME_INACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idCooltime;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COOLTIME_INACTIVE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COOLTIME_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COOLTIME_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idCooltime;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxCooltime;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COOLTIME_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COOLTIME_REACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COOLTIME_REACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idCooltime;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxCooltime;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COOLTIME_REACTIVE ) ); }
        }
    }
}
