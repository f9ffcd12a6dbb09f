using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_AVATAR_ABILITY (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_ABILITY
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTAP;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTMP;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTDP;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTAR;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTER;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTCR;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTB;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTSD;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTPR;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTPF;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTCN;
        [MarshalAs( UnmanagedType.I4 )]
        public int nTCD;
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

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_ABILITY ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_ATTACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxKind;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64 )]
        public string strUser;
        public CONDITION_TYPE eConditionType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;
        public LIMIT_POINT sLp;
        [MarshalAs( UnmanagedType.I4 )]
        public int nKill;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxTeam;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bGuest;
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

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_CHAT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_CHAT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        public CHAT_TYPE eChatType;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_CHAT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_DETACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_DISCHARGE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_DISCHARGE
    {
        public LIMIT_POINT sEp;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCountdown;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_DISCHARGE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_DYNASHOT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_DYNASHOT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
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
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_DYNASHOT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_EMOTION (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_EMOTION
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxEmotion;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_EMOTION ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_EXPLORE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_EXPLORE
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxExploration;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_EXPLORE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_GAIN (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_GAIN
    {
        public LIMIT_POINT sXp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_GAIN ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_GROW (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_GROW
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_GROW ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_IMAGE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_IMAGE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strImageLink;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 16 )]
        public string strCountry;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_IMAGE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_KILL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_KILL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.I4 )]
        public int nKill;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_KILL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_LAND (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_LAND
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sEp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_LAND ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_LOOK (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_LOOK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idItem;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxItem;
        [MarshalAs( UnmanagedType.I4 )]
        public int nLevel;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_LOOK ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_MONEY (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_MONEY
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int uGem;
        [MarshalAs( UnmanagedType.I4 )]
        public int uGold;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_MONEY ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_PROMOTION (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_PROMOTION
    {
        public LIMIT_POINT sXp;
        public LIMIT_POINT sEp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_PROMOTION ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_PUBLISH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_PUBLISH
    {
        public LIMIT_POINT sEp;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_PUBLISH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_RESUME (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_RESUME
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_RESUME ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_REVIVAL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_REVIVAL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;
        public LIMIT_POINT sLp;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTAS;
        [MarshalAs( UnmanagedType.R4 )]
        public float fTDS;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_REVIVAL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_SPAWN (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_SPAWN
    {
        public LIMIT_POINT sCp;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        public CONDITION_TYPE eConditionType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;
        public LIMIT_POINT sLp;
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
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxTeam;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_SPAWN ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_SUSPEND (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_SUSPEND
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_SUSPEND ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_AVATAR_TELEPORT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_AVATAR_TELEPORT
    {
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_AVATAR_TELEPORT ) ); }
        }
    }
}
