using System.Collections.Generic;
using System.Linq;

using ION;
using ION.Rule;
using ION.Simulation;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Friends, notes and gifts from the start (GameClient: the client's own account in its town),
    /// through the dialogs the code opens, with other accounts on the server stand-in (COther).
    /// </summary>
    public class SocialTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        private static CClientFriend Friend(COther rOther) { return SocialScene.Friend(rOther.Account.pkAccount); }

        private static List<Unit_NewFriend_Rank> Cards()
        {
            View_New_Friend_Rank rView = SocialScene.Window<View_New_Friend_Rank>(UI_UNIT_ID.Dlg_New_Friend);
            return rView == null ? new List<Unit_NewFriend_Rank>() : rView.GetComponentsInChildren<Unit_NewFriend_Rank>().ToList();
        }

        /// <summary>The friend list the town menu bar's friend button opens, once it shows the card of this nickname.</summary>
        private static Unit_NewFriend_Rank OpenFriendCard(string strNickname)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + WorldMapTests.MenuBar + " OnClick_Friend", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Cards().Any(c => c.textNickname.text == strNickname), 5f), string.Join(",", Cards().Select(c => c.textNickname.text)));
            return Cards().First(c => c.textNickname.text == strNickname);
        }

        private static List<NoteBox_Note> NoteCards()
        {
            View_NoteBox_Recv rView = SocialScene.Window<View_NoteBox_Recv>(UI_UNIT_ID.Dlg_NoteBox);
            return rView == null ? new List<NoteBox_Note>() : rView.GetComponentsInChildren<NoteBox_Note>().ToList();
        }

        /// <summary>The note box the town menu bar's post button opens, once it shows a note with this text.</summary>
        private static NoteBox_Note OpenNoteCard(string strMessage)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + WorldMapTests.MenuBar + " OnClick_OpenPost", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => NoteCards().Any(c => c.text_Title.text == strMessage), 5f), string.Join(",", NoteCards().Select(c => c.text_Title.text)) + " window " + (SocialScene.Window<View_NoteBox_Recv>(UI_UNIT_ID.Dlg_NoteBox) != null) + " notes " + string.Join(",", Simulation.Land.NoteInventory.IterateContent().OfType<CClientNote>().Select(n => n.Message)));
            return NoteCards().First(c => c.text_Title.text == strMessage);
        }

        private static CClientNote Note(string strMessage)
        {
            return Simulation.Land.NoteInventory.IterateContent().OfType<CClientNote>().FirstOrDefault(n => n.Message == strMessage);
        }

        [Fact]
        public void FriendListShowsACardForEachFriend()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            COther rC = SocialScene.MakeFriend();

            OpenFriendCard(UIHelper.NickName(Friend(rC)));
            string[] aName = Cards().Select(c => c.textNickname.text).ToArray();
            Assert.Contains(UIHelper.NickName(Friend(rB)), aName);
            Assert.Contains(UIHelper.GetNickName(), aName);
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_New_Friend);
        }

        [Fact]
        public void FriendRequestInANoteIsAgreedFromTheNoteBox()
        {
            SocialScene.EnterTown();
            // The other side asks, and its client mails the note it sends on its request's reply (UIHelper.SendFriendWho).
            COther rB = new COther();
            rB.Do(OPCODE_TYPE.CTOD_FRIEND_REQUEST, "strUser", SocialScene.Me.strUser);
            string strWho = UIHelper.STR(414000018);
            rB.Do(OPCODE_TYPE.CTOD_NOTE_MAIL, "pkAccount", SocialScene.Me.pkAccount, "strUser", SocialScene.Me.strUser, "strWriter", rB.Account.strNickname, "strMessage", strWho);

            NoteBox_Note rCard = OpenNoteCard(strWho);
            Assert.Equal(string.Empty, SocialScene.Tap(rCard, "OnClick_AddFriend"));
            Assert.Equal(UIHelper.STR(410020012u, UIHelper.NickName(rB.Account.strNickname)), SocialScene.BoxText());
            SocialScene.TapBox("OnClick_Right");

            Assert.True(GameClient.RunUntil(() => Friend(rB) != null && Friend(rB).StateType == FRIEND_STATE_TYPE.FS_ADMIT, 5f));
            Assert.Equal(UIHelper.STR(410020003u, UIHelper.NickName(Friend(rB))), SocialScene.BoxText());
            lock (Server.Program.World.SyncRoot) { Assert.Equal((int)FRIEND_STATE_TYPE.FS_ADMIT, rB.Account.mapFriend[SocialScene.Me.pkAccount].eStateType); }
            SocialScene.CloseBoxes();
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_NoteBox);
        }

        [Fact]
        public void DisownFromTheFriendListLeavesBothLists()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            string strName = UIHelper.NickName(Friend(rB));

            Assert.Equal(string.Empty, SocialScene.Tap(OpenFriendCard(strName).realFriendOn.transform, null));
            Assert.Equal(UIHelper.STR(410020013, strName), SocialScene.BoxText());
            SocialScene.TapBox("OnClick_Right");

            Assert.True(GameClient.RunUntil(() => Friend(rB) == null, 5f), SocialScene.BoxText());
            Assert.Equal(UIHelper.STR(410020005u, strName), SocialScene.BoxText());
            lock (Server.Program.World.SyncRoot) { Assert.False(rB.Account.mapFriend.ContainsKey(SocialScene.Me.pkAccount)); }
            SocialScene.CloseBoxes();
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_New_Friend);
        }

        [Fact]
        public void FriendWhoAsksAgainStaysAFriend()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            // The other's client still shows its own request (it learns of the agreement on its next login) and asks again.
            Assert.Equal(OPCODE_TYPE.DTOC_FRIEND_REQUEST, rB.Do(OPCODE_TYPE.CTOD_FRIEND_REQUEST, "strUser", SocialScene.Me.strUser));
            lock (Server.Program.World.SyncRoot)
            {
                Assert.Equal((int)FRIEND_STATE_TYPE.FS_ADMIT, rB.Account.mapFriend[SocialScene.Me.pkAccount].eStateType);
                Assert.Equal((int)FRIEND_STATE_TYPE.FS_ADMIT, SocialScene.Me.mapFriend[rB.Account.pkAccount].eStateType);
            }
        }

        [Fact]
        public void SearchedFriendIsAskedAndWaitsForTheOtherSide()
        {
            SocialScene.EnterTown();
            COther rB = new COther();
            // A name that holds B's is not B's: its account is not asked.
            COther rC = new COther();
            lock (Server.Program.World.SyncRoot) { rC.Account.strNickname = rB.Account.strNickname + "son"; }

            // No view of the first commit sends the search (View_New_Friend_Recommend is empty): the
            // client's own request, with the name the page's handler reads.
            UISavedValue.StrFriendSearch_Target = rB.Account.strNickname;
            Assert.True(Simulation.SendFriendSearch(rB.Account.strNickname));
            Assert.True(GameClient.RunUntil(() => Friend(rB) != null, 5f));
            Assert.Equal(FRIEND_STATE_TYPE.FS_REQUEST, Friend(rB).StateType);
            Assert.Equal(UIHelper.STR(410020003u, UIHelper.NickName(Friend(rB))), SocialScene.BoxText());
            lock (Server.Program.World.SyncRoot) { Assert.Empty(rC.Account.mapFriend); }
            // B's own list (its next login's) holds no asker: B's note box's add button asks back, which the client
            // doesn't send to one it lists.
            rB.Do(OPCODE_TYPE.CTOD_FRIEND_LOAD);
            Assert.Equal("[]", rB.Reply.ToString());
            SocialScene.CloseBoxes();
        }

        [Fact]
        public void SearchForANameThatIsNotThereShowsTheClientsMessage()
        {
            SocialScene.EnterTown();
            UISavedValue.StrFriendSearch_Target = "Nobody";
            Assert.True(Simulation.SendFriendSearch("Nobody"));
            Assert.Equal(UIHelper.STR(410020015u, "Nobody"), SocialScene.BoxText());
            SocialScene.CloseBoxes();
        }

        [Fact]
        public void RecommendationsSkipFriendsAndStopAtFive()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            for (int i = 0; i < 6; ++i) { new COther(); }

            // No view of the first commit sends it: the client's own request.
            UISavedValue.FriendRecommendList.Clear();
            Assert.True(Simulation.SendFriendRecommend(SocialScene.Me.pkAccount, Simulation.Home.Level));
            Assert.True(GameClient.RunUntil(() => UISavedValue.FriendRecommendList.Count == 5, 5f));
            GameClient.RunUntil(() => false, 0.2f);
            Assert.Equal(5, UISavedValue.FriendRecommendList.Count);
            Assert.DoesNotContain(UISavedValue.FriendRecommendList.Cast<LIST_FRIEND_DATA>(), f => f.pkAccount == rB.Account.pkAccount || f.pkAccount == SocialScene.Me.pkAccount);
        }

        /// <summary>The keys of a land's units and heroes: as the client holds them, and as the server keeps an account's.</summary>
        private static List<uint> Keys(CClientLand rLand) { return rLand.UnitInventory.IterateContent().OfType<CClientUnit>().Select(u => u.Self.Object).Concat(rLand.AvatarInventory.IterateContent().OfType<CClientAvatar>().Select(a => a.Self.Object)).OrderBy(k => k).ToList(); }

        private static List<uint> Keys(CServerAccount rAccount) { lock (Server.Program.World.SyncRoot) { return rAccount.mapUnit.Keys.Concat(rAccount.mapAvatar.Keys).OrderBy(k => k).ToList(); } }

        [Fact]
        public void VisitAFriendsTownFromTheListShowsItsTownTakesTheVisitRewardAndReturns()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            int nGold = Simulation.Home.Money.Gold;

            // A tap on the friend's card asks to visit; OK sends it.
            Unit_NewFriend_Rank rCard = OpenFriendCard(UIHelper.NickName(Friend(rB)));
            Assert.Equal(string.Empty, SocialScene.Tap(rCard, null));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_AnotherTown && Simulation.Land.Self.Object == rB.Account.pkLand, 20f), NGUI_Main.Instance.PageController + " " + Simulation.Land.Self + " " + SocialScene.BoxText());
            Assert.True(GameClient.RunUntil(() => Simulation.Home.Money.Gold == nGold + 100, 5f));
            // The energy is full (the town charges it at once), so the reward's energy is 0.
            Assert.Equal(UIHelper.STR(410020018, new object[] { UIHelper.GetLandOwnerName(), 0, 100 }), SocialScene.BoxText());
            SocialScene.CloseBoxes();

            // The friend town's bar: its board, then return, OK. Its heroes walk and talk in bubbles.
            Assert.True(GameClient.RunUntil(() => Dlg_FriendTown.This != null && Dlg_FriendTown.This.IsShow, 5f));
            // The loads name the land shown: the friend's buildings and heroes, none of the player's own.
            Assert.Equal(Keys(rB.Account), Keys(Simulation.Land));
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<View_ChatCard>().Any(c => c.gameObject.activeInHierarchy), 60f));
            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_OpenPost"));
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Note), 5f));
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Note);
            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_Return"));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && Simulation.Land == Simulation.Home, 20f));
            Assert.Equal(Keys(SocialScene.Me), Keys(Simulation.Home));
            SocialScene.EnterTown();
        }

        [Fact]
        public void NotePostedOnAFriendsBoardGoesToTheFriend()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            Assert.Equal(string.Empty, SocialScene.Tap(OpenFriendCard(UIHelper.NickName(Friend(rB))), null));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_AnotherTown && Simulation.Land.Self.Object == rB.Account.pkLand && Dlg_FriendTown.This != null && Dlg_FriendTown.This.IsShow, 20f));
            SocialScene.CloseBoxes();

            // The post on the friend town's board goes into the friend's box; the board's next opening lists it from there.
            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_OpenPost"));
            MyUIUnitBase rUnit = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Note, ref rUnit));
            Dlg_Note rDialog = (Dlg_Note)rUnit;
            Assert.Equal(string.Empty, PlayerScene.Execute("type " + PlayerScene.PathOf(rDialog.Text_Input.gameObject) + " Hello B", PlayerLoop.RunFrames));
            Assert.Equal(string.Empty, SocialScene.Tap(rDialog, "OnClick_Post"));
            Assert.True(GameClient.RunUntil(() => { lock (Server.Program.World.SyncRoot) { return rB.Account.mapNote.Values.Any(n => n.strMessage == "Hello B" && n.strUser == SocialScene.Me.strUser); } }, 5f));
            lock (Server.Program.World.SyncRoot) { Assert.DoesNotContain(SocialScene.Me.mapNote.Values, n => n.strMessage == "Hello B"); }
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Note);
            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_OpenPost"));
            Assert.True(GameClient.RunUntil(() => rDialog.GetComponentsInChildren<NoteBody_Base>(true).Any(b => b.Text_Body.text == "Hello B"), 5f));
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Note);

            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_Return"));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && Simulation.Land == Simulation.Home, 20f));
            SocialScene.EnterTown();
        }

        [Fact]
        public void EnergyNoteFromAFriendIsTakenFromTheNoteBox()
        {
            SocialScene.EnterTown();
            COther rB = SocialScene.MakeFriend();
            // The friend's client sends energy: the post, then the note with the energy item.
            rB.Do(OPCODE_TYPE.CTOD_FRIEND_POST, "pkAccount", SocialScene.Me.pkAccount);
            rB.Do(OPCODE_TYPE.CTOD_NOTE_POST, "pkAccount", SocialScene.Me.pkAccount, "strWriter", rB.Account.strNickname, "strMessage", "Energy for you", "idxItem", 90019u, "nNumber", 1);
            // Energy spent on the server (the town's charge fills the client's at once when it is told).
            lock (Server.Program.World.SyncRoot) { SocialScene.Me.nEp = 10; }

            // A gift note's button takes its gift; the client tears the note then.
            Assert.Equal(string.Empty, SocialScene.Tap(OpenNoteCard("Energy for you"), "OnClick_NoteButton"));
            Assert.True(GameClient.RunUntil(() => Simulation.Home.Ep.Current == 11, 5f));
            Assert.True(GameClient.RunUntil(() => Note("Energy for you") == null, 5f));
            lock (Server.Program.World.SyncRoot) { Assert.DoesNotContain(SocialScene.Me.mapNote.Values, n => n.strMessage == "Energy for you"); }
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_NoteBox);
        }

        [Fact]
        public void ItemInANoteIsTakenFromTheNoteBoxAndTheNoteTorn()
        {
            SocialScene.EnterTown();
            COther rB = new COther();
            rB.Do(OPCODE_TYPE.CTOD_NOTE_POST, "pkAccount", SocialScene.Me.pkAccount, "strWriter", rB.Account.strNickname, "strMessage", "A material", "idxItem", 2001u, "nNumber", 1);
            int nBefore = Simulation.Home.ItemInventory.IterateContent().OfType<CClientItem>().Count(i => i.ItemIndex == 2001);

            // The note's own box (MB_Note_ItemType), then its OK.
            Assert.Equal(string.Empty, SocialScene.Tap(OpenNoteCard("A material"), "OnClick_SelectNote"));
            SocialScene.TapBox("OnClick_OK");
            Assert.True(GameClient.RunUntil(() => Simulation.Home.ItemInventory.IterateContent().OfType<CClientItem>().Count(i => i.ItemIndex == 2001) == nBefore + 1, 5f));
            // The client tears the note once its item is taken.
            Assert.True(GameClient.RunUntil(() => Note("A material") == null, 5f));
            lock (Server.Program.World.SyncRoot) { Assert.DoesNotContain(SocialScene.Me.mapNote.Values, n => n.strMessage == "A material"); }
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_NoteBox);
        }

        [Fact]
        public void NoteIsTornFromTheNoteBox()
        {
            SocialScene.EnterTown();
            COther rB = new COther();
            rB.Do(OPCODE_TYPE.CTOD_NOTE_MAIL, "pkAccount", SocialScene.Me.pkAccount, "strWriter", rB.Account.strNickname, "strMessage", "Tear me");

            Assert.Equal(string.Empty, SocialScene.Tap(OpenNoteCard("Tear me"), "OnClick_NoteButton"));
            Assert.Equal(UIHelper.STR(415000003u), SocialScene.BoxText());
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => Note("Tear me") == null, 5f));
            lock (Server.Program.World.SyncRoot) { Assert.DoesNotContain(SocialScene.Me.mapNote.Values, n => n.strMessage == "Tear me"); }
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_NoteBox);
        }

        [Fact]
        public void NotePostedFromTheNoteDialogIsListedOnTheBoard()
        {
            SocialScene.EnterTown();
            UIOpenHelper.OpenNoteDlg();
            MyUIUnitBase rUnit = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Note, ref rUnit));
            Dlg_Note rDialog = (Dlg_Note)rUnit;
            Assert.True(GameClient.RunUntil(() => rDialog.IsShow, 2f));

            Assert.Equal(string.Empty, PlayerScene.Execute("type " + PlayerScene.PathOf(rDialog.Text_Input.gameObject) + " Hello board", PlayerLoop.RunFrames));
            Assert.Equal(string.Empty, SocialScene.Tap(rDialog, "OnClick_Post"));
            Assert.Equal(string.Empty, rDialog.Text_Input.text);

            // The reply doesn't add the note to the board's list (CNoteHandler.OnNoteMail): the next
            // opening asks for the list and shows it.
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Note);
            UIOpenHelper.OpenNoteDlg();
            Assert.True(GameClient.RunUntil(() => rDialog.GetComponentsInChildren<NoteBody_Base>(true).Any(b => b.Text_Body.text == "Hello board"), 5f));
            Assert.Equal(CClientOption.Instance.User, Note("Hello board").User);
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Note);
        }

        [Fact]
        public void InviteMissionPopupSendsThePlayerToTheInviteListWithTheMissionsCount()
        {
            SocialScene.EnterTown();
            // A land mission whose goal is inviting friends (mission 13: three invites).
            CClientMission rMission = null;
            CClientGoal rGoal = null;
            Assert.True(Simulation.SendMissionAcquire(13));
            Assert.True(GameClient.RunUntil(() => UIHelper.LookupFriendInviteMissionGoal(ref rMission, ref rGoal), 5f));

            // The town menu bar's invite button (View_TownMenuBar) opens the mission's popup; its close,
            // with the mission not done, opens the friend dialog on its invite tab.
            UIOpenHelper.OpenPopup_FreindInviteMission(rMission.Self);
            View_Popup_FriendInviteMission rPopup = null;
            Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<View_Popup_FriendInviteMission>().FirstOrDefault()) != null && rPopup.IsStarted, 5f));
            Assert.Equal(string.Empty, SocialScene.Tap(rPopup, "OnClick_Close"));
            View_New_Friend_Invite rInvite = null;
            Assert.True(GameClient.RunUntil(() => (rInvite = SocialScene.Window<View_New_Friend_Invite>(UI_UNIT_ID.Dlg_New_Friend)) != null && rInvite.Text_MissionGoal.text != string.Empty, 5f));
            string strCount = string.Format("[FF8000]({0})[-]", UITableHelper.instance.GetGoalCountText(rGoal.GoalIndex, rGoal.Step, false));
            Assert.Equal(UIHelper.STR(400060009, strCount), rInvite.Text_MissionGoal.text);
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_New_Friend);
        }

        [Fact]
        public void GiftWorkshopTurnsTheChosenEquipmentIntoTheGiftItsTableNames()
        {
            NGUI_PageController_Town rTown = SocialScene.EnterTown();
            List<CClientItem> Stored(uint idx) => Simulation.Home.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == idx).ToList();
            int nGift = Stored(2003).Count;
            Assert.True(Simulation.SendCheatItem(1001));
            Assert.True(Simulation.SendCheatItem(1002));
            Assert.True(GameClient.RunUntil(() => Stored(1001).Count > 0 && Stored(1002).Count > 0, 5f));
            List<uint> ltMaterial = new List<uint> { Stored(1001).Last().Self.Object, Stored(1002).Last().Self.Object };
            int Count() => Simulation.Home.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => ltMaterial.Contains(i.Self.Object)).Sum(i => i.Number);
            int nMaterial = Count();

            // The gift workshop's tap opens its dialog (UIOpenHelper for URT_GIFT): by materials, the two chosen, gift, OK.
            ItemJobTests.TapFacility(ItemJobTests.Facility(5012, 20f));
            View_Gift_Select rSelect = null;
            Assert.True(GameClient.RunUntil(() => (rSelect = SocialScene.Window<View_Gift_Select>(UI_UNIT_ID.Dlg_Gift)) != null && rSelect.IsActive, 5f));
            Assert.Equal(string.Empty, SocialScene.Tap(rSelect, "OnClick_ByItem"));
            View_Gift_Main rMain = null;
            Assert.True(GameClient.RunUntil(() => (rMain = SocialScene.Window<View_Gift_Select>(UI_UNIT_ID.Dlg_Gift).transform.parent.GetComponentsInChildren<View_Gift_Main>().FirstOrDefault(v => v.IsActive)) != null
                && rMain.GetComponentsInChildren<Item_ForgeTarget>().Count(t => ltMaterial.Contains(t.TargetItem.Self.Object)) == 2, 5f));
            // The list is built again in the frames after it opens; the player picks from it after that.
            GameClient.RunUntil(() => false, 0.5f);
            foreach (uint pkMaterial in ltMaterial)
            {
                Item_ForgeTarget rTarget = rMain.GetComponentsInChildren<Item_ForgeTarget>().First(t => t.TargetItem.Self.Object == pkMaterial);
                Assert.Equal(string.Empty, SocialScene.Tap(rTarget, null));
                Assert.True(rTarget.GetComponent<UICheckbox>().isChecked, PlayerScene.PathOf(rTarget.gameObject));
            }
            Assert.Equal(string.Empty, SocialScene.Tap(rMain, "OnClick_Gift"));
            Assert.Equal(UIHelper.UI_STR(300010140u), SocialScene.BoxText());
            SocialScene.TapBox("OnClick_Right");

            // The equipment carries no FP in the tables: the total is 1, whose gift unit is item 2003.
            Assert.True(GameClient.RunUntil(() => Stored(2003).Count == nGift + 1, 5f));
            Assert.Equal(nMaterial - 2, Count());
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Gift);
        }

        [Fact]
        public void GemGiftCostsTheGemPriceTheWorkshopShows()
        {
            SocialScene.EnterTown();
            int Stored(uint idx) => Simulation.Home.ItemInventory.IterateContent().OfType<CClientItem>().Count(i => i.ItemIndex == idx);
            int nGift = Stored(8001);
            if (Simulation.Home.Money.Gem < 10)
            {
                Assert.True(Simulation.SendCheatMoney(10, 0));
                Assert.True(GameClient.RunUntil(() => Simulation.Home.Money.Gem >= 10, 5f));
            }
            int nGem = Simulation.Home.Money.Gem;

            // By gems: the view shows the workshop's gem price (the gift work row without a range), the price box takes it.
            ItemJobTests.TapFacility(ItemJobTests.Facility(5012, 20f));
            View_Gift_Select rSelect = null;
            Assert.True(GameClient.RunUntil(() => (rSelect = SocialScene.Window<View_Gift_Select>(UI_UNIT_ID.Dlg_Gift)) != null && rSelect.IsActive, 5f));
            Assert.Equal(string.Empty, SocialScene.Tap(rSelect, "OnClick_ByGem"));
            View_Gift_Main rMain = null;
            Assert.True(GameClient.RunUntil(() => (rMain = rSelect.transform.parent.GetComponentsInChildren<View_Gift_Main>().FirstOrDefault(v => v.IsActive)) != null, 5f));
            int nPrice = int.Parse(rMain.textGem.text);
            Assert.True(nPrice > 0);
            Assert.Equal(string.Empty, SocialScene.Tap(rMain, "OnClick_Gift"));
            SocialScene.TapBox("OnClick_Ok");

            // The gift for the highest range: item 8001.
            Assert.True(GameClient.RunUntil(() => Stored(8001) == nGift + 1, 5f));
            Assert.Equal(nGem - nPrice, Simulation.Home.Money.Gem);
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Gift);
        }
    }
}

namespace Game.Tests
{
    /// <summary>
    /// Chat, emotions and friends' calls in a dungeon area (the way in as DungeonPlayer takes it from
    /// town), through the dungeon's chat bar, emotion picker, friend-help list and call dialog, over
    /// the zone stand-in with a friend's hero on it (CZoneOther).
    /// </summary>
    public class SocialDungeonTests
    {
        private static COther ms_rFriend;
        private const string LeftButtons = "UIRoot/NGUIMainCamera/NGUI_PageController_Dungeon/Dlg_DungeonMain/View_Dungeon_LeftButtons";
        private const string CallWindow = "UIRoot/NGUIMainCamera/NGUI_PageController_Dungeon/Dlg_Dungeon_FriendCallButton/View_Dungeon_FriendCallButton";

        private static Dlg_Chat IntoDungeon()
        {
            // Once in, the tests of this class stay there.
            if (!NGUI_Main.IsLive || !(NGUI_Main.Instance.PageController is NGUI_PageController_Dungeon))
            {
                SocialScene.EnterTown();
                ms_rFriend = SocialScene.MakeFriend();
                DungeonPlayer.Choose(202);
                Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            }
            MyUIUnitBase rUnit = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Chat, ref rUnit));
            return (Dlg_Chat)rUnit;
        }

        private static string Line(string strName, string strMessage)
        {
            return string.Format("[F0F040]({0})[-] {1}", strName, strMessage);
        }

        [Fact]
        public void ChatFromTheChatBarComesBackWithTheBadWordMasked()
        {
            Dlg_Chat rChat = IntoDungeon();
            // The main dialog's chat button.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + LeftButtons + " OnClick_Chat", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => rChat.IsShow, 2f));

            // "badword" is the bad-word table's word: the client shows it masked. The friend's hero, in an
            // area of its own on the zone, gets the line too.
            using (CZoneOther rZone = new CZoneOther(ms_rFriend, 201))
            {
                ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AREA_ENTER, ref sEnter));
                Assert.Equal(string.Empty, PlayerScene.Execute("type " + PlayerScene.PathOf(rChat.TextInput.gameObject) + " hello badword", PlayerLoop.RunFrames));
                ZTOC_AVATAR_CHAT sLine = new ZTOC_AVATAR_CHAT();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AVATAR_CHAT, ref sLine));
                Assert.StartsWith("hello", sLine.strMessage);
            }
            Assert.True(GameClient.RunUntil(() => rChat.TextList_ViewPart.textLabel.text.Contains("hello"), 5f));
            Assert.Equal(Line(UIHelper.GetNickName(), "hello  * "), rChat.TextList_ViewPart.textLabel.text.Split('\n').Last());
            View_ChatCard rCard = Object.FindObjectsOfType<View_ChatCard>().FirstOrDefault();
            Assert.NotNull(rCard);
            Assert.Equal("hello  * ", rCard.TextChat.text);
        }

        [Fact]
        public void EmotionFromThePickerIsToldInTheChat()
        {
            Dlg_Chat rChat = IntoDungeon();
            // The main dialog's emotion button.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + LeftButtons + " OnClick_Emotion", PlayerLoop.RunFrames));
            View_DungeonEmotion rPicker = null;
            Assert.True(GameClient.RunUntil(() => (rPicker = SocialScene.Window<View_DungeonEmotion>(UI_UNIT_ID.Dlg_DungeonEmotion)) != null && rPicker.GetComponentsInChildren<UIButtonDataMessage>().Length == 2, 5f));

            // The greeting (emotion 1, no target needed).
            UIButtonDataMessage rGreet = rPicker.GetComponentsInChildren<UIButtonDataMessage>().First(b => b.ID == 1);
            Assert.Equal(string.Empty, SocialScene.Tap(rGreet, null));
            Assert.True(GameClient.RunUntil(() => rChat.TextList_ViewPart.textLabel.text.Contains(UIHelper.STR(190000002u)), 5f), rChat.TextList_ViewPart.textLabel.text);
            Assert.Equal(Line(UIHelper.NickName(Simulation.Hero.Name), UIHelper.STR(190000002u)), rChat.TextList_ViewPart.textLabel.text.Split('\n').Last());
        }

        [Fact]
        public void InviteToAFriendWhoIsNotOnTheZoneShowsTheClientsMessage()
        {
            IntoDungeon();
            CClientFriend rFriend = SocialScene.Friend(ms_rFriend.Account.pkAccount);
            // The popup the friend-help list's card opens for a friend staying in a dungeon
            // (View_Friend_KaKao_Help.OnClick_Friend); the stand-in's zone has no friend in an area,
            // so the list doesn't offer one.
            UIOpenHelper.OpenPopup_DungeonInviteMessage(true, rFriend.Self);
            View_Popup_InviteMessage rPopup = null;
            Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<View_Popup_InviteMessage>().FirstOrDefault()) != null && rPopup.GetComponentsInChildren<Unit_InviteMessage>().Length == 2, 5f));

            // The second message of the table; the friend isn't on the zone, so the call doesn't go out.
            Unit_InviteMessage rMessage = rPopup.GetComponentsInChildren<Unit_InviteMessage>().First(m => m.InviteMessage.idxMessage == 2);
            Assert.Equal(string.Empty, SocialScene.Tap(rMessage, null));
            Assert.Equal(UIHelper.STR(410020023, UIHelper.NickName(rFriend)), SocialScene.BoxText());
            SocialScene.CloseBoxes();
        }

        [Fact]
        public void FriendHelpListInvitesAFriendInAnAreaAndItsRejectIsShown()
        {
            IntoDungeon();
            COther rB = SocialScene.MakeFriend();
            CClientFriend rFriend = SocialScene.Friend(rB.Account.pkAccount);
            using (CZoneOther rZone = new CZoneOther(rB, 201))
            {
                // The stage mark's friend button: the help list shows the friend in its dungeon; a tap
                // on its card opens the invite popup, and the first message goes to the friend's hero.
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark OnClick_Friend", PlayerLoop.RunFrames));
                FriendCard_KaKao_Help rCard = null;
                Assert.True(GameClient.RunUntil(() => (rCard = Object.FindObjectsOfType<FriendCard_KaKao_Help>().FirstOrDefault(c => c.TextName.text == UIHelper.NickName(rFriend))) != null && rFriend.IsStayArea, 5f));
                Assert.Equal(string.Empty, SocialScene.Tap(rCard, null));
                View_Popup_InviteMessage rPopup = null;
                Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<View_Popup_InviteMessage>().FirstOrDefault()) != null && rPopup.GetComponentsInChildren<Unit_InviteMessage>().Length == 2, 5f));
                Assert.Equal(string.Empty, SocialScene.Tap(rPopup.GetComponentsInChildren<Unit_InviteMessage>().First(m => m.InviteMessage.idxMessage == 1), null));
                ZTOC_FRIEND_CALL sCall = new ZTOC_FRIEND_CALL();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_FRIEND_CALL, ref sCall));
                Assert.Equal("1", sCall.strMessage);
                Assert.Equal(UIHelper.STR(410020024, UIHelper.NickName(rFriend)), SocialScene.BoxText());
                SocialScene.CloseBoxes();

                // The friend's client rejects with the reject list's first message.
                CTOZ_FRIEND_REJECT sReject = new CTOZ_FRIEND_REJECT();
                sReject.idAvatar = sCall.idBeckoner;
                sReject.strNickname = rB.Account.strNickname;
                sReject.strMessage = "1";
                rZone.Send(OPCODE_TYPE.CTOZ_FRIEND_REJECT, sReject);
                Assert.Equal(UIHelper.STR(410020030, new object[] { UIHelper.NickName(rB.Account.strNickname), "Sorry, not now." }), SocialScene.BoxText());
                SocialScene.CloseBoxes();
            }
        }

        /// <summary>The friend's client calls the player into its area (its own invite popup's message).</summary>
        private static DelayPacketData_OnFriendCall CallFromFriend(CZoneOther rZone, string strMessage)
        {
            CTOZ_FRIEND_CALL sCall = new CTOZ_FRIEND_CALL();
            sCall.idFriend = new CSimulationIdentity(SOB_TYPE.FRIEND, SocialScene.Me.pkAccount).Identity;
            sCall.strMessage = strMessage;
            MyUIUnitBase rDlg = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Dungeon_FriendCallButton, ref rDlg));
            object rShown = rDlg.UserData;
            rZone.Send(OPCODE_TYPE.CTOZ_FRIEND_CALL, sCall);
            Assert.True(GameClient.RunUntil(() => rDlg.IsShow && rDlg.UserData is DelayPacketData_OnFriendCall && rDlg.UserData != rShown, 5f));
            return (DelayPacketData_OnFriendCall)rDlg.UserData;
        }

        [Fact]
        public void CallFromAFriendInAnAreaShowsTheCallDialog()
        {
            IntoDungeon();
            using (CZoneOther rZone = new CZoneOther(ms_rFriend, 201))
            {
                DelayPacketData_OnFriendCall rCall = CallFromFriend(rZone, "1");
                Assert.Equal(ms_rFriend.Account.strNickname, rCall.strNickname);
                Assert.Equal(201u, rCall.idxArea);
                Assert.Equal("1", rCall.strMessage);
                Assert.Equal(rZone.HeroIdentity, rCall.rBeckonerIdentity.Identity);
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Dungeon_FriendCallButton);
            }
        }

        [Fact]
        public void CallFromAFriendIsRejectedFromTheRejectList()
        {
            IntoDungeon();
            using (CZoneOther rZone = new CZoneOther(ms_rFriend, 201))
            {
                CallFromFriend(rZone, "2");
                // The call window's refuse opens the invite popup's reject list, for the caller's hero.
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + CallWindow + " OnClick_Refuse", PlayerLoop.RunFrames));
                View_Popup_InviteMessage rPopup = null;
                Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<View_Popup_InviteMessage>().FirstOrDefault(p => p.IsStarted && !((View_Popup_InviteMessage.Config)((Dlg_Popup.Config)p.UserData).UserData).isInvite)) != null, 5f));
                Unit_InviteMessage rMessage = rPopup.GetComponentsInChildren<Unit_InviteMessage>().Single();
                Assert.Equal("Sorry, not now.", rMessage.InviteMessage.strMessage);
                Assert.Equal(string.Empty, SocialScene.Tap(rMessage, null));

                // The caller's client hears the player's nickname and the message's index.
                ZTOC_FRIEND_REJECT sReject = new ZTOC_FRIEND_REJECT();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_FRIEND_REJECT, ref sReject));
                Assert.Equal(SocialScene.Me.strNickname, sReject.strNickname);
                Assert.Equal("1", sReject.strMessage);
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Dungeon_FriendCallButton);
            }
        }

        [Fact]
        public void CallFromAFriendIsJoinedIntoTheFriendsArea()
        {
            IntoDungeon();
            // The friend's area of the player's index is its own (secret): else, before the player's area starts, the
            // friend's opening would join the player's.
            using (CZoneOther rZone = new CZoneOther(ms_rFriend, 202, true))
            {
                // The friend's area has started: its mobs are out.
                ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AREA_ENTER, ref sEnter));
                CTOZ_AREA_START sStart = new CTOZ_AREA_START();
                sStart.idArea = sEnter.idArea;
                rZone.Send(OPCODE_TYPE.CTOZ_AREA_START, sStart);
                ZTOC_MOB_ATTACH sMob = new ZTOC_MOB_ATTACH();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_MOB_ATTACH, ref sMob));
                DelayPacketData_OnFriendCall rCall = CallFromFriend(rZone, "1");
                // The call window shows the caller and the message; its join asks to enter the caller's area.
                View_Dungeon_FriendCallButton rWindow = null;
                Assert.True(GameClient.RunUntil(() => (rWindow = Object.FindObjectsOfType<View_Dungeon_FriendCallButton>().FirstOrDefault(w => w.gameObject.activeInHierarchy)) != null && rWindow.Text_Nickname.text == UIHelper.NickName(ms_rFriend.Account.strNickname), 5f));
                UISavedValue.IsMoveDungeonByFriendCall = false;
                NGUI_PageController_Dungeon rPage = NGUI_PageController_Dungeon.This;
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + CallWindow + " OnClick_Join", PlayerLoop.RunFrames));

                // The dungeon's page loads anew in the friend's area, told the move came from a call.
                Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != rPage && NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
                Assert.True(UISavedValue.IsMoveDungeonByFriendCall);
                Assert.Equal(rCall.rAreaIdentity.Identity, Simulation.Area.Self.Identity);
                Assert.Equal(202u, Simulation.Area.AreaIndex);
                // The caller's hero is told of the player's hero in its area.
                ZTOC_AVATAR_ATTACH sAttach = new ZTOC_AVATAR_ATTACH();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, ref sAttach));
                Assert.Equal(Simulation.Hero.Self.Identity, sAttach.idAvatar);
                // The player's hero stands beside the caller's, not on it, and sees the area's living mobs.
                CClientAvatar rCaller = null;
                Assert.True(GameClient.RunUntil(() => Simulation.ActorManager.LookupActor(new CSimulationIdentity(rZone.HeroIdentity), ref rCaller) && rCaller.IsPublish, 10f));
                Assert.NotEqual(rCaller.Location.SourcePoint.X, Simulation.Hero.Location.SourcePoint.X);
                Assert.True(GameClient.RunUntil(() => DungeonPlayer.Mobs().Any(m => m.Self.Identity == sMob.idMob), 5f));
            }
        }

        [Fact]
        public void FriendWhoCameOnTheCallIsNotCalledAgain()
        {
            IntoDungeon();
            COther rB = SocialScene.MakeFriend();
            CClientFriend rFriend = SocialScene.Friend(rB.Account.pkAccount);
            using (CZoneOther rZone = new CZoneOther(rB, 201))
            {
                // The friend's client takes a call of the player's into the player's area (the agree
                // its call window would send).
                CTOZ_FRIEND_AGREE sAgree = new CTOZ_FRIEND_AGREE();
                sAgree.idAvatar = rZone.HeroIdentity;
                sAgree.idArea = Simulation.Area.Self.Identity;
                rZone.Send(OPCODE_TYPE.CTOZ_FRIEND_AGREE, sAgree);
                ZTOC_FRIEND_AGREE sAgreed = new ZTOC_FRIEND_AGREE();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_FRIEND_AGREE, ref sAgreed));
                Assert.Equal(sAgree.idArea, sAgreed.idNextArea);

                // The help list shows the friend in the player's own area: its card says the friend can't help.
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Friend);
                PlayerLoop.RunFrames(2);
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark OnClick_Friend", PlayerLoop.RunFrames));
                FriendCard_KaKao_Help rCard = null;
                Assert.True(GameClient.RunUntil(() => (rCard = Object.FindObjectsOfType<FriendCard_KaKao_Help>().FirstOrDefault(c => c.TextName.text == UIHelper.NickName(rFriend))) != null && rFriend.AreaIdentity.IsSame(Simulation.Area.Self), 5f));
                Assert.Equal(string.Empty, SocialScene.Tap(rCard, null));
                Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410020025u) + "\""), 5f));
                Assert.Null(Object.FindObjectsOfType<View_Popup_InviteMessage>().FirstOrDefault(p => p.IsStarted));
            }
        }

        [Fact]
        public void FriendHelpListOpenedAgainWhileItsCardsComeInShowsEveryFriend()
        {
            IntoDungeon();
            SocialScene.MakeFriend();
            SocialScene.MakeFriend();
            int nFriends = Simulation.Home.FriendInventory.IterateContent().OfType<CClientFriend>().Count(f => f.SortType == FRIEND_SORT_TYPE.FST_AVATAR);
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Friend);
            PlayerLoop.RunFrames(2);
            // The stage mark's friend button again while the list adds its cards, one a frame: the list is built anew.
            string strTap = "tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark OnClick_Friend";
            Assert.Equal(string.Empty, PlayerScene.Execute(strTap, PlayerLoop.RunFrames));
            View_Friend_KaKao_Help rList = null;
            Assert.True(GameClient.RunUntil(() => (rList = SocialScene.Window<View_Friend_KaKao_Help>(UI_UNIT_ID.Dlg_Friend)) != null && rList.gridList.transform.childCount == 1, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute(strTap, PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => rList.gridList.GetComponentsInChildren<FriendCard_KaKao_Help>().Length == nFriends, 5f));
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Friend);
        }

        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
    }

    /// <summary>
    /// A friend request from a dungeon area: another player's hero in the area, its status bar's
    /// add-friend button (View_ActorStatusBar_User), over the zone stand-in. A class of its own, so that
    /// the area is the player's own, with no hero of another test's calls where this one's enters.
    /// </summary>
    public class SocialAreaFriendTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        [Fact]
        public void FriendRequestToAHeroInTheAreaIsAgreedByTheOtherSide()
        {
            SocialScene.EnterTown();
            DungeonPlayer.Choose(202);
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            COther rB = new COther();
            using (CZoneOther rZone = new CZoneOther(rB, 201))
            {
                // The other's hero comes into the player's area; the player's tap on it opens its status bar.
                rZone.EnterPlayersArea();
                CClientAvatar rOther = null;
                Assert.True(GameClient.RunUntil(() => Simulation.ActorManager.LookupActor(new CSimulationIdentity(rZone.HeroIdentity), ref rOther) && rOther.IsPublish, 10f));
                GameObject rObject = null;
                Assert.True(CSnapshotRule.LookUpGameObject(rOther, ref rObject));
                Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rObject), PlayerLoop.RunFrames));
                View_ActorStatusBar_User rBar = null;
                Assert.True(GameClient.RunUntil(() => (rBar = DungeonPlayer.Shown<View_ActorStatusBar_User>()) != null && rBar.IsActive && rBar.BtnAddFriend.activeInHierarchy, 5f));

                // Its add-friend button: the zone keeps the request, the player's client shows it and mails the other the note that asks back.
                Assert.Equal(string.Empty, SocialScene.Tap(rBar, "OnClick_AddFriend"));
                Assert.Equal(UIHelper.STR(410020003u, UIHelper.NickName(rB.Account.strNickname)), SocialScene.BoxText());
                Assert.Equal(FRIEND_STATE_TYPE.FS_REQUEST, SocialScene.Friend(rB.Account.pkAccount).StateType);
                Assert.True(GameClient.RunUntil(() => { lock (Server.Program.World.SyncRoot) { return rB.Account.mapNote.Values.Any(n => n.strUser == SocialScene.Me.strUser); } }, 5f));
                SocialScene.CloseBoxes();

                // The other's note box's add button asks back: both are friends.
                Assert.Equal(OPCODE_TYPE.DTOC_FRIEND_REQUEST, rB.Do(OPCODE_TYPE.CTOD_FRIEND_REQUEST, "strUser", SocialScene.Me.strUser));
                lock (Server.Program.World.SyncRoot)
                {
                    Assert.Equal((int)FRIEND_STATE_TYPE.FS_ADMIT, rB.Account.mapFriend[SocialScene.Me.pkAccount].eStateType);
                    Assert.Equal((int)FRIEND_STATE_TYPE.FS_ADMIT, SocialScene.Me.mapFriend[rB.Account.pkAccount].eStateType);
                }
            }
        }
    }

    /// <summary>
    /// A multi-player dungeon (area 201, its area row's capacity four) that another player has opened and not
    /// started is joined by the player who goes in next: each sees the other's hero.
    /// </summary>
    public class DungeonMeetTests
    {
        [Fact]
        public void APlayerGoingIntoAnOpenMultiPlayerAreaMeetsItsMaster()
        {
            SocialScene.EnterTown();
            COther rOther = new COther();
            using (CZoneOther rZone = new CZoneOther(rOther, 201))
            {
                ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AREA_ENTER, ref sEnter));
                Assert.True(sEnter.bMaster);

                DungeonPlayer.Choose(201);
                Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
                CClientSimulationComponent rSim = CClientSimulationComponent.Instance;
                Assert.Equal(sEnter.idArea, rSim.Area.Self.Identity);
                Assert.False(rSim.Area.IsDungeonMaster);
                // The other's hero stands in the area with its name card; the other is told of the player's hero.
                CClientAvatar rHero = null;
                Assert.True(GameClient.RunUntil(() => rSim.ActorManager.LookupActor(new CSimulationIdentity(rZone.HeroIdentity), ref rHero) && rHero.IsPublish, 5f));
                Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("NameCard_User/TextName \"" + UIHelper.NickName(rOther.Account.strNickname) + "\""), 5f));
                ZTOC_AVATAR_ATTACH sAttach = new ZTOC_AVATAR_ATTACH();
                Assert.True(rZone.Wait(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, ref sAttach));
                Assert.Equal(rSim.Hero.Self.Identity, sAttach.idAvatar);
                // The player's hero stands at its own entry point beside the master's, as the other sees it.
                Assert.Equal(sAttach.pt3dSource.x, rSim.Hero.Location.SourcePoint.X);
                Assert.NotEqual(rHero.Location.SourcePoint.X, rSim.Hero.Location.SourcePoint.X);
            }
        }
    }
}
