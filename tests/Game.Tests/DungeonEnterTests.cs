using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The way into a dungeon area as the player takes it from town: the dungeon's map popup (the one the
    /// dungeon list opens), its boss marker, the box that asks which way (Mgr_CallBack.DoGotoArea), then the
    /// lobby and zone, the dungeon page and its stage mark's start button, which starts the area's mobs.
    /// </summary>
    public static class DungeonPlayer
    {
        public const string Page = "UIRoot/NGUIMainCamera/NGUI_PageController_Dungeon";
        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        public static T Shown<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
        }

        /// <summary>A stack of the item bought as the town's shop sends it; the land's stack once it holds that many.</summary>
        public static CClientItem Buy(uint idxItem, int nNumber)
        {
            Assert.True(Simulation.SendShopBuy(idxItem, MONEY_TYPE.MONEY_GOLD, nNumber, false));
            CClientItem rItem = null;
            Assert.True(GameClient.RunUntil(() => (rItem = Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().FirstOrDefault(i => i.ItemIndex == idxItem && i.Number == nNumber)) != null, 5f));
            return rItem;
        }

        /// <summary>The message-box view's config now shown (null when none).</summary>
        public static MBConfig Box()
        {
            MyUIUnitBase rBox = null;
            return DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rBox) && rBox.IsShow ? rBox.UserData as MBConfig : null;
        }

        public static void Tap(Component rTarget, string strFunction)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rTarget.gameObject) + " " + strFunction, PlayerLoop.RunFrames));
        }

        /// <summary>Opens the map of the area's dungeon for a hero (the land's first by default; as View_DungeonList_Dungeon's
        /// OnDoubleCheck_Dungeon does: its list icons are prefab content) and taps the area's boss marker.</summary>
        public static void TapBoss(uint idxArea, CClientAvatar rHero = null)
        {
            rHero = rHero ?? Simulation.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            ION.Share.CDungeonArea rArea = null;
            Assert.True(UITableHelper.instance.DungeonAreaTable.LookupData(idxArea, ref rArea));
            UIOpenHelper.OpenPopupDungeonMap(rHero.Self, rArea.DungeonIndex, null);
            System.Func<DungeonMap_Boss> fnBoss = () => Object.FindObjectsOfType<DungeonMap_Boss>().FirstOrDefault(b => b.AreaIndex == idxArea && b.gameObject.activeInHierarchy && b.eventTarget != null);
            Assert.True(GameClient.RunUntil(() => fnBoss() != null, 5f));
            // The markers stand side by side under the view here (their anchors are prefab content), so one path
            // names them all: the marker is touched as the player's tap does, by its object.
            DungeonMap_Boss rBoss = fnBoss();
            Assert.True(UICamera.Tap(rBoss.gameObject));
            rBoss.gameObject.SendMessage("OnClick_EnterDungeon", rBoss.gameObject, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The boss marker, then the box's first way.</summary>
        public static void Choose(uint idxArea, CClientAvatar rHero = null)
        {
            TapBoss(idxArea, rHero);
            Assert.True(GameClient.RunUntil(() => Shown<View_MB_ThreeButton>() != null, 5f));
            Tap(Shown<View_MB_ThreeButton>(), "OnClick_Btn1");
        }

        /// <summary>From town into the area, started; returns its mobs once the client has them.</summary>
        public static List<CClientActor> Enter(uint idxArea, CClientAvatar rHero = null)
        {
            Choose(idxArea, rHero);
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark OnClick_StartStage", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Mobs().Count == 3, 10f));
            return Mobs();
        }

        /// <summary>The hero's blows on each mob till it dies, as its combat agent sends them (SendCombatAttack):
        /// a tap on a mob needs the scene's colliders, which are not written.</summary>
        public static void Kill(List<CClientActor> ltMob)
        {
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            foreach (CClientActor rMob in ltMob)
            {
                for (int nHit = 0; nHit < 100 && rMob.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
                {
                    int nHp = rMob.Hp.Current;
                    Assert.True(Simulation.SendCombatAttack(Simulation.Hero.Self, rMob.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                    Assert.True(GameClient.RunUntil(() => rMob.Hp.Current < nHp, 5f));
                }
            }
        }

        public static List<CClientActor> Mobs()
        {
            return Simulation.ActorManager.Iterator().ActorList.OfType<CClientActor>().Where(a => a.Self.Type == SOB_TYPE.MOB && a.IsPublish).ToList();
        }
    }

    public class DungeonEnterTests
    {
        [Fact]
        public void TheBossMarkerEntersTheAreaAndItsStartBringsTheMobs()
        {
            GameClient.EnterTown();
            CClientLand rLand = DungeonPlayer.Simulation.Land;
            int nEp = rLand.Ep.Current, nGem = rLand.Money.Gem;
            // The hero's attack as its screen shows it in town.
            int nAttack = rLand.AvatarInventory.IterateContent().OfType<CClientAvatar>().First().CalcTAP();
            List<CClientActor> ltMob = null;
            Assert.DoesNotContain(GameClient.Errors(() => ltMob = DungeonPlayer.Enter(201)), e => e.Contains("DlgMgr::AddDlg"));
            Assert.Equal(201u, DungeonPlayer.Simulation.Area.AreaIndex);
            Assert.Equal(AREA_SORT_TYPE.RST_DUNGEON, DungeonPlayer.Simulation.Area.SortType);
            // The area's work row: two energy points and its navigate price, a gem.
            Assert.Equal(nEp - 2, rLand.Ep.Current);
            Assert.Equal(nGem - 1, rLand.Money.Gem);
            Assert.Equal(3, ltMob.Select(m => m.KindIndex).Distinct().Count());
            // Each mob's health is its ability's (the mob table's ability row); the hero's blow takes its attack.
            ION.Share.CMobDataTable rMobTable = null;
            ION.Share.CAvatarAbilityTable rAbilityTable = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable(TABLE_TYPE.MOB_DATA, ref rMobTable) && ION.Share.CClientShareComponent.Instance.LookupTable(TABLE_TYPE.AVATAR_ABILITY, ref rAbilityTable));
            foreach (CClientActor rMob in ltMob)
            {
                ION.Share.CMobData rData = null;
                ION.Share.CAvatarAbility rAbility = null;
                Assert.True(rMobTable.LookupData(rMob.KindIndex, ref rData) && rAbilityTable.LookupData(rData.AbilityIndex, ref rAbility));
                Assert.Equal(rAbility.nCH, rMob.Hp.Maximum);
            }
            // The stage mark tells the stage of the area's (its dungeon's stage count).
            Assert.Equal("Stage 1/2", PlayerScene.Find(DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StagePart/Text_Stage").GetComponent<UILabel>().text);
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            Assert.True(DungeonPlayer.Simulation.SendCombatAttack(DungeonPlayer.Simulation.Hero.Self, ltMob[0].Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
            Assert.True(GameClient.RunUntil(() => ltMob[0].Hp.Current == ltMob[0].Hp.Maximum - nAttack, 5f));
            // The blow's damage number rises over the fight.
            Assert.Contains(Object.FindObjectsOfType<Unit_HitMark_Number>(), m => m.gameObject.activeInHierarchy && m.Text_Number.text == nAttack.ToString());
            // A tap on the hero asks the zone for its abilities: its status bar shows the same attack.
            GameObject rObject = null;
            Assert.True(CSnapshotRule.LookUpGameObject(DungeonPlayer.Simulation.Hero, ref rObject));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rObject), PlayerLoop.RunFrames));
            View_ActorStatusBar_Hero rBar = null;
            Assert.True(GameClient.RunUntil(() => (rBar = DungeonPlayer.Shown<View_ActorStatusBar_Hero>()) != null && rBar.Text_Description1.text.StartsWith(UIHelper.STR(400010001u, nAttack)), 5f));
            Assert.Null(DungeonPlayer.Box());
        }
    }

    /// <summary>
    /// Area 201's way in costs a gem: without one the client refuses it itself (Mgr_CallBack.CanEnterArea)
    /// and shows its box; the town stays.
    /// </summary>
    public class DungeonEnterRefusedTests
    {
        [Fact]
        public void WithoutTheGemTheClientShowsItsBoxAndStaysInTown()
        {
            GameClient.EnterTown();
            CClientLand rLand = DungeonPlayer.Simulation.Land;
            Assert.True(DungeonPlayer.Simulation.SendCheatMoney(-rLand.Money.Gem, 0));
            Assert.True(GameClient.RunUntil(() => rLand.Money.Gem == 0, 5f));
            DungeonPlayer.Choose(201);
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Box() is View_MB_Shortcut.Config, 5f));
            Assert.Equal(UIHelper.STR(410010015), ((View_MB_Shortcut.Config)DungeonPlayer.Box()).message);
            Assert.True(NGUI_Main.Instance.PageController is NGUI_PageController_Town);
            Assert.Null(DungeonPlayer.Simulation.Area);
        }
    }

    /// <summary>
    /// Emptied, the land asks for its charge at once and has one point, short of area 201's two (its work
    /// row): the client refuses it itself (Mgr_CallBack.CanEnterArea) with its energy box; the town stays.
    /// </summary>
    public class DungeonEnterNoEnergyTests
    {
        [Fact]
        public void WithTheLastPointTheClientShowsItsEnergyBoxAndStaysInTown()
        {
            GameClient.EnterTown();
            CClientLand rLand = DungeonPlayer.Simulation.Land;
            Assert.True(DungeonPlayer.Simulation.SendCheatEnergy(0));
            Assert.True(GameClient.RunUntil(() => rLand.Ep.Current == 1, 5f));
            DungeonPlayer.Choose(201);
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Box() is View_MB_Shortcut.Config, 5f));
            Assert.Equal(UIHelper.STR(410010022), ((View_MB_Shortcut.Config)DungeonPlayer.Box()).message);
            Assert.True(NGUI_Main.Instance.PageController is NGUI_PageController_Town);
            Assert.Null(DungeonPlayer.Simulation.Area);
            Assert.Equal(1, rLand.Ep.Current);
        }
    }
}
