using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event ZTOC_SKILL_LOAD (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_SKILL_LOAD
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSkill;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxSkill;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_SKILL_LOAD ) ); }
        }
    }

    /// <summary>
    /// Event ZTOC_SKILL_STATE (zone server to client), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct ZTOC_SKILL_STATE
    {
        public SKILL_RESULT eSkillResult;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSkill;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public SKILL_STATE eSkillState;
        [MarshalAs( UnmanagedType.R4 )]
        public float fQueryMaxRange;
        [MarshalAs( UnmanagedType.R4 )]
        public float fQueryMinRange;
        public POINT_3D<float> pt3dSource;
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxSkill;
        [MarshalAs( UnmanagedType.I4 )]
        public int uLevel;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( ZTOC_SKILL_STATE ) ); }
        }
    }
}
