using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_MOB_AGGRESSIVE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_AGGRESSIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uHp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_AGGRESSIVE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_AGRO (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_AGRO
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_AGRO ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_ATTACH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_DYNASHOT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_DYNASHOT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_DYNASHOT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_RETARGET (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_RETARGET
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_RETARGET ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_TALK (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_TALK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.R4 )]
        public float fRate;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxGroup;
        [MarshalAs( UnmanagedType.I4 )]
        public int nListIndex;
        [MarshalAs( UnmanagedType.R4 )]
        public float fRemainTime;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_TALK ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MOB_WANDER (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MOB_WANDER
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idOwner;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MOB_WANDER ) ); }
        }
    }
}
