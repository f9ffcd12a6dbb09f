using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The sign boards of the town's buildings: a drag of the land (the mouse through the Unity stand-in's Input, as
    /// the town's command controller reads it) shows them over the buildings whose role has one (ElpisCommandController.IsShowableNameCardUnit: the start land's
    /// houses and dungeon gate), the release takes them away.
    /// </summary>
    public class SignBoardTests
    {
        [Fact]
        public void DraggingTheLandShowsTheBuildingsSignBoardsUntilRelease()
        {
            GameClient.EnterTown();
            // Pressed on the town's ground, held and moved, then released.
            Assert.Equal(string.Empty, PlayerScene.Execute("drag Town(Clone)/Ground -96 -64", PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(2);
            string[] strNames = GameFacility.All.Where(f => f.SimulPlacementUnit != null && (f.SimulPlacementUnit.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE || f.SimulPlacementUnit.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_DUNGEON))
                .Select(f => UITableHelper.instance.GetUnitName(f.SimulPlacementUnit.ItemIndex)).OrderBy(s => s).ToArray();
            Assert.NotEmpty(strNames);
            Assert.Equal(strNames, Object.FindObjectsOfType<View_SignBoard>().Select(v => v.TextChat.text).OrderBy(s => s).ToArray());

            PlayerLoop.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<View_SignBoard>());
        }
    }
}
