using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_AREA_CALL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_CALL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idBeckoner;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint dwAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort idxPort;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_CALL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_CLEAR (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_CLEAR
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_CLEAR ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_ENTER (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_ENTER
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxStage;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bMaster;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxKind;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_ENTER ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_LEAVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_LEAVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_LEAVE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_NEXT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_NEXT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxStage;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_NEXT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_REFLECT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_REFLECT
    {

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_REFLECT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_RESULT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_RESULT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMaster;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_RESULT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AREA_START (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AREA_START
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AREA_START ) ); }
        }
    }
}
