using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The sign boards of the town's buildings: a drag of the land (the mouse through the Unity stand-in's Input, as
    /// the town's command controller reads it) shows them over the buildings, the release takes them away.
    /// </summary>
    public class SignBoardTests
    {
        [Fact]
        public void DraggingTheLandShowsTheBuildingsSignBoardsUntilRelease()
        {
            GameClient.EnterTown();
            // The town map's ground (its mesh and collider are the level's content, not written): a flat box on the
            // ground layer under the town, for the controller's rays to find the land.
            GameObject goGround = new GameObject("Ground");
            goGround.layer = LayerMask.NameToLayer("Ground");
            goGround.tag = "Ground";
            BoxCollider rGround = goGround.AddComponent<BoxCollider>();
            rGround.center = new Vector3(0f, -0.5f, 0f);
            rGround.size = new Vector3(2000f, 1f, 2000f);

            // Pressed mid-screen, held and moved, then released.
            PlayerLoop.QueueMouseDrag(new Vector2(Screen.width * .5f, Screen.height * .5f), new Vector2(Screen.width * .4f, Screen.height * .4f));
            PlayerLoop.RunFrames(2);
            string[] strNames = GameFacility.All.Where(f => f.SimulPlacementUnit != null && f.SimulPlacementUnit.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE)
                .Select(f => UITableHelper.instance.GetUnitName(f.SimulPlacementUnit.ItemIndex)).OrderBy(s => s).ToArray();
            Assert.NotEmpty(strNames);
            Assert.Equal(strNames, Object.FindObjectsOfType<View_SignBoard>().Select(v => v.TextChat.text).OrderBy(s => s).ToArray());

            PlayerLoop.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<View_SignBoard>());
            Object.Destroy(goGround);
        }
    }
}
