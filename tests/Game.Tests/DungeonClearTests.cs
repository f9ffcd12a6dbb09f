using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// An area fought to its end: the last mob's death clears it and keeps a chest for the hero; the
    /// dungeon page opens its clear popup (Dlg_Popup_DungeonAreaClear), whose clip's end asks for the
    /// next stage; the area is done, its result opens the reward popup (View_Popup_DungeonReward),
    /// which takes the area's reward (gold, experience, item; the land grows by it) and opens the chest (a gacha item) into an item of the land, its box
    /// effect (Dlg_DungeonBoxEffect) queued.
    /// </summary>
    public class DungeonClearTests
    {
        [Fact]
        public void TheLastDeathClearsTheAreaAndItsRewardPaysAndOpensTheChest()
        {
            GameClient.EnterTown();
            // The dungeon's second area (the entry test takes the first).
            List<CClientActor> ltMob = DungeonPlayer.Enter(202);
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            CClientAvatar rHero = rSim.Hero;
            CClientArea rArea = rSim.Area;
            Assert.Equal(202u, rArea.AreaIndex);
            int nGold = rSim.Land.Money.Gold;
            int nItem = rSim.Land.ItemInventory.SizeContent();
            // The land a point short of its next level: the area's experience grows it.
            int nLevel = rSim.Land.Level;
            lock (Server.Program.World.SyncRoot) { SocialScene.Me.nXp = SocialScene.Me.nXpMaximum - 1; }

            DungeonPlayer.Kill(ltMob);
            MyUIUnitBase rClear = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Popup_DungeonClear, ref rClear));
            Assert.True(GameClient.RunUntil(() => rClear.IsShow && rArea.GachaInventory.SizeContent() == 1, 5f));

            // The popup's clip ends by itself and asks for the next stage.
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_Popup_DungeonReward>() != null, 5f));
            // The area's reward (its table's gold, experience and item) and the chest's item.
            ION.Share.CDungeonRewardTable rTable = null;
            ION.Share.CDungeonReward rReward = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable(TABLE_TYPE.DUNGEON_REWARD, ref rTable) && rTable.LookupData(202, ref rReward));
            Assert.True(GameClient.RunUntil(() => rSim.Land.ItemInventory.SizeContent() == nItem + 2, 5f));
            Assert.Equal(nGold + rReward.Gold, rSim.Land.Money.Gold);
            Assert.Equal(rReward.Xp, rHero.Xp.Current);
            Assert.True(GameClient.RunUntil(() => rSim.Land.Level == nLevel + 1, 5f));
            Assert.Equal(0, rArea.GachaInventory.SizeContent());
            // The opened chest's effect waits behind the reward popup.
            List<Mgr_EventBox.Config> ltQueued = new List<Mgr_EventBox.Config>();
            Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_DungeonBoxEffect, ref ltQueued);
            Assert.Single(ltQueued);
        }
    }
}
