using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_ITEM_AUTH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_AUTH
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        public MONEY_TYPE eMoneyType;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_AUTH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_BUY (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_BUY
    {
        public MONEY_TYPE eMoneyType;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        [MarshalAs( UnmanagedType.I4 )]
        public int nNumber;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_BUY ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_CALL (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_CALL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        public POINT_3D<float> pt3dLocation;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_CALL ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_DROP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_DROP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        public POINT_3D<float> pt3dLocation;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_DROP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_EQUIP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_EQUIP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_EQUIP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_MERGE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_MERGE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_MERGE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_PICKUP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_PICKUP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        public POINT_3D<float> pt3dLocation;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_PICKUP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_SELL (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_SELL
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
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_SELL ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_STRIP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_STRIP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_STRIP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_ITEM_USE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_ITEM_USE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_ITEM_USE ) ); }
        }
    }
}
