using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_FRIEND_AGREE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_AGREE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idPrevArea;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idNextArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxStage;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_AGREE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_ATTACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_CALL (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_CALL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idBeckoner;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_CALL ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_DETACH (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_DISOWN (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_DISOWN
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_DISOWN ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_JOIN (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_JOIN
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxStage;
        public POINT_3D<float> pt3dLocation;
        [MarshalAs( UnmanagedType.R4 )]
        public float fDirection;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_JOIN ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_NOTIFY (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_NOTIFY
    {
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_NOTIFY ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_PROFILE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_PROFILE
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64 )]
        public string strUser;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 16 )]
        public string strCountry;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strMacAddress;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.U2 )]
        public char cPlatform;
        [MarshalAs( UnmanagedType.U2 )]
        public char cGender;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bGuest;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_PROFILE ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_REJECT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_REJECT
    {
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_REJECT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_REQUEST (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_REQUEST
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint pkAccount;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64 )]
        public string strUser;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 16 )]
        public string strCountry;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strMacAddress;
        public FRIEND_STATE_TYPE eStateType;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.U2 )]
        public char cPlatform;
        [MarshalAs( UnmanagedType.U2 )]
        public char cGender;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bGuest;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_REQUEST ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_RESULT (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_RESULT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;
        [MarshalAs( UnmanagedType.I1 )]
        public bool bResult;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_RESULT ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_FRIEND_STATE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_FRIEND_STATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_FRIEND_STATE ) ); }
        }
    }
}
