using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_AVATAR_ABILITY (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_ABILITY
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_ABILITY ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_ATTACH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_CHARGE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_CHARGE
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int uEp;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_CHARGE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_CHAT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_CHAT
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
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_CHAT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_DYNASHOT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_DYNASHOT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_DYNASHOT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_EMOTION (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_EMOTION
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
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_EMOTION ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_FIGHT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_FIGHT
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
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_FIGHT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_HELP (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_HELP
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.I4 )]
        public int uGem;
        [MarshalAs( UnmanagedType.I4 )]
        public int uGold;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_HELP ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_IMAGE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_IMAGE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_IMAGE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_LOOK (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_LOOK
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_LOOK ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_MONEY (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_MONEY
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
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_MONEY ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_PUBLISH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_PUBLISH
    {
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64 )]
        public string strUser;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 16 )]
        public string strCountry;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strImageLink;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strMacAddress;
        [MarshalAs( UnmanagedType.U2 )]
        public char cPlatform;
        [MarshalAs( UnmanagedType.U2 )]
        public char cGender;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bGuest;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bInvitation;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_PUBLISH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_REVIVAL (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_REVIVAL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.I4 )]
        public int uGem;
        [MarshalAs( UnmanagedType.I4 )]
        public int uGold;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_REVIVAL ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_AVATAR_SKILL (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_AVATAR_SKILL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSkill;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_AVATAR_SKILL ) ); }
        }
    }
}
