using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_MOVE_ERROR (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOVE_ERROR
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idGhost;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOVE_ERROR ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOVE_POINT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOVE_POINT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        public MOVE_TYPE eMoveType;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOVE_POINT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOVE_STOP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOVE_STOP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        public POINT_3D<float> pt3dSource;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOVE_STOP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOVE_TARGET (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOVE_TARGET
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        public MOVE_TYPE eMoveType;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOVE_TARGET ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOVE_UPDATE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOVE_UPDATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOVE_UPDATE ) ); }
        }
    }
}
