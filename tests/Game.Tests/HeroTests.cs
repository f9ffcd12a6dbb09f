using System.Collections.Generic;
using System.Linq;
using ION;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero jobs through the client's own requests and handlers against the server stand-in
    /// (HeroHarness; one session for all). Each test works on heroes it recruits itself.
    /// </summary>
    public class HeroTests
    {
        private static CClientSimulationComponent Simulation { get { return HeroHarness.Simulation; } }
        private static CClientLand Land { get { return HeroHarness.Land; } }

        public HeroTests()
        {
            HeroHarness.Login(9201);
        }

        private static List<CClientAvatar> Heroes()
        {
            return Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().ToList();
        }

        private static List<CClientItem> Stored(uint idxItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == idxItem).ToList();
        }

        private static List<CClientMission> MissionsOf(CClientAvatar rHero)
        {
            return Land.MissionInventory.IterateContent().OfType<CClientMission>().Where(m => m.AvatarIdentity.Object == rHero.Self.Object).ToList();
        }

        private static void Send(bool bSent)
        {
            Assert.True(bSent);
            HeroHarness.Pump();
        }

        /// <summary>Money and energy a test starts from (the client's own cheat requests).</summary>
        private static void Wallet(int nGem, int nGold, int nEp)
        {
            Send(Simulation.SendCheatMoney(nGem - Land.Money.Gem, nGold - Land.Money.Gold));
            Send(Simulation.SendCheatEnergy(nEp));
            Assert.Equal(nGold, Land.Money.Gold);
            Assert.Equal(nGem, Land.Money.Gem);
            Assert.Equal(nEp, Land.Ep.Current);
        }

        /// <summary>The recruit popup's request for a kind; the client's select handler recruits it.</summary>
        private static CClientAvatar Recruit(uint idxKind)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Heroes().Select(a => a.Self.Object));
            Send(Simulation.SendAvatarSelect(idxKind));
            return Heroes().Single(a => !setBefore.Contains(a.Self.Object));
        }

        private static CClientItem Gain(uint idxItem)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Stored(idxItem).Select(i => i.Self.Object));
            Send(Simulation.SendCheatItem(idxItem));
            return Stored(idxItem).Single(i => !setBefore.Contains(i.Self.Object));
        }

        private static SYSTEM_MESSAGE_TYPE LastMessage(int nBefore)
        {
            Assert.True(HeroHarness.Messages.Count > nBefore, "no message from the server");
            SYSTEM_MESSAGE_TYPE eMessage = HeroHarness.Messages.Last();
            // The client has its own text for the message (its language table).
            Assert.False(string.IsNullOrEmpty(UIHelper.STR((uint)eMessage)));
            return eMessage;
        }

        [Fact]
        public void RecruitTakesEachKindsPriceAndGivesTheHeroItsMission()
        {
            Wallet(20, 1000, 30);

            CClientAvatar rGoldHero = Recruit(101);
            Assert.Equal(900, Land.Money.Gold);
            CClientAvatar rGemHero = Recruit(102);
            Assert.Equal(15, Land.Money.Gem);

            Assert.Equal(102u, rGemHero.KindIndex);
            foreach (CClientAvatar rHero in new CClientAvatar[] { rGoldHero, rGemHero })
            {
                Assert.Equal(CONDITION_TYPE.CONDITION_HEALTH, rHero.ConditionType);
                Assert.Equal(1, rHero.Level);
                Assert.Single(rHero.SkillInventory.IterateContent());
                Assert.Single(MissionsOf(rHero));
            }
        }

        [Fact]
        public void RecruitWithoutTheGoldShowsTheClientsLackOfGold()
        {
            Wallet(0, 50, 30);
            int nHero = Heroes().Count, nMessage = HeroHarness.Messages.Count;

            Send(Simulation.SendAvatarSelect(101));
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_GOLD, LastMessage(nMessage));
            Send(Simulation.SendAvatarSelect(102));
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_GEM, LastMessage(nMessage + 1));

            Assert.Equal(nHero, Heroes().Count);
            Assert.Equal(50, Land.Money.Gold);
        }

        [Fact]
        public void EquipReequipAndStripMoveItemsBetweenStorageAndSlots()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            int nSword = Stored(1001).Count, nArmor = Stored(1002).Count;
            CClientItem rSword = Gain(1001), rSecond = Gain(1001), rArmor = Gain(1002);

            Send(Simulation.SendItemEquip(rHero.Self, rSword.Self));
            Send(Simulation.SendItemEquip(rHero.Self, rArmor.Self));
            Assert.Equal(2, rHero.SlotInventory.IterateContent().Count());
            Assert.Equal(nArmor, Stored(1002).Count);

            // The weapon slot is taken, so the equip view sends a re-equip, which swaps the two.
            Assert.True(rHero.SlotInventory.Iterator(rSecond.SlotType).SlotList.Count > 0);
            Send(Simulation.SendItemReequip(rHero.Self, rSecond.Self));
            CClientItem rWorn = null;
            Assert.True(rHero.SlotInventory.LookupContent<CClientItem>(rSecond.Self, ref rWorn));
            Assert.Contains(Stored(1001), i => i.Self.Object == rSword.Self.Object);
            Assert.Equal(nSword + 1, Stored(1001).Count);

            Send(Simulation.SendItemStrip(rHero.Self, rArmor.Self));
            Assert.Equal(nArmor + 1, Stored(1002).Count);
            Assert.Single(rHero.SlotInventory.IterateContent());
        }

        [Fact]
        public void EquipIntoATakenSlotIsRefused()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientItem rSword = Gain(1001), rSecond = Gain(1001);
            Send(Simulation.SendItemEquip(rHero.Self, rSword.Self));
            int nSword = Stored(1001).Count, nMessage = HeroHarness.Messages.Count;

            Send(Simulation.SendItemEquip(rHero.Self, rSecond.Self));

            Assert.Equal(SYSTEM_MESSAGE_TYPE.SLOT_EXCEED, LastMessage(nMessage));
            Assert.Equal(nSword, Stored(1001).Count);
            Assert.Single(rHero.SlotInventory.IterateContent());
        }

        [Fact]
        public void DismissRemovesTheHeroAndItsMissions()
        {
            Wallet(20, 1000, 30);
            List<CClientAvatar> ltHero = new List<CClientAvatar> { Recruit(101), Recruit(101) };
            int nHero = Heroes().Count;

            foreach (CClientAvatar rHero in ltHero)
            {
                Send(Simulation.SendAvatarDismiss(rHero.Self));
                Assert.Empty(MissionsOf(rHero));
                Assert.DoesNotContain(HeroHarness.Account.mapAvatar.Keys, pk => pk == rHero.Self.Object);
            }
            Assert.Equal(nHero - 2, Heroes().Count);
        }

        [Fact]
        public void ClassUpBelowTheUpgradeLevelIsRefused()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            int nMessage = HeroHarness.Messages.Count;

            Send(Simulation.SendAvatarChange(rHero.Self, 102, 0));

            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_LEVEL, LastMessage(nMessage));
            Assert.Equal(CONDITION_TYPE.CONDITION_HEALTH, rHero.ConditionType);
            Assert.Equal(101u, rHero.KindIndex);
            Assert.Equal(30, Land.Ep.Current);
        }

        [Fact(Skip = "The town's change handler (GUIController_TownPage.OnAvatarChange) needs the hero's scene object, which the town map (ElpisBaseLoad) makes from scene and figure content not written")]
        public void ClassUpChangesTheKindAndGivesItsReward()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            int nReward = Stored(1003).Count;
            Send(Simulation.SendCheatAvatar(rHero.Self, 10));

            Send(Simulation.SendAvatarChange(rHero.Self, 102, 0));
            Assert.Equal(CONDITION_TYPE.CONDITION_METAMORPHOSIS, rHero.ConditionType);
            Assert.Equal(27, Land.Ep.Current);

            Send(Simulation.SendAvatarAccelerate(rHero.Self, 1));
            Send(Simulation.SendAvatarUpgrade(rHero.Self));
            Assert.Equal(102u, rHero.KindIndex);
            Assert.Equal(2, rHero.SkillInventory.IterateContent().Count());
            // The upgrade handler asks for the new kind's reward.
            Assert.Equal(nReward + 1, Stored(1003).Count);
        }

        [Fact]
        public void SkillWorkIsPaidOnJoinAndTrainingWithoutEnergyIsRefused()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();
            CClientSkill rSkill = rHero.SkillInventory.IterateContent().OfType<CClientSkill>().Single();
            Send(Simulation.SendCheatAvatar(rHero.Self, 2));

            // The skill upgrade view's work for the skill's level (skill unit table); the join's
            // handler asks for the training, which makes the hero's work.
            uint idxWork = UITableHelper.instance.GetWorkIndexBySkill(rSkill.SkillIndex, rSkill.Level);
            Send(Simulation.SendWorkJoin(rUnit.Self, rHero.Self, idxWork));
            Assert.Equal(850, Land.Money.Gold);
            Assert.Equal(29, Land.Ep.Current);
            Assert.Single(Land.WorkInventory.IterateContent().OfType<CClientWork>(), w => w.AvatarIdentity.Object == rHero.Self.Object);
            Assert.Single(HeroHarness.Account.mapWork.Values, w => w.pkAvatar == rHero.Self.Object);

            // Training (work 8 needs 2 energy) with 1 left: the client's lack of energy.
            Send(Simulation.SendCheatEnergy(1));
            int nMessage = HeroHarness.Messages.Count;
            Send(Simulation.SendWorkJoin(rUnit.Self, rHero.Self, 8));
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_EP, LastMessage(nMessage));
            Assert.Equal(1, Land.Ep.Current);
            Assert.Single(HeroHarness.Account.mapWork.Values, w => w.pkAvatar == rHero.Self.Object);
        }

        [Fact(Skip = "The work's end reaches GUIController_TownPage.OnWorkState, which needs the facility's scene object that the town map (ElpisBaseLoad) makes from scene content not written")]
        public void SkillWorkRaisesTheSkill()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();
            CClientSkill rSkill = rHero.SkillInventory.IterateContent().OfType<CClientSkill>().Single();
            Send(Simulation.SendCheatAvatar(rHero.Self, 2));
            Send(Simulation.SendWorkJoin(rUnit.Self, rHero.Self, UITableHelper.instance.GetWorkIndexBySkill(rSkill.SkillIndex, rSkill.Level)));
            CClientWork rWork = Land.WorkInventory.IterateContent().OfType<CClientWork>().Single(w => w.AvatarIdentity.Object == rHero.Self.Object);

            Send(Simulation.SendWorkAccelerate(rWork.Self, rUnit.Self, 1));
            Send(Simulation.SendWorkResult(rWork.Self, rUnit.Self));

            Assert.Equal(2, rSkill.Level);
            Assert.Equal(2, rHero.Level);
        }

        [Fact]
        public void WingUpgradeAndExtractSpendTheMaterials()
        {
            Wallet(0, 1000, 30);
            CClientItem rWing = Gain(1001);
            CClientItem rFirst = Gain(2001), rSecond = Gain(2002);

            Send(Simulation.SendWorkUpgrade(rWing.Self, new List<uint> { rFirst.Self.Object, rSecond.Self.Object }));
            Assert.Equal(1003u, rWing.ItemIndex);
            Assert.DoesNotContain(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == rFirst.Self.Object || i.Self.Object == rSecond.Self.Object);

            // Premium extract with no gems: the client's lack of gems, and the wings stay.
            List<CClientItem> ltMaterial = new List<CClientItem> { Gain(1002), Gain(1002), Gain(1001) };
            List<uint> ltKey = ltMaterial.Select(i => i.Self.Object).ToList();
            int nMessage = HeroHarness.Messages.Count;
            Send(Simulation.SendWorkExtract(EXTRACT_TYPE.EXTRACT_PREMIUM, ltKey));
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_GEM, LastMessage(nMessage));
            Assert.All(ltMaterial, m => Assert.Contains(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == m.Self.Object));

            int nItem = Land.ItemInventory.IterateContent().Count();
            Send(Simulation.SendWorkExtract(EXTRACT_TYPE.EXTRACT_COMMON, ltKey));
            Assert.Equal(740, Land.Money.Gold);
            Assert.Equal(nItem - 2, Land.ItemInventory.IterateContent().Count());
            Assert.All(ltMaterial, m => Assert.DoesNotContain(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == m.Self.Object));
        }
    }
}
