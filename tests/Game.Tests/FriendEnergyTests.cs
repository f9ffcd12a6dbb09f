using System;
using System.Collections.Generic;
using System.Linq;

using ION;
using ION.Simulation;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Energy sent to a friend from the friend list's rows (Unit_NewFriend_Rank's energy button,
    /// FriendEnergyButtonMgr). The button shows only when the notice says so (IsShowKakaoEnergy), and
    /// the client reads the notice from the CDN only on a phone build's start (the Patch scene, then
    /// the town's load on a new login): these tests start there, not at Main as GameClient.Start does.
    /// </summary>
    public class FriendEnergyTests
    {
        private static bool ms_bStarted;

        private static CClientFriend Friend(COther rOther) { return SocialScene.Friend(rOther.Account.pkAccount); }

        /// <summary>The Patch scene, sign-in and the town (its notice box closed).</summary>
        private static void EnterTown()
        {
            if (!ms_bStarted)
            {
                PatchStart.EnterTown();
                ms_bStarted = true;
            }
            SocialScene.EnterTown();
        }

        private static List<Unit_NewFriend_Rank> Cards()
        {
            View_New_Friend_Rank rView = SocialScene.Window<View_New_Friend_Rank>(UI_UNIT_ID.Dlg_New_Friend);
            return rView == null ? new List<Unit_NewFriend_Rank>() : rView.GetComponentsInChildren<Unit_NewFriend_Rank>().ToList();
        }

        /// <summary>The friend list the town menu bar's friend button opens, once it shows the card of this nickname.</summary>
        private static Unit_NewFriend_Rank OpenFriendCard(string strNickname)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_Friend", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Cards().Any(c => c.textNickname.text == strNickname), 5f));
            return Cards().First(c => c.textNickname.text == strNickname);
        }

        private static bool NoteArrived(COther rFriend, string strMessage)
        {
            lock (Server.Program.World.SyncRoot) { return rFriend.Account.mapNote.Values.Any(n => n.strMessage == strMessage); }
        }

        [Fact]
        public void EnergySentFromTheFriendListArrivesAsANoteWithTheEnergyItem()
        {
            EnterTown();
            string strGift = UIHelper.STR(414000003, UIHelper.NickName(CClientOption.Instance.Nickname));
            foreach (COther rFriend in new[] { SocialScene.MakeFriend(), SocialScene.MakeFriend() })
            {
                string strName = UIHelper.NickName(Friend(rFriend));
                Unit_NewFriend_Rank rCard = OpenFriendCard(strName);
                Assert.True(rCard.energyButtonMgr.IsCanSendKakaoMessage);
                Assert.Equal(string.Empty, SocialScene.Tap(rCard.energyButtonMgr, null));

                // The client answers the post's reply with the note itself, tells the player, and the row shows it sent.
                Assert.True(GameClient.RunUntil(() => NoteArrived(rFriend, strGift), 5f));
                lock (Server.Program.World.SyncRoot)
                {
                    CServerNote rNote = rFriend.Account.mapNote.Values.Single(n => n.strMessage == strGift);
                    Assert.Equal(SocialScene.Me.strUser, rNote.strUser);
                    Assert.Equal(90019u, rNote.ltItem.Single().idxItem);
                }
                Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(414000014u, strName) + "\""), 5f));
                Assert.True(GameClient.RunUntil(() => rCard.energyButtonMgr.FriendButton_Already.activeSelf, 5f));
                Assert.False(rCard.energyButtonMgr.FriendButton_Normal.activeSelf);
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_New_Friend);
            }
        }

        [Fact]
        public void EnergyToAFriendAgainTheSameDayShowsTheTimeLeft()
        {
            EnterTown();
            COther rB = SocialScene.MakeFriend();
            string strName = UIHelper.NickName(Friend(rB));
            string strGift = UIHelper.STR(414000003, UIHelper.NickName(CClientOption.Instance.Nickname));
            Unit_NewFriend_Rank rCard = OpenFriendCard(strName);
            Assert.Equal(string.Empty, SocialScene.Tap(rCard.energyButtonMgr, null));
            Assert.True(GameClient.RunUntil(() => NoteArrived(rB, strGift) && rCard.energyButtonMgr.FriendButton_Already.activeSelf, 5f));

            // The row shows it sent; a day must pass: the client's box tells the time left, and nothing more is sent.
            Assert.Equal(string.Empty, SocialScene.Tap(rCard.energyButtonMgr, null));
            Assert.Equal(UIHelper.STR(500010021, "24" + UIHelper.STR(500010001) + " "), SocialScene.BoxText());
            SocialScene.CloseBoxes();
            lock (Server.Program.World.SyncRoot) { Assert.Single(rB.Account.mapNote.Values, n => n.strMessage == strGift); }
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_New_Friend);
        }
    }
}
