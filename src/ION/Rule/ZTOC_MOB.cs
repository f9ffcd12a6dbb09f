using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_MOB_AGRO (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_AGRO
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idEnemy;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uAgro;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_AGRO ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_ATTACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxKind;
        public CONDITION_TYPE eConditionType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sHp;
        public POINT_3D<float> pt3dSource;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTOS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTDS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAD;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTCC;
        public POINT_3D<float> pt3dRespawn;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxTeam;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idManager;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bAppear;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_DETACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_DYNASHOT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_DYNASHOT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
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
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_DYNASHOT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_MANAGER (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_MANAGER
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idOwner;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_MANAGER ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_RETARGET (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_RETARGET
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_RETARGET ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_MOB_TALK (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_TALK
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
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_TALK ) ); }
        }

        /// <summary>
        /// Reads the talk from the raw event: the operand is the last Size bytes of aBuffer, in
        /// the field order above (the order of CTOZ_MOB_TALK, which the server relays).
        /// </summary>
        public void Deserialize(byte[] aBuffer)
        {
            int nOffset = aBuffer.Length - Size;
            CDebugRule.Assert( nOffset >= 0 );

            idMob = BitConverter.ToUInt64( aBuffer, nOffset );
            nOffset += sizeof( ulong );
            fRate = BitConverter.ToSingle( aBuffer, nOffset );
            nOffset += sizeof( float );
            idxGroup = BitConverter.ToUInt32( aBuffer, nOffset );
            nOffset += sizeof( uint );
            nListIndex = BitConverter.ToInt32( aBuffer, nOffset );
            nOffset += sizeof( int );
            fRemainTime = BitConverter.ToSingle( aBuffer, nOffset );
        }
    }


    /// <summary>
    /// Event ZTOC_MOB_WANDER (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_MOB_WANDER
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idOwner;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idMob;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_MOB_WANDER ) ); }
        }
    }
}
