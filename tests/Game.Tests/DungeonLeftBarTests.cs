using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The dungeon main dialog's left bar (View_Dungeon_LeftButtons), as the player taps it in an area: the bar's
    /// opening closes the mission list's description (View_DungeonMissionList.This), and its inventory button
    /// opens the dungeon inventory (View_DungeonInventory), whose sell asks first: a cancel keeps the item, an OK sells it.
    /// </summary>
    public class DungeonLeftBarTests
    {
        public const string LeftButtons = DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_LeftButtons";

        [Fact]
        public void TheOpenedBarsInventorySellsAnItemOnlyOnTheBoxsOk()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            const uint POTION = 30001;
            CClientItem rPotion = DungeonPlayer.Buy(POTION, 3);
            DungeonPlayer.Enter(201);

            // The bar's opening tap closes the main dialog's mission description, with no exception logged.
            List<string> ltException = new List<string>();
            Application.RegisterLogCallback((strCondition, strStack, eType) => { if (eType == LogType.Exception) ltException.Add(strCondition); });
            try { Assert.Equal(string.Empty, PlayerScene.Execute("tap " + LeftButtons + " OnClick_OpenBar", PlayerLoop.RunFrames)); }
            finally { Application.RegisterLogCallback(null); }
            Assert.Empty(ltException);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + LeftButtons + " OnClick_Inventory", PlayerLoop.RunFrames));
            View_DungeonInventory rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = SocialScene.Window<View_DungeonInventory>(UI_UNIT_ID.Dlg_DungeonInventory)) != null && rView.Grid_Item.transform.childCount == 1, 5f));
            // The icon is touched once it is on screen (its start has run).
            PlayerLoop.RunFrames(1);
            Assert.Equal(string.Empty, SocialScene.Tap(rView.Grid_Item.transform.GetChild(0), null));
            Assert.Contains(UITableHelper.instance.GetItemName(POTION), rView.itemDescription.Text_ItemName.text);

            int nGold = rSim.Land.Money.Gold;
            Assert.Equal(string.Empty, SocialScene.Tap(rView, "OnClick_Sell"));
            Assert.Contains(UITableHelper.instance.GetItemName(POTION), SocialScene.BoxText());
            // The box's Close keeps the stack; its OK sells the whole stack, for the item table's price.
            SocialScene.TapBox("OnClick_Left");
            PlayerLoop.RunFrames(10);
            Assert.Equal(3, rPotion.Number);
            Assert.Equal(nGold, rSim.Land.Money.Gold);

            Assert.Equal(string.Empty, SocialScene.Tap(rView, "OnClick_Sell"));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => rSim.Land.Money.Gold == nGold + UITableHelper.instance.GetItemPrice(POTION, 3) && rView.Grid_Item.transform.childCount == 0, 5f));

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + LeftButtons + " OnClick_Inventory", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_DungeonInventory), 5f));
        }
    }

    /// <summary>
    /// The inventory built anew (a potion drunk from the quick button changes the stack's count) keeps the item picked:
    /// its box checked, its description filled. A class of its own: a test leaves the client in the area.
    /// </summary>
    public class DungeonLeftBarInventoryTests
    {
        [Fact]
        public void ThePickedItemStaysCheckedAndDescribedWhenTheListIsBuiltAnew()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            const uint POTION = 30001;
            CClientItem rPotion = DungeonPlayer.Buy(POTION, 3);
            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_OpenBar", PlayerLoop.RunFrames));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_Inventory", PlayerLoop.RunFrames));
            View_DungeonInventory rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = SocialScene.Window<View_DungeonInventory>(UI_UNIT_ID.Dlg_DungeonInventory)) != null && rView.Grid_Item.transform.childCount == 1, 5f));
            PlayerLoop.RunFrames(1);
            Assert.Equal(string.Empty, SocialScene.Tap(rView.Grid_Item.transform.GetChild(0), null));

            // A mob's blow as the actor that runs its AI sends it, then the quick button's potion.
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            Assert.True(rSim.SendCombatAttack(ltMob[0].Self, rSim.Hero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
            Assert.True(GameClient.RunUntil(() => rSim.Hero.Hp.Current < rSim.Hero.Hp.Maximum, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/PotionPart OnClick_UsePotion", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => rPotion.Number == 2, 5f));
            PlayerLoop.RunFrames(2);
            Assert.True(rView.Grid_Item.transform.GetChild(0).GetComponent<UICheckbox>().isChecked);
            Assert.Contains(UITableHelper.instance.GetItemName(POTION), rView.itemDescription.Text_ItemName.text);
        }
    }

    /// <summary>
    /// The left bar's mission button (UIOpenHelper.OpenMission): the hero's missions as cards (View_DungeonMission); a
    /// card's tap shows its description, and the button again closes the window.
    /// </summary>
    public class DungeonLeftBarMissionTests
    {
        [Fact]
        public void TheMissionWindowShowsTheHerosMissionAndItsDescription()
        {
            GameClient.EnterTown();
            DungeonPlayer.Enter(201);
            CClientMission rMission = DungeonPlayer.Simulation.Land.MissionInventory.IterateContent().OfType<CClientMission>().First(m => m.MissionType != MISSION_TYPE.MISSION_DUNGEON);
            string strName = UITableHelper.instance.GetMissionName(rMission.MissionIndex);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_Mission", PlayerLoop.RunFrames));
            View_DungeonMission rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = SocialScene.Window<View_DungeonMission>(UI_UNIT_ID.Dlg_DungeonMission)) != null && rView.gridMissionCard.GetComponentsInChildren<Card_Mission>().Any(c => c.TextTitle.text == strName), 5f));
            Assert.False(rView.missionDescription.gameObject.activeSelf);
            PlayerLoop.RunFrames(1);
            Assert.Equal(string.Empty, SocialScene.Tap(rView.gridMissionCard.GetComponentsInChildren<Card_Mission>().First(c => c.TextTitle.text == strName), null));
            Assert.True(rView.missionDescription.gameObject.activeSelf);
            Assert.Equal(strName, rView.missionDescription.textName.text);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_Mission", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_DungeonMission), 5f));
        }
    }

    /// <summary>
    /// The left bar's friend button: the friends to call for help (View_Dungeon_Friend_Help), refreshed by the zone's
    /// answer to its friend state request (NGUI_PageControllerBase.OnFriendState): a friend in an area of its own is on,
    /// with that area's name.
    /// </summary>
    public class DungeonLeftBarFriendTests
    {
        [Fact]
        public void TheFriendWindowShowsAFriendInAnAreaAsOn()
        {
            SocialScene.EnterTown();
            COther rFriend = SocialScene.MakeFriend();
            DungeonPlayer.Enter(201);
            using (CZoneOther rZone = new CZoneOther(rFriend, 201, true))
            {
                ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AREA_ENTER, ref sEnter));
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_OpenFriendInvite", PlayerLoop.RunFrames));
                View_Dungeon_Friend_Help rView = null;
                FriendCard_KaKao_Help rCard = null;
                Assert.True(GameClient.RunUntil(() => (rView = SocialScene.Window<View_Dungeon_Friend_Help>(UI_UNIT_ID.Dlg_DungeonFriend)) != null
                    && (rCard = rView.gridList.GetComponentInChildren<FriendCard_KaKao_Help>()) != null && rCard.TextOnOff.text == "On", 5f));
                Assert.Equal(UIHelper.NickName(SocialScene.Friend(rFriend.Account.pkAccount).Nickname), rCard.TextName.text);
                Assert.Equal(UITableHelper.instance.GetAreaName(201), rCard.TextDungeonName.text);
                Assert.Equal(UIHelper.UI_STR(180000001, 1, 30), rView.textFreindCount.text);
            }
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonLeftBarTests.LeftButtons + " OnClick_OpenFriendInvite", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_DungeonFriend), 5f));
        }
    }
}
