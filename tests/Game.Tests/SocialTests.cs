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
            CClientFriend rFriend = null;
            CClientSimulationComponent.Instance.Land.FriendInventory.LookupContent<CClientFriend>(new CSimulationIdentity(SOB_TYPE.FRIEND, pkAccount), ref rFriend);
            return rFriend;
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
    }
}
