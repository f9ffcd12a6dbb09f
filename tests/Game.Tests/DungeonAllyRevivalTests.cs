using System.Collections.Generic;
using System.Linq;
using ION.Engine;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A second account's hero (level 10) enters the player's area 201 (CTOZ_AREA_ENTER with the area a
    /// friend's call names) and falls to a mob's blows; the player selects it, the dungeon page opens
    /// the help box (MessageBoxMgr.MB_Revival_Type2), and its OK (Dlg_MessageBox.OnClick_RevivalTypeType2)
    /// sends the help priced by the ally (CClientAvatar.PriceHelp: 300 gold at level 10).
    /// </summary>
    public class DungeonAllyRevivalTests
    {
        private static CZoneOther ms_rAlly;
        private static List<CClientActor> ms_ltMob;

        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        /// <summary>The ally's hero in the player's area, brought down by a mob's blows as the player's
        /// client, which runs the mobs' AI, sends them (its controller's SendCombatAttack).</summary>
        private static CClientAvatar FallenAlly()
        {
            if (ms_rAlly == null)
            {
                GameClient.EnterTown();
                ms_ltMob = DungeonPlayer.Enter(201);
                COther rOther = new COther();
                Assert.Equal(OPCODE_TYPE.DTOC_CHEAT_AVATAR, rOther.Do(OPCODE_TYPE.CTOD_CHEAT_AVATAR, "pkAvatar", rOther.Account.mapAvatar.Keys.First(), "nLevel", 10));
                ms_rAlly = new CZoneOther(rOther, 201);
                ms_rAlly.EnterPlayersArea();
            }
            CClientAvatar rAlly = null;
            Assert.True(GameClient.RunUntil(() => Simulation.ActorManager.LookupActor(new CSimulationIdentity(ms_rAlly.HeroIdentity), ref rAlly) && rAlly.IsPublish, 10f));
            if (rAlly.ConditionType == CONDITION_TYPE.CONDITION_DEATH) { return rAlly; }
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            for (int nHit = 0; nHit < 100 && rAlly.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
            {
                int nHp = rAlly.Hp.Current;
                Assert.True(Simulation.SendCombatAttack(ms_ltMob[0].Self, rAlly.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(GameClient.RunUntil(() => rAlly.Hp.Current < nHp, 5f));
            }
            // The ally's client sees its hero fall too.
            ZTOC_COMBAT_DEATH sDeath = new ZTOC_COMBAT_DEATH();
            Assert.True(ms_rAlly.Wait(OPCODE_TYPE.ZTOC_COMBAT_DEATH, ref sDeath));
            Assert.Equal(ms_rAlly.HeroIdentity, sDeath.idSource);
            return rAlly;
        }

        /// <summary>The player's tap on the ally (at its own entry point beside the hero; the camera's ray picks its
        /// collider); then the help box's OK.</summary>
        private static void Select(CClientAvatar rAlly)
        {
            GameObject rObject = null;
            Assert.True(CSnapshotRule.LookUpGameObject(rAlly, ref rObject));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rObject), PlayerLoop.RunFrames));
            View_MB_OkCancel_Price rBox = null;
            Assert.True(GameClient.RunUntil(() => (rBox = DungeonPlayer.Shown<View_MB_OkCancel_Price>()) != null && rBox.IsStarted, 5f));
            Assert.Equal(UIHelper.STR(410040008, UIHelper.NickName(rAlly)), rBox.Text_Message.text);
            Assert.Equal("300", rBox.Text_Price.text);
            DungeonPlayer.Tap(rBox, "OnClick_Ok");
        }

        [Fact]
        public void TheHelpBoxRevivesTheFallenAllyForGold()
        {
            CClientAvatar rAlly = FallenAlly();
            int nGold = Simulation.Land.Money.Gold;
            Select(rAlly);

            Assert.True(GameClient.RunUntil(() => rAlly.ConditionType == CONDITION_TYPE.CONDITION_HEALTH, 5f));
            Assert.Equal(rAlly.Hp.Maximum, rAlly.Hp.Current);
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gold == nGold - 300, 5f));
            // The ally's client sees its hero raised, by the player's hero.
            ZTOC_AVATAR_REVIVAL sRevival = new ZTOC_AVATAR_REVIVAL();
            Assert.True(ms_rAlly.Wait(OPCODE_TYPE.ZTOC_AVATAR_REVIVAL, ref sRevival));
            Assert.Equal(ms_rAlly.HeroIdentity, sRevival.idTarget);
            Assert.Equal(Simulation.Hero.Self.Identity, sRevival.idSource);
        }

        [Fact]
        public void ShortOfGoldTheClientRefusesTheHelp()
        {
            CClientAvatar rAlly = FallenAlly();
            int nGold = Simulation.Land.Money.Gold;
            Assert.True(Simulation.SendCheatMoney(0, 100 - nGold));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gold == 100, 5f));
            Select(rAlly);

            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410010012u) + "\""), 5f));
            PlayerLoop.RunFrames(10);
            Assert.Equal(CONDITION_TYPE.CONDITION_DEATH, rAlly.ConditionType);
            Assert.Equal(100, Simulation.Land.Money.Gold);
            // The gold back for the other test of the class.
            Assert.True(Simulation.SendCheatMoney(0, nGold - 100));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gold == nGold, 5f));
        }
    }
}
