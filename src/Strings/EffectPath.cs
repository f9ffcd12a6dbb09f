namespace Strings
{
    /// <summary>
    /// Constant resource paths for effects, cursors and decals, built into callers at compile time.
    /// </summary>
    public static class EffectPath
    {
        public const string DamageEffect = "Effects/Common/sfx_common_damage1";
        public const string MovePoint = "Effects/Common/sfx_common_movepoint";
        public const string BlueCursor = "Effects/Common/cursor_1";
        public const string RedCursor = "Effects/Common/cursor_2";

        public const string Decal_Shadow_Human = "Effects/Common/sfx_common_decalshadow";
        /// <summary>
        /// Holds the same path as Decal_Shadow_Human, so both names give one identical string.
        /// </summary>
        public const string Decal_Shadow_Mob1 = "Effects/Common/sfx_common_decalshadow";
        public const string Facility_Event = "Effects/Common/Facility_Event";
        public const string Boss_Event = "Effects/Common/Event_Camera1";
        public const string Class_Up = "Effects/Common/class_up";

        /// <summary>
        /// The only entry outside Effects/Common, placed under Effects/Keeper.
        /// </summary>
        public const string KeeperLaser = "Effects/Keeper/LazerBlade";
    }
}
