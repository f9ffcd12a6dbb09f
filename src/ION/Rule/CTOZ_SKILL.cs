using System;
using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// Event CTOZ_SKILL_EFFECT (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_SKILL_EFFECT
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSkill;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_SKILL_EFFECT ) ); }
        }
    }

    /// <summary>
    /// Event CTOZ_SKILL_STATE (client to zone server), a fixed binary operand: sequential, no padding; strings are
    /// fixed UTF-16 fields, bools one byte.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct CTOZ_SKILL_STATE
    {
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSource;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idTarget;
        [MarshalAs( UnmanagedType.U8 )]
        public ulong idSkill;
        public SKILL_STATE eSkillState;
        public POINT_3D<float> pt3dSource;
        public POINT_3D<float> pt3dTarget;
        public POINT_3D<float> pt3dQuery;

        /// <summary>
        /// Bytes of the operand.
        /// </summary>
        public int Size
        {
            get { return Marshal.SizeOf( typeof( CTOZ_SKILL_STATE ) ); }
        }
    }
}
