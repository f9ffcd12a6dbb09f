namespace Strings
{
    /// <summary>
    /// Constant resource paths for components, props, effects and hero objects, taken from several
    /// folders. As const values, each string is built into its callers at compile time, so a change
    /// needs those callers rebuilt.
    /// </summary>
    public static class ComponentPath
    {
        /// <summary>
        /// Used exactly as spelled; resolving it depends on the name matching character for
        /// character.
        /// </summary>
        public const string CameraPivot = "_DontBundle/Component/CameraPoivot";
        public const string EmptyGameObject = "_DontBundle/Component/EmptyGameObject";

        public const string Facility_Plane = "Background/Props/arrange_plane";
        public const string Block_Extend_Select = "Background/Props/Tile_Extend_Select";
        public const string Block_Grid = "Background/Props/Tile_Extend";
        public const string Cloud = "Effects/Common/sfx_common_cloud";

        public const string DeathStone = "Characters/Hero/DeathStone";
        public const string Ghost = "Characters/Hero/PC_ghost";

        public const string DragonShadow = "Effects/Common/Dragon_Shadow";
    }
}
