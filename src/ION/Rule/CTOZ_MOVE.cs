using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_MOVE_POINT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOVE_POINT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;
        public MOVE_TYPE eMoveType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOVE_POINT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOVE_STOP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOVE_STOP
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
            get { return Marshal.SizeOf( typeof( CTOZ_MOVE_STOP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOVE_TARGET (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOVE_TARGET
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;
        public MOVE_TYPE eMoveType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOVE_TARGET ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOVE_UPDATE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOVE_UPDATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        public MOVE_TYPE eMoveType;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOVE_UPDATE ) ); }
        }
    }
}
