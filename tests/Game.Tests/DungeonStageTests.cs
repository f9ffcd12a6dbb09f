using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Goblin Cave's first room counts two stages (its dungeon text): stage 1's clear popup asks for the next stage, the zone
    /// moves the hero to stage 2 (ZTOC_AREA_NEXT) with the boss that stage's text names; the boss introduction
    /// (Dlg_NpcEffect) shows its talk and closes back to the main dialog, whose stage mark tells the stage; the boss's death
    /// ends the area with its result (the reward popup).
    /// </summary>
    public class DungeonStageTests
    {
        [Fact]
        public void TheFirstStagesClearBringsTheBossStageWhoseClearGivesTheResult()
        {
            GameClient.EnterTown();
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            CClientArea rArea = DungeonPlayer.Simulation.Area;
            Assert.Equal(1u, rArea.StageIndex);

            DungeonPlayer.Kill(ltMob);
            List<CClientActor> ltBoss = null;
            Assert.True(GameClient.RunUntil(() => (ltBoss = DungeonPlayer.Mobs().Where(m => m.ConditionType != CONDITION_TYPE.CONDITION_DEATH).ToList()).Count == 1, 10f));
            Assert.Equal(2u, rArea.StageIndex);
            Assert.Equal(2003u, ltBoss[0].KindIndex);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("Dlg_NpcEffect/groupTalkBox/moverMgr/mover \"Who dares enter?\""), 10f));
            UILabel rStage = PlayerScene.Find(DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StagePart/Text_Stage").GetComponent<UILabel>();
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_NpcEffect) && rStage.text == "Stage 2/2", 10f));

            DungeonPlayer.Kill(ltBoss);
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_Popup_DungeonReward>() != null, 10f));
            Assert.Null(DungeonPlayer.Box());
        }
    }

    /// <summary>
    /// A hero a point short of its maximum takes the area's reward: it grows a level by the training's rule (the rest of its
    /// experience on a bar 100 longer, ZTOC_AVATAR_GROW), and its client's mission request (CTOD_AVATAR_MISSION) is answered.
    /// </summary>
    public class DungeonHeroGrowTests
    {
        [Fact]
        public void TheRewardPastTheMaximumGrowsTheHero()
        {
            GameClient.EnterTown();
            lock (Server.Program.World.SyncRoot) { Server.CServerAvatar rAvatar = SocialScene.Me.mapAvatar.Values.First(); rAvatar.nXp = rAvatar.nXpMaximum - 1; }
            // The dungeon's second area has one stage (its first is the room's last).
            List<CClientActor> ltMob = DungeonPlayer.Enter(202);
            CClientAvatar rHero = DungeonPlayer.Simulation.Hero;
            Assert.Equal(1, rHero.Level);

            DungeonPlayer.Kill(ltMob);
            ION.Share.CDungeonRewardTable rTable = null;
            ION.Share.CDungeonReward rReward = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable(TABLE_TYPE.DUNGEON_REWARD, ref rTable) && rTable.LookupData(202, ref rReward));
            Assert.True(GameClient.RunUntil(() => rHero.Level == 2, 10f));
            Assert.Equal(rReward.Xp - 1, rHero.Xp.Current);
            Assert.Equal(200, rHero.Xp.Maximum);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains(MessageBoxMgr.GetLevelupMessage(rHero)), 5f));
            Assert.Null(DungeonPlayer.Box());
        }
    }
}
