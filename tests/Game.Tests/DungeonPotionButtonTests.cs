using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Potions drunk from the dungeon page's potion button (View_Dungeon_PotionButton):
    /// the quick button's potion (30001) tapped; each use takes one from the land's stack and gives the hero its health back.
    /// At full health the quick button refuses with the client's message; a stack used up is deleted (ZTOC_ITEM_DELETE),
    /// so the next tap says the potion is not owned.
    /// </summary>
    public class DungeonPotionButtonTests
    {
        [Fact]
        public void EachTapOnThePotionHealsTheHeroAndTakesOneFromTheStack()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            const uint POTION = 30001;
            // Two potions bought as the town's shop sends it.
            CClientItem rPotion = DungeonPlayer.Buy(POTION, 2);

            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientAvatar rHero = rSim.Hero;
            const string PART = DungeonPlayer.Page + "/Dlg_DungeonMain/PotionPart";
            // The quick potion button at full health: the client's own refusal, its system message.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PART + " OnClick_UsePotion", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410010013u) + "\""), 5f));
            Assert.Equal(2, rPotion.Number);

            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            for (int nLeft = 1; nLeft >= 0; --nLeft)
            {
                // A mob's blow as the actor that runs its AI sends it.
                int nHp = rHero.Hp.Current;
                Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < nHp, 5f));

                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PART + " OnClick_UsePotion", PlayerLoop.RunFrames));
                Assert.True(GameClient.RunUntil(() => rHero.Hp.Current == rHero.Hp.Maximum, 5f));
                if (nLeft > 0)
                {
                    Assert.True(GameClient.RunUntil(() => rPotion.Number == nLeft && PlayerScene.Screen().Contains(PART + "/Number \"" + nLeft + "\""), 5f));
                }
            }
            // The spent stack is gone from the land: the next tap is the client's own "not owned".
            Assert.True(GameClient.RunUntil(() => !rSim.Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.ItemIndex == POTION), 5f));
            int nFull = rHero.Hp.Current;
            Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
            Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < nFull, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PART + " OnClick_UsePotion", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"You have no Small Potion.\""), 5f));
        }
    }

    /// <summary>
    /// With no stack of the quick button's potion the client says it is not owned (410010007, the item's name).
    /// A class of its own: a fresh client does not log in again once a test has left it in a dungeon.
    /// </summary>
    public class DungeonPotionNotOwnedTests
    {
        [Fact]
        public void WithNoStackOfThePotionTheButtonSaysItIsNotOwned()
        {
            GameClient.EnterTown();
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientAvatar rHero = DungeonPlayer.Simulation.Hero;
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            Assert.True(DungeonPlayer.Simulation.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
            Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < rHero.Hp.Maximum, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/PotionPart OnClick_UsePotion", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"You have no Small Potion.\""), 5f));
        }
    }
}
