using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_FRIEND_AGREE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_AGREE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_AGREE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_ATTACH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_ATTACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_ATTACH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_CALL (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_CALL
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_CALL ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_DETACH (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_DETACH
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_DETACH ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_DISOWN (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_DISOWN
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idFriend;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_DISOWN ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_JOIN (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_JOIN
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idArea;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_JOIN ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_PROFILE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_PROFILE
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
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_PROFILE ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_REJECT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_REJECT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idAvatar;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
        public string strNickname;
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
        public string strMessage;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_REJECT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_FRIEND_REQUEST (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_FRIEND_REQUEST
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
            get { return Marshal.SizeOf( typeof( CTOZ_FRIEND_REQUEST ) ); }
        }
    }
}
