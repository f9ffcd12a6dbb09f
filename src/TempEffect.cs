/*
 * Holds ready-made NodeFxUnit instances for one-off effects such as warps, level-ups, building
 * states and item pickups, each pairing an attach node with an effect path.
 */
using UnityEngine;
using System;

public class TempEffect
{
    public TempEffect()
    { }

    /// <summary>
    /// Static field initializers run once, when TempEffect is first touched, so each field is a
    /// single object shared by every caller. The fields are not readonly, so assigning one replaces
    /// it for all later readers.
    /// </summary>
    public static NodeFxUnit WarpStartEffect = new NodeFxUnit("Bip01 Root", "Common/sfx_common_teleport1");

    public static NodeFxUnit WarpBuildingEffect = new NodeFxUnit("Bip01 Root", "Common/sfx_common_teleport");

    public static NodeFxUnit ResurrectionEffect = new NodeFxUnit("Bip01 Root", "Common/sfx_common_revival1");

    public static NodeFxUnit LevelupEffect = new NodeFxUnit("Bip01 Root", "Common/sfx_common_LVUP");

    /// <summary>
    /// Lazy and Mastercrown attach to "Attach_NameCard" rather than to a bone like most entries
    /// here.
    /// </summary>
    public static NodeFxUnit Lazy = new NodeFxUnit("Attach_NameCard", "Common/sfx_common_lazy");

    public static NodeFxUnit LevelupHeadEffect = new NodeFxUnit("Bip01 Root", "Common/sfx_common_LVUPText");    

    public static NodeFxUnit projectile = new NodeFxUnit("Bip01 a4", "CommonForSkill/sfx_skill_fireballloop");

    /// <summary>
    /// GetGold, GetGem and most pickup fields below leave the node name empty, the same pattern
    /// DropItemGetEffect uses.
    /// </summary>
    public static NodeFxUnit GetGold = new NodeFxUnit(String.Empty, "Common/get_gold");

    public static NodeFxUnit GetGem = new NodeFxUnit(String.Empty, "Common/get_gem");

    public static NodeFxUnit MobRegen = new NodeFxUnit("Bip01 Root", "Common/mon_regen");

    public static NodeFxUnit BuildComplete = new NodeFxUnit("Attach_BuildEffect", "Common/common_build_complete");

    /// <summary>
    /// Shares its effect path with WarpBuildingEffect but attaches to "Attach_BuildEffect" instead
    /// of "Bip01 Root".
    /// </summary>
    public static NodeFxUnit BuildingUpgradeStart = new NodeFxUnit("Attach_BuildEffect", "Common/sfx_common_teleport");

    public static NodeFxUnit BuildingUpgrading = new NodeFxUnit("Attach_BuildEffect", "Common/build_upgrade_1");

    public static NodeFxUnit TimeLimitUnitActive = new NodeFxUnit("Attach_BuildEffect", "Common/build_buff_1");

    public static NodeFxUnit Mastercrown = new NodeFxUnit("Attach_NameCard", "Common/sfx_common_mastercrown");

    #region Get item fx

    /// <summary>
    /// HPRecovery and MPRecovery are the only entries in this region with a bone node; the rest use
    /// an empty one.
    /// </summary>
    public static NodeFxUnit HPRecovery = new NodeFxUnit("Bip01 Root", "Common/sfx_common_hp1");

    public static NodeFxUnit MPRecovery = new NodeFxUnit("Bip01 Root", "Common/sfx_common_mp1");

    public static NodeFxUnit GetAcc = new NodeFxUnit(String.Empty, "Common/sfx_common_getAcc");

    public static NodeFxUnit GetAttack = new NodeFxUnit(String.Empty, "Common/sfx_common_getAttack");

    public static NodeFxUnit GetDefence = new NodeFxUnit(String.Empty, "Common/sfx_common_getDefence");

    public static NodeFxUnit GetInchant = new NodeFxUnit(String.Empty, "Common/sfx_common_getInchant");

    public static NodeFxUnit GetMaterial = new NodeFxUnit(String.Empty, "Common/sfx_common_getMaterial");

    public static NodeFxUnit GetDoco = new NodeFxUnit(String.Empty, "Common/sfx_common_getDoco");

    public static NodeFxUnit GetCrystal1 = new NodeFxUnit(String.Empty, "Common/sfx_common_getCrystal1");

    public static NodeFxUnit GetPotion1 = new NodeFxUnit(String.Empty, "Common/sfx_common_getPotion1");

    #endregion
}
