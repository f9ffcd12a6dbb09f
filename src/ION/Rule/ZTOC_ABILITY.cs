using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_ABILITY_ARMOR (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_ARMOR
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int nTDP;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_ARMOR ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_CP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_CP
    {
        public LIMIT_POINT sCp;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_CP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_DURATION (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_DURATION
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        public LIMIT_POINT sHp;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTDS;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_DURATION ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_EP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_EP
    {
        public LIMIT_POINT sEp;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_EP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_HP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_HP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        public LIMIT_POINT sHp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_HP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_LP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_LP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        public LIMIT_POINT sLp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_LP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_MASTERY (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_MASTERY
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        public LIMIT_POINT sHp;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTDS;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_MASTERY ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_MP (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_MP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        public LIMIT_POINT sMp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_MP ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_SPEED (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_SPEED
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idActor;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTDS;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_SPEED ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_ABILITY_WEAPON (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_ABILITY_WEAPON
    {
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTAP;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTMP;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_ABILITY_WEAPON ) ); }
        }
    }
}
