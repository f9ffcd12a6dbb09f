using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_COMBAT_ATTACK (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_COMBAT_ATTACK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dSource;
        [MarshalAs( UnmanagedType.U4 )]
        public uint uAttackType;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;
        [MarshalAs( UnmanagedType.R4 )]
        public float fAttackerRadius;
        [MarshalAs( UnmanagedType.R4 )]
        public float fAttackSpeed;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_COMBAT_ATTACK ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_COMBAT_DAMAGE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_COMBAT_DAMAGE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U4 )]
        public uint uAttackType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_COMBAT_DAMAGE ) ); }
        }
    }
}
