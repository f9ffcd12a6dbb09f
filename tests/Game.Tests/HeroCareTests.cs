using System;
using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A hero that falls in an area and goes home (the revival box's return, then its sure box's OK) is down in town (CONDITION_SUSPENSION,
    /// with its time left) until it is revived: the Revival Shrine's tap opens its prayer dialog (Dlg_Prayer), which tells the
    /// hero down; the prayer's gauge bar sends the revival work (2 energy), whose answer ends the hero's time, and the client's
    /// revival request then brings it back with full health.
    /// </summary>
    public class HeroRevivalTests
    {
        [Fact]
        public void AFallenHeroIsDownInTownUntilTheShrinesPrayerRevivesIt()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            ItemJobTests.Facility(40007, 12f);
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientAvatar rHero = rSim.Hero;
            // A mob's blows as the actor that runs its AI sends them (its controller's SendCombatAttack).
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            for (int nHit = 0; nHit < 100 && rHero.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
            {
                int nHp = rHero.Hp.Current;
                Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < nHp, 5f));
            }
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_Revival_Type1>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_Revival_Type1>(), "OnClick_Return");
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_TwoButton>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_TwoButton>(), "OnClick_Right");

            // In town the hero is the land's (the area's actor is gone).
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && GameClient.Shown(WorldMapTests.MenuBar), 30f));
            rHero = rSim.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().Single(a => a.Self.Object == rHero.Self.Object);
            Assert.True(GameClient.RunUntil(() => rHero.ConditionType == CONDITION_TYPE.CONDITION_SUSPENSION, 5f));
            Assert.True(rHero.ConditionTime > DateTime.Now);
            ItemJobTests.TapFacility(HeroRecoveryTests.Facility("Facility_40007"));
            View_Prayer rView = ItemJobTests.Open<View_Prayer>();
            ItemJobTests.Wait(() => rView.Text_HeroState.text == UIHelper.STR(410300001));
            int nEp = rSim.Land.Ep.Current;
            DungeonPlayer.Tap(rView, "OnClick_Prayer");
            Assert.True(GameClient.RunUntil(() => rHero.ConditionType == CONDITION_TYPE.CONDITION_HEALTH && rHero.Hp.IsFullPoint(), 10f));
            Assert.Equal(nEp - 2, rSim.Land.Ep.Current);
        }
    }

    /// <summary>
    /// A hero hurt in an area comes home with the health it has left; the Recovery House's tap opens its dialog
    /// (Dlg_Recovery), whose recovery (its price box's OK: 1 energy, 10 gold) starts the recovery work, and the work's
    /// end (its finished popup) gives the hero its full health.
    /// </summary>
    public class HeroRecoveryTests
    {
        /// <summary>The town's facility of that name (the town back from an area has made its objects anew).</summary>
        public static GameFacility Facility(string strName)
        {
            GameFacility rFacility = null;
            ItemJobTests.Wait(() => (rFacility = PlayerScene.Find(strName)?.GetComponent<GameFacility>()) != null && rFacility.SimulPlacementUnit != null);
            return rFacility;
        }

        [Fact]
        public void AHurtHeroComesHomeHurtAndTheRecoveryHouseHealsIt()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            ItemJobTests.Facility(40006, 12f);
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientAvatar rHero = rSim.Hero;
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
            Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < rHero.Hp.Maximum, 5f));
            int nHp = rHero.Hp.Current;
            // Home: the dungeon's return button, then its box's first way.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_LeftButtons OnClick_Return", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_ThreeButton>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_ThreeButton>(), "OnClick_Btn1");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && GameClient.Shown(WorldMapTests.MenuBar), 30f));
            rHero = rSim.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().Single(a => a.Self.Object == rHero.Self.Object);
            Assert.Equal(CONDITION_TYPE.CONDITION_HEALTH, rHero.ConditionType);
            Assert.Equal(nHp, rHero.Hp.Current);

            int nEp = rSim.Land.Ep.Current, nGold = rSim.Land.Money.Gold;
            ItemJobTests.TapFacility(Facility("Facility_40006"));
            View_Recovery rView = ItemJobTests.Open<View_Recovery>();
            ItemJobTests.Wait(() => rView.Text_Description.text == UIHelper.STR(410400002));
            DungeonPlayer.Tap(rView, "OnClick_Recovery");
            DungeonPlayer.Tap(ItemJobTests.Open<View_MB_OkCancel_Price>(), "OnClick_Ok");
            CClientWork rWork = null;
            ItemJobTests.Wait(() => (rWork = rSim.Land.WorkInventory.IterateContent().OfType<CClientWork>().FirstOrDefault(w => w.AvatarIdentity.Object == rHero.Self.Object)) != null);
            Assert.Equal(nEp - 1, rSim.Land.Ep.Current);
            Assert.Equal(nGold - 10, rSim.Land.Money.Gold);
            Assert.NotNull(ION.Share.CWorkSoundDataTable.This.FindData(rWork.WorkIndex));
            ItemJobTests.Accelerate(Facility("Facility_40006"));
            ItemJobTests.TapPopup(Facility("Facility_40006"));
            Assert.True(GameClient.RunUntil(() => rHero.Hp.IsFullPoint(), 5f));
        }
    }
}
