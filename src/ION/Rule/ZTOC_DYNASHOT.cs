using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_DYNASHOT_ACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_DYNASHOT_ACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idCaster;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idDynashot;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxAbility;
        public DURATION_SORT_TYPE eSortType;
        public DURANTION_ABILITY_TYPE eAbilityType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_DYNASHOT_ACTIVE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_DYNASHOT_INACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_DYNASHOT_INACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idDynashot;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_DYNASHOT_INACTIVE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_DYNASHOT_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_DYNASHOT_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idDynashot;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxAbility;
        public DURATION_SORT_TYPE eSortType;
        public DURANTION_ABILITY_TYPE eAbilityType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_DYNASHOT_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_DYNASHOT_REACTIVE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_DYNASHOT_REACTIVE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idDynashot;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_DYNASHOT_REACTIVE ) ); }
        }
    }
}
