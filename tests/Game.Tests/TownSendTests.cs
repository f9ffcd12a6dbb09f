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
        /// A farm's crop (the farming work table's works 1 and 4): its cost asked and planted for
        /// the land's energy, and harvested when grown.
        /// </summary>
        [Fact]
        public void PlantAndHarvestTwoCrops()
        {
            TownClient rClient = Client;
            uint pkFarm = Build(5002, 12f, 36f);
            foreach (uint idxWork in new uint[] { 1, 4 })
            {
                int nEp = rClient.Account.nEp = rClient.Account.nEpMaximum;
                // The cost's answer plants it (CWorkHandler.OnWorkCost sends the produce).
                Assert.True(rClient.Simulation.SendWorkCost(Unit(pkFarm).Self, idxWork));
                rClient.Pump();
                CServerWork rCrop = rClient.Account.mapWork.Values.Single(r => r.pkUnit == pkFarm);
                ION.Simulation.CClientWork rWork = null;
                Assert.True(rClient.Land.WorkInventory.LookupContent<ION.Simulation.CClientWork>(new CSimulationIdentity(SOB_TYPE.WORK, rCrop.pkWork), ref rWork));
                Assert.Equal(nEp - 1, rClient.Account.nEp);

                rCrop.dtTarget = System.DateTime.Now;
                int nXp = rClient.Account.nXp;
                Assert.True(rClient.Simulation.SendWorkResult(rWork.Self, Unit(pkFarm).Self));
                rClient.Pump();
                Assert.False(rClient.Land.WorkInventory.IsExistContent(rWork.Self));
                Assert.Contains("work harvest " + rCrop.pkWork, rClient.Events);
            }
        }

        /// <summary>
        /// The expand cursor's OK (Tile_Expand.OnExpand_OK) on the next blocks: two go through, and
        /// at the land level's block limit the client itself sends nothing.
        /// </summary>
        [Fact]
        public void ExtendTheLandTwiceThenTheClientRefusesAtItsLimit()
        {
            TownClient rClient = Client;
            UnityEngine.GameObject rCursor = new UnityEngine.GameObject("ExpandCursor");
            rCursor.SetActive(false);
            Tile_Expand rExpand = rCursor.AddComponent<Tile_Expand>();

            while (rClient.Land.IsExtendBlock())
            {
                uint idxBlock = (uint)rClient.Land.BlockList.Count + 1;
                int nGold = rClient.Land.Money.Gold;
                rExpand.CurDontBlockIndex = (int)idxBlock;
                rExpand.OnExpand_OK(5010, MONEY_TYPE.MONEY_GOLD);
                rClient.Pump();
                Assert.Contains(idxBlock, rClient.Land.BlockList);
                Assert.Equal(nGold - 300, rClient.Land.Money.Gold);
            }
            Assert.Equal(4, rClient.Land.BlockList.Count);

            int nBlock = rClient.Account.ltBlock.Count;
            rExpand.CurDontBlockIndex = 5;
            rExpand.OnExpand_OK(5010, MONEY_TYPE.MONEY_GOLD);
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.Equal(nBlock, rClient.Account.ltBlock.Count);
        }

        [Fact]
        public void ChargeGrowAndDailyReward()
        {
            TownClient rClient = Client;
            rClient.Account.nEp = 0;
            Assert.True(rClient.Simulation.SendLandCharge());
            rClient.Pump();
            Assert.Equal(rClient.Account.nEpMaximum, rClient.Land.Ep.Current);

            Assert.True(rClient.Simulation.SendLandGrow(rClient.Land.Level));
            rClient.Pump();

            int nGold = rClient.Land.Money.Gold;
            Assert.True(rClient.Simulation.SendLandReward());
            rClient.Pump();
            Assert.Equal(nGold + 100, rClient.Land.Money.Gold);
        }

        [Fact]
        public void VisitAnotherTownAndComeBack()
        {
            TownClient rClient = Client;
            // A neighbour who has logged in once, so the server has made its land.
            JsonDocument rLogin = new JsonDocument();
            rLogin.AddField("pkAccount", 7002);
            OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
            JsonDocument rReply = null;
            rClient.Domain.Execute(new CServerSession(), OPCODE_TYPE.CTOD_ACCOUNT_LOGIN, rLogin, ref eReply, ref rReply);
            CServerAccount rOther = rClient.World.LookupAccount(7002);
            uint pkOwn = rClient.Land.Self.Object;

            Assert.True(rClient.Simulation.SendLandEnter(rOther.pkAccount, rOther.strNickname));
            rClient.Pump();
            Assert.Equal(rOther.pkLand, rClient.Land.Self.Object);

            Assert.True(rClient.Simulation.SendLandReturn());
            rClient.Pump();
            Assert.Equal(pkOwn, rClient.Land.Self.Object);
        }
    }
}
