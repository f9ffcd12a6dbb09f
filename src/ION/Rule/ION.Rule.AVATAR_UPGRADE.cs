using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// An avatar's next promotion: the kind it becomes (idxNext) and its seat.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct AVATAR_UPGRADE
    {
        [MarshalAs( UnmanagedType.U4 )]
        public uint idxNext;
        [MarshalAs( UnmanagedType.I4 )]
        public int nSeat;
    }
}
