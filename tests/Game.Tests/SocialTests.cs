using ION;
using ION.Rule;
using ION.Simulation;
using Server;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// Friends, notes and gifts through the client's own requests, handlers and town page, with two
    /// accounts on the in-process domain.
    /// </summary>
    public class SocialTests
    {
        private readonly ITestOutputHelper m_rOutput;
        public SocialTests(ITestOutputHelper rOutput) { m_rOutput = rOutput; }

        private static CClientFriend Friend(uint pkAccount)
        {
            return SocialBench.Instance.Friend(pkAccount);
        }

        [Fact]
        public void SearchedFriendWaitsUntilTheOtherSideAsksBack()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rB = rBench.Login(612);
            CServerAccount rA = rBench.Login(611);

            // The town page asks for each account the search finds.
            UISavedValue.StrFriendSearch_Target = rB.strNickname;
            Assert.True(rBench.Client.SendFriendSearch(rB.strNickname));
            rBench.Pump();
            Assert.Equal(FRIEND_STATE_TYPE.FS_REQUEST, Friend(rB.pkAccount).StateType);

            // The other side sees the request and agrees by asking back: both are friends.
            rBench.Login(rB.pkAccount);
            Assert.Equal(FRIEND_STATE_TYPE.FS_REQUEST, Friend(rA.pkAccount).StateType);
            Assert.True(rBench.Client.SendFriendRequest(rA.strUser));
            rBench.Pump();
            Assert.Contains(OPCODE_TYPE.DTOC_FRIEND_REQUEST, rBench.Replies);
            rBench.Login(rB.pkAccount);
            Assert.Equal(FRIEND_STATE_TYPE.FS_ADMIT, Friend(rA.pkAccount).StateType);
            rBench.Login(rA.pkAccount);
            Assert.Equal(FRIEND_STATE_TYPE.FS_ADMIT, Friend(rB.pkAccount).StateType);
        }

        [Fact]
        public void SearchForANameThatIsNotThereShowsTheClientsMessage()
        {
            SocialBench rBench = SocialBench.Instance;
            rBench.Login(621);

            UISavedValue.StrFriendSearch_Target = "Nobody";
            Assert.True(rBench.Client.SendFriendSearch("Nobody"));
            rBench.Pump();
            Assert.Equal(UIHelper.STR(410020015u, "Nobody"), rBench.LastMessage());
            m_rOutput.WriteLine(rBench.LastMessage());
        }

        [Fact]
        public void DisownedFriendLeavesBothLists()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rB = rBench.Login(632);
            CServerAccount rA = rBench.Login(631);
            rBench.MakeFriends(rA, rB);
            Assert.Equal(FRIEND_STATE_TYPE.FS_ADMIT, Friend(rB.pkAccount).StateType);

            Assert.True(rBench.Client.SendFriendDisown(Friend(rB.pkAccount).Self));
            rBench.Pump();
            Assert.Null(Friend(rB.pkAccount));
            Assert.Equal(UIHelper.STR(410020005u, UIHelper.NickName(rB.strNickname)), rBench.LastMessage());

            rBench.Login(rB.pkAccount);
            Assert.Null(Friend(rA.pkAccount));
        }

        [Fact]
        public void VisitAFriendsTownAndTakeTheVisitReward()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rB = rBench.Login(642);
            CServerAccount rA = rBench.Login(641);
            rBench.MakeFriends(rA, rB);
            rA.nEp = 10;
            int nGold = rA.nGold;
            rBench.Login(rA.pkAccount);

            CClientFriend rFriend = Friend(rB.pkAccount);
            Assert.True(rBench.Client.SendFriendVisit(rFriend.Self, rFriend.SortType));
            rBench.Pump();
            Assert.Equal(rB.pkLand, rBench.Client.Land.Self.Object);
            Assert.Equal(rA.pkLand, rBench.Client.Home.Self.Object);

            Assert.True(rBench.Client.SendFriendReward());
            rBench.Pump();
            Assert.Contains(OPCODE_TYPE.DTOC_FRIEND_REWARD, rBench.Replies);
            Assert.Equal(11, rBench.Client.Home.Ep.Current);
            Assert.Equal(nGold + 100, rBench.Client.Home.Money.Gold);
            Assert.True(rBench.Client.Home.FriendInventory.IsExistContent(rFriend.Self));

            // The next reward for this friend waits a day.
            Assert.True(rBench.Client.SendFriendReward());
            rBench.Pump();
            Assert.Equal(11, rBench.Client.Home.Ep.Current);
        }

        [Fact]
        public void EnergyGiftArrivesAsANoteWhoseItemTheFriendTakesThenTears()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rB = rBench.Login(652);
            CServerAccount rA = rBench.Login(651);
            rBench.MakeFriends(rA, rB);

            // What Unit_NewFriend_Rank.SendEnergyToFriend sends.
            Assert.True(rBench.Client.SendFriendPost(rB.pkAccount, CClientOption.Instance.User, CClientOption.Instance.Nickname, "A gift", 90019, 1));
            rBench.Pump();
            Assert.Equal(new[] { OPCODE_TYPE.DTOC_FRIEND_POST, OPCODE_TYPE.DTOC_NOTE_POST }, rBench.Replies.GetRange(rBench.Replies.Count - 2, 2).ToArray());

            rBench.Login(rB.pkAccount);
            Assert.True(rBench.Client.SendNoteList(0));
            rBench.Pump();
            CClientNote rGiftNote = null;
            foreach (CClientNote rNote in rBench.Client.Land.NoteInventory.IterateContent())
            {
                m_rOutput.WriteLine(rNote.ToString());
                if (rNote.Message == "A gift") { rGiftNote = rNote; }
            }
            Assert.NotNull(rGiftNote);
            Assert.Equal(rA.strUser, rGiftNote.User);
            Assert.Equal(1, rGiftNote.GiftInventory.SizeContent());

            rB.nEp = 10;
            rBench.Client.Land.Ep.Current = 10;
            CClientItem rGift = null;
            foreach (CClientItem rItem in rGiftNote.GiftInventory.IterateContent()) { rGift = rItem; }
            Assert.True(rBench.Client.SendNoteItem(rGiftNote.Self, rGift.Self));
            rBench.Pump();
            Assert.Contains(OPCODE_TYPE.DTOC_NOTE_ENERGY, rBench.Replies);
            Assert.DoesNotContain(OPCODE_TYPE.DTOC_NOTE_ENERGY, rBench.Refused);
            Assert.Equal(0, rGiftNote.GiftInventory.SizeContent());
            Assert.Equal(11, rBench.Client.Land.Ep.Current);

            Assert.True(rBench.Client.SendNoteTear(rGiftNote.Self));
            rBench.Pump();
            Assert.False(rBench.Client.Land.NoteInventory.IsExistContent(rGiftNote.Self));
            Assert.DoesNotContain(rGiftNote.Self.Object, rB.mapNote.Keys);
        }

        [Fact]
        public void GiftWorkshopTurnsMaterialsIntoTheGiftItsTableNames()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rA = rBench.Login(661);
            Assert.True(rBench.Client.SendCheatItem(2001));
            Assert.True(rBench.Client.SendCheatItem(2002));
            rBench.Pump();
            System.Collections.Generic.List<uint> ltMaterial = new System.Collections.Generic.List<uint>(rA.mapItem.Keys);
            Assert.Equal(2, ltMaterial.Count);

            Assert.True(rBench.Client.SendWorkGift(ltMaterial));
            rBench.Pump();
            Assert.Contains(OPCODE_TYPE.DTOC_WORK_GIFT, rBench.Replies);
            Assert.DoesNotContain(OPCODE_TYPE.DTOC_WORK_GIFT, rBench.Refused);

            // The materials carry no FP in the tables: the total is 1, whose gift unit is item 2003.
            CClientItem rGift = null;
            foreach (CClientItem rItem in rBench.Client.Land.ItemInventory.IterateContent())
            {
                Assert.DoesNotContain(rItem.Self.Object, ltMaterial);
                if (rItem.ItemIndex == 2003) { rGift = rItem; }
            }
            Assert.NotNull(rGift);
            Assert.Single(rA.mapItem.Values);
        }

        [Fact]
        public void NotePostedFromTheNoteDialogIsListedOnTheBoard()
        {
            SocialBench rBench = SocialBench.Instance;
            CServerAccount rA = rBench.Login(671);

            // Dlg_Note's post button with text typed in its input.
            UnityEngine.GameObject rObject = new UnityEngine.GameObject("Dlg_Note");
            Dlg_Note rDialog = rObject.AddComponent<Dlg_Note>();
            rDialog.Text_Input.text = "Hello board";
            rDialog.SendMessage("OnClick_Post");
            rBench.Pump();
            Assert.Contains(OPCODE_TYPE.DTOC_NOTE_MAIL, rBench.Replies);
            Assert.Equal(string.Empty, rDialog.Text_Input.text);

            Assert.True(rBench.Client.SendNoteList(rBench.Client.Land.NoteInventory.SizeContent()));
            rBench.Pump();
            CClientNote rPosted = null;
            foreach (CClientNote rNote in rBench.Client.Land.NoteInventory.IterateContent())
            {
                if (rNote.Message == "Hello board") { rPosted = rNote; }
            }
            Assert.NotNull(rPosted);
            Assert.Equal(rA.strNickname, rPosted.Writer);
            Assert.Equal(rA.strUser, rPosted.User);
        }

        [Fact]
        public void RecommendationsSkipFriendsAndStopAtFive()
        {
            SocialBench rBench = SocialBench.Instance;
            for (uint pkAccount = 683; pkAccount <= 689; ++pkAccount) { rBench.Login(pkAccount); }
            CServerAccount rB = rBench.Login(682);
            CServerAccount rA = rBench.Login(681);
            rBench.MakeFriends(rA, rB);

            UISavedValue.FriendRecommendList.Clear();
            Assert.True(rBench.Client.SendFriendRecommend(rA.pkAccount, rA.nLevel));
            rBench.Pump();
            Assert.Equal(5, UISavedValue.FriendRecommendList.Count);
            foreach (LIST_FRIEND_DATA sFriend in UISavedValue.FriendRecommendList)
            {
                Assert.NotEqual(rA.pkAccount, sFriend.pkAccount);
                Assert.NotEqual(rB.pkAccount, sFriend.pkAccount);
            }
        }
    }
}