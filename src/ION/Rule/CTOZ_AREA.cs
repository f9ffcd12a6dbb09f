using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_AREA_CHEST (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_CHEST
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_CHEST ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_CLOSE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_CLOSE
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
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_CLOSE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_COMPLETE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_COMPLETE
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
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_COMPLETE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_ENTER (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_ENTER
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int nVersionCode;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U2 )]
        public ushort pkShard;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_ENTER ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_LEAVE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_LEAVE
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
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_LEAVE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_NEXT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_NEXT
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
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_NEXT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_OPEN (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_OPEN
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int nVersionCode;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxChannel;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bSecret;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_OPEN ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_REFLECT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_REFLECT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxStage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_REFLECT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_REPOSITION (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_REPOSITION
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_REPOSITION ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_REWARD (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_REWARD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_REWARD ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AREA_START (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AREA_START
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AREA_START ) ); }
        }
    }
}
