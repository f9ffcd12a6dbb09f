using System.Runtime.InteropServices;

namespace ION.Rule
{
    /// <summary>
    /// A point with its cap (Xp, Hp, Mp, ...): uMaximum then uCurrent, two 4-byte ints with no
    /// padding, as the zone events carry it.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    public struct LIMIT_POINT
    {
        [MarshalAs( UnmanagedType.I4 )]
        public int uMaximum;
        [MarshalAs( UnmanagedType.I4 )]
        public int uCurrent;
    }
}
