using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero's skills (as its skill agent asks for them, CTOZ_SKILL_STATE): each start request
    /// comes back started with the skill's index and starts the skill's cooltime in the hero's
    /// cooltime inventory; asked again while that runs, the zone refuses it (SRESULT_COOL_TIME).
    /// </summary>
    public class DungeonSkillTests
    {
        [Fact]
        public void EachSkillStartsItsCooltimeAndIsRefusedWhileItRuns()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            List<CClientActor> ltMob = new List<CClientActor>();
            Assert.True(rClient.Enter(rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0], ltMob), rClient.Trace());
            CClientAvatar rHero = rClient.Hero;
            POINT_3D<float> pt3dHere = new POINT_3D<float>();

            int nSkill = 0;
            foreach (CClientSkill rSkill in rHero.SkillInventory.IterateContent())
            {
                rClient.SkillStates.Clear();
                int nCooltime = rHero.CooltimeInventory.SizeContent();
                Assert.True(rClient.Simulation.SendSkillState(rHero.Self, ltMob[0].Self, pt3dHere, pt3dHere, pt3dHere, rSkill.Self, SKILL_STATE.SS_START_REQUEST));
                Assert.True(rClient.Pump(() => rClient.SkillStates.Count == 1 && rHero.CooltimeInventory.SizeContent() == nCooltime + 1), rClient.Trace());
                Assert.Equal(SKILL_RESULT.SRESULT_SUCESS, rClient.SkillStates[0].eSkillResult);
                Assert.Equal(SKILL_STATE.SS_START, rClient.SkillStates[0].eSkillState);
                Assert.Equal(rSkill.SkillIndex, rClient.SkillStates[0].idxSkill);

                Assert.True(rClient.Simulation.SendSkillState(rHero.Self, ltMob[0].Self, pt3dHere, pt3dHere, pt3dHere, rSkill.Self, SKILL_STATE.SS_START_REQUEST));
                Assert.True(rClient.Pump(() => rClient.SkillStates.Count == 2));
                Assert.Equal(SKILL_RESULT.SRESULT_COOL_TIME, rClient.SkillStates[1].eSkillResult);
                ++nSkill;
            }
            Assert.Equal(2, nSkill);
        }
    }
}
