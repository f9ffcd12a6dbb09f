using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero brought down in an area: its skill buttons lock (a tap shows the client's refusal), and the
    /// dungeon page opens its revival box (View_MB_Revival_Type1),
    /// whose revival asks to be sure, and the sure box's OK (Mgr_CallBack.CB_Revival) checks the price
    /// and sends the revival; the zone gives the hero its health back. With no energy left the page then shows its energy box
    /// (UIHelper.CheckEnergyInDungeon), whose shop button opens the dungeon's cash shop on its gem page.
    /// </summary>
    public class DungeonRevivalTests
    {
        [Fact]
        public void TheRevivalBoxRevivesTheHero()
        {
            GameClient.EnterTown();
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            CClientAvatar rHero = rSim.Hero;
            int nGem = rSim.Land.Money.Gem;
            // No energy left (in an area the land asks for no charge).
            Assert.True(rSim.SendCheatEnergy(0));
            Assert.True(GameClient.RunUntil(() => rSim.Land.Ep.IsEmptyPoint(), 5f));

            // A mob's blows as the actor that runs its AI sends them (its controller's SendCombatAttack).
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            for (int nHit = 0; nHit < 100 && rHero.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
            {
                int nHp = rHero.Hp.Current;
                Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(GameClient.RunUntil(() => rHero.Hp.Current < nHp, 5f));
            }

            // A dead hero's skill button is locked: a tap is the client's own refusal, its system message.
            SkillButton rSkill = DungeonPlayer.Shown<SkillButton>();
            Assert.True(GameClient.RunUntil(() => rSkill.IsLock, 5f));
            DungeonPlayer.Tap(rSkill, string.Empty);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410010005u) + "\""), 5f));

            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_Revival_Type1>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_Revival_Type1>(), "OnClick_Revival");
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_TwoButton>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_TwoButton>(), "OnClick_Right");

            Assert.True(GameClient.RunUntil(() => rHero.ConditionType == CONDITION_TYPE.CONDITION_HEALTH, 5f));
            Assert.Equal(rHero.Hp.Maximum, rHero.Hp.Current);
            // A first-level hero's revival is priced at no gem (CClientAvatar.PriceRevival).
            Assert.Equal(nGem, rSim.Land.Money.Gem);

            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_EnergyEmpty>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_EnergyEmpty>(), "OnClick_ShotCut");
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_CashShop), 5f));
            Assert.Equal((int)Dlg_CashShop.Type.GEM, PlayerScene.Find(DungeonPlayer.Page + "/Dlg_CashShop/View").GetComponent<View_MultiViewBase>().CurrentViewIndex);
        }
    }
}
