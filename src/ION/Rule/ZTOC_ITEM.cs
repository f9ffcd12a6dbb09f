using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_ITEM_ATTACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int nLevel;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bIdentify;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_AUTH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_AUTH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_AUTH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_CALL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_CALL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_CALL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_CREATE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_CREATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bIdentify;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_CREATE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_DELETE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_DELETE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_DELETE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_DETACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        public POINT_3D<float> pt3dLocation;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_DROP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_DROP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bIdentify;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_DROP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_EQUIP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_EQUIP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_EQUIP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_KEEP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_KEEP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bIdentify;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_KEEP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_LOOK (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_LOOK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        [MarshalAs( UnmanagedType.I4 )]
        public int nLevel;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_LOOK ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_NOTIFY (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_NOTIFY
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_NOTIFY ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_NUMBER (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_NUMBER
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_NUMBER ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_PICKUP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_PICKUP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_PICKUP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_PULL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_PULL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4 )]
        public uint[] aSocket;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_PULL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ITEM_STRIP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ITEM_STRIP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bReplace;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ITEM_STRIP ) ); }
        }
    }
}
