using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero's skill from the dungeon page's skill button (View_Dungeon_SkillButtons.OnClick_Skill):
    /// the hero is given a sword and equips it first; in the area a tap walks the hero to the nearest mob and casts (CTOZ_SKILL_STATE):
    /// the mob is hurt and the skill's cooltime runs. A second tap while it runs is the client's own
    /// refusal, its system message; the mob strikes back, and once the cooltime ends the skill casts again.
    /// </summary>
    public static class DungeonSkill
    {
        /// <summary>A sword from the server's item request, equipped as the hero equip view sends it (SendItemEquip).</summary>
        public static void Arm(CClientAvatar rHero)
        {
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            HashSet<uint> setHeld = new HashSet<uint>(rSim.Land.ItemInventory.IterateContent().OfType<CClientItem>().Select(i => i.Self.Object));
            Assert.True(rSim.SendCheatItem(1001));
            CClientItem rSword = null;
            Assert.True(GameClient.RunUntil(() => (rSword = rSim.Land.ItemInventory.IterateContent().OfType<CClientItem>().FirstOrDefault(i => i.ItemIndex == 1001 && !setHeld.Contains(i.Self.Object))) != null, 5f));
            Assert.True(rSim.SendItemEquip(rHero.Self, rSword.Self));
            Assert.True(GameClient.RunUntil(() => rHero.SlotInventory.IterateContent().Any(), 5f));
        }

        /// <summary>Taps the hero's skill button; returns the skill's index once it has hurt a mob.</summary>
        public static uint Cast(List<CClientActor> ltMob)
        {
            SkillButton rButton = DungeonPlayer.Shown<SkillButton>();
            Assert.True(GameClient.RunUntil(() => !rButton.IsLock, 5f));
            DungeonPlayer.Tap(rButton, string.Empty);
            Assert.True(GameClient.RunUntil(() => ltMob.Any(m => m.Hp.Current < m.Hp.Maximum), 10f));
            Assert.True(GameClient.RunUntil(() => rButton.FindCoolTime() != null, 5f));
            Assert.True(GameClient.RunUntil(() => rButton.IsLock, 5f));
            return rButton.SkillIndex;
        }
    }

    public class DungeonSkillTests
    {
        [Fact]
        public void TheSkillButtonHurtsAMobAndRefusesWhileItCools()
        {
            GameClient.EnterTown();
            CClientAvatar rHero = DungeonPlayer.Simulation.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            DungeonSkill.Arm(rHero);
            // The skill hurts by the hero's attack, its sword's with it (its town screen's).
            int nAttack = rHero.CalcTAP();
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            Assert.Equal(rHero.GetDefaultSkill(), DungeonSkill.Cast(ltMob));
            Assert.Contains(ltMob, m => m.Hp.Maximum - m.Hp.Current == nAttack);

            DungeonPlayer.Tap(DungeonPlayer.Shown<SkillButton>(), string.Empty);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410010005u) + "\""), 5f));
            // The mob beside the hero strikes it; the cooltime ends and the skill casts again.
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Simulation.Hero.Hp.Current < DungeonPlayer.Simulation.Hero.Hp.Maximum, 5f));
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<SkillButton>().FindCoolTime() == null, 10f));
            DungeonSkill.Cast(ltMob);
        }
    }

    /// <summary>A second hero's skill (a recruited hero of the other kind), the same way.</summary>
    public class DungeonSecondSkillTests
    {
        [Fact]
        public void TheOtherHerosSkillButtonHurtsAMob()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            // The recruit request the town page's gauge bar sends, with the money for it.
            Assert.True(rSim.SendCheatMoney(100 - rSim.Land.Money.Gem, 10000 - rSim.Land.Money.Gold));
            Assert.True(GameClient.RunUntil(() => rSim.Land.Money.Gold == 10000, 5f));
            Assert.True(rSim.SendAvatarSelect(102));
            CClientAvatar rHero = null;
            Assert.True(GameClient.RunUntil(() => (rHero = rSim.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().FirstOrDefault(a => a.KindIndex == 102)) != null, 5f));
            DungeonSkill.Arm(rHero);
            List<CClientActor> ltMob = DungeonPlayer.Enter(201, rHero);
            Assert.Equal(102u, rSim.Hero.KindIndex);
            Assert.Equal(rHero.GetDefaultSkill(), DungeonSkill.Cast(ltMob));
        }
    }
}
