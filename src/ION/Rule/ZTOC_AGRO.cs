using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_AGRO_ATTACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AGRO_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idEnemy;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uAgro;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AGRO_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AGRO_DETACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AGRO_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idEnemy;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AGRO_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AGRO_UPDATE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AGRO_UPDATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idEnemy;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uAgro;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AGRO_UPDATE ) ); }
        }
    }
}
