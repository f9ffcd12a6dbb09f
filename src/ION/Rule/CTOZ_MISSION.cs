using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_MISSION_ITEM (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MISSION_ITEM
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMission;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxMission;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxGoal;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MISSION_ITEM ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MISSION_RELOAD (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MISSION_RELOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMission;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxMission;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MISSION_RELOAD ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_MISSION_REWARD (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_MISSION_REWARD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMission;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxMission;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_MISSION_REWARD ) ); }
        }
    }
}
