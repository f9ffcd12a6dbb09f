using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_COMBAT_ATTACK (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_ATTACK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dPoint;
        [MarshalAs( UnmanagedType.I4 )]
        public int uAttackType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uDamage;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bCritical;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_ATTACK ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COMBAT_DAMAGE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_DAMAGE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bBlock;
        public DAMAGE_TYPE eDamageType;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bCritical;
        [MarshalAs( UnmanagedType.I4 )]
        public int uDamage;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bPiercing;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bReduce;
        public LIMIT_POINT sHp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_DAMAGE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COMBAT_DEATH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_DEATH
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
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_DEATH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COMBAT_DEFENCE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_DEFENCE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public DEFENCE_TYPE eDefenceType;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_DEFENCE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COMBAT_ERROR (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_ERROR
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idGhost;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_ERROR ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_COMBAT_TARGET (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_COMBAT_TARGET
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_COMBAT_TARGET ) ); }
        }
    }
}
