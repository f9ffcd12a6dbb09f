using System.Linq;

using ION.Engine;
using ION.Math;
using ION.Rule;
using ION.Simulation;
using Server;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The town jobs not yet moved onto the player's start path (TownTests): through the client's own Send* and
    /// handlers against the server stand-in in this process (TownClient).
    /// </summary>
    public class TownSendTests
    {
        private static TownClient Client
        {
            get { return TownClient.Instance; }
        }

        private static CClientUnit Unit(uint pkUnit)
        {
            CClientUnit rUnit = null;
            TownClient.Instance.Land.UnitInventory.LookupContent<CClientUnit>(new CSimulationIdentity(SOB_TYPE.SOT_UNIT, pkUnit), ref rUnit);
            return rUnit;
        }

        /// <summary>
        /// The unit the client's inventory gains while the action runs.
        /// </summary>
        private static uint NewUnit(System.Action fAction)
        {
            CClientUnitInventory rInventory = TownClient.Instance.Land.UnitInventory;
            var setBefore = new System.Collections.Generic.HashSet<uint>(rInventory.IterateContent().Select(r => r.Self.Object));
            fAction();
            return rInventory.IterateContent().Select(r => r.Self.Object).Single(pk => !setBefore.Contains(pk));
        }

        private static uint Build(uint idxItem, float fX, float fZ)
        {
            TownClient rClient = Client;
            Assert.True(rClient.Simulation.SendUnitBuild(idxItem, MONEY_TYPE.MONEY_GOLD, new CPoint3d(fX, 0f, fZ), UNIT_ROTATE_TYPE.ROTATE_NONE, 1));
            return NewUnit(rClient.Pump);
        }

        /// <summary>
        /// The client offers the upgrade's end only once its time has passed (the popup of
        /// Mgr_UnitPopupMenu): an early end is the server's refusal, sent here directly.
        /// </summary>
        [Fact]
        public void UpgradeBeforeItsTimeIsRefused()
        {
            TownClient rClient = Client;
            uint pkUnit = Build(5001, 8f, 20f);
            Finish(pkUnit);
            Assert.True(rClient.Simulation.SendUnitRepair(Unit(pkUnit).Self, MONEY_TYPE.MONEY_GOLD));
            rClient.Pump();
            rClient.Messages.Clear();

            Assert.True(rClient.Simulation.SendUnitUpgrade(Unit(pkUnit).Self));
            rClient.Pump();
            Assert.Equal(new[] { SYSTEM_MESSAGE_TYPE.UNIT_RUN }, rClient.Messages);
            Assert.Equal(UNIT_STATE_TYPE.UST_UPGRADE, Unit(pkUnit).StateType);
        }

        /// <summary>
        /// Gems finish the building; the land's next tick (GameMain.Tick's SimulationComponent.Update)
        /// finds it ready, and the tap on its finished gauge bar (Mgr_UnitPopupMenu's
        /// GaugeBarDel_BuildingComplete) completes it, which asks for its reward.
        /// </summary>
        private static void Finish(uint pkUnit)
        {
            TownClient rClient = TownClient.Instance;
            Assert.True(rClient.Simulation.SendUnitAccelerate(Unit(pkUnit).Self, 1));
            rClient.Pump();
            ION.Engine.CShareTimer.Instance.Tick();
            Assert.True(rClient.Land.Update(ION.Engine.CShareTimer.Instance));
            rClient.Pump();
            Assert.True(Unit(pkUnit).Complete());
            rClient.Pump();
            Assert.Equal(UNIT_STATE_TYPE.UST_COMPLETE, Unit(pkUnit).StateType);
        }

        /// <summary>
        /// The land's grow is sent after a dungeon (CPlayHandler.OnAvatarLand), and the daily reward from
        /// the daily bonus popup, which the town page opens for a signed-in account only (a guest never
        /// sees it): both through the client's Send* here.
        /// </summary>
        [Fact]
        public void GrowAndDailyReward()
        {
            TownClient rClient = Client;
            Assert.True(rClient.Simulation.SendLandGrow(rClient.Land.Level));
            rClient.Pump();

            int nGold = rClient.Land.Money.Gold;
            Assert.True(rClient.Simulation.SendLandReward());
            rClient.Pump();
            Assert.Equal(nGold + 100, rClient.Land.Money.Gold);
        }
    }
}
