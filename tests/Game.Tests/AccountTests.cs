using System.Linq;
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Task;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The account, shop and test-button jobs: each sends through the client's own request code
    /// (CClientSimulationComponent / CClientTaskComponent) to the server stand-in and checks what
    /// the client's handlers made of the answer.
    /// </summary>
    public class AccountTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        private static bool HasItem(uint idxItem)
        {
            return Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.ItemIndex == idxItem);
        }

        [Fact]
        public void ShopBuyForGoldTakesThePriceAndSellGivesTheSellPrice()
        {
            AccountHarness.Login(7101);
            // The town page's shop reactors (its controller is not opened here) only record.
            Simulation.OnShopBuy = (rItem) => true;
            Simulation.OnShopSell = (idxItem, nNumber) => true;
            int nGold = Simulation.Land.Money.Gold;

            // 5001 costs 100 gold in the gold price table.
            Assert.True(Simulation.SendShopBuy(5001, MONEY_TYPE.MONEY_GOLD, 1, true));
            Assert.True(AccountHarness.Until(() => HasItem(5001)));
            Assert.Equal(nGold - 100, Simulation.Land.Money.Gold);

            CClientItem rItem = Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().First(i => i.ItemIndex == 5001);
            Assert.True(Simulation.SendShopSell(rItem.Self, rItem.Level, 1));
            Assert.True(AccountHarness.Until(() => !HasItem(5001)));
            // Sold for the price the client's item table shows.
            ION.Share.CItemDataTable rItemTable = null;
            ION.Share.CItemData rData = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref rItemTable));
            Assert.True(rItemTable.LookupData(5001, ref rData));
            Assert.Equal(nGold - 100 + rData.SellPrice.Gold, Simulation.Land.Money.Gold);
        }

        [Fact]
        public void ShopBuyForGemsWithoutGemsIsRefusedAndChangesNothing()
        {
            AccountHarness.Login(7301);
            Assert.True(Simulation.SendCheatMoney(-Simulation.Land.Money.Gem, 0));
            Assert.True(AccountHarness.Until(() => Simulation.Land.Money.Gem == 0));

            SYSTEM_MESSAGE_TYPE eMessage = SYSTEM_MESSAGE_TYPE.DONT_WORRY;
            CClientSimulationComponent.ReactorDomainMessage rBefore = Simulation.OnDomainMessage;
            Simulation.OnDomainMessage += (eMessageType, eProcessType) => { eMessage = eMessageType; return true; };
            try
            {
                // 7001 costs 10 gems.
                Simulation.OnShopBuy = (rItem) => true;
                Assert.True(Simulation.SendShopBuy(7001, MONEY_TYPE.MONEY_GEM, 1, true));
                Assert.True(AccountHarness.Until(() => eMessage != SYSTEM_MESSAGE_TYPE.DONT_WORRY));
            }
            finally
            {
                Simulation.OnDomainMessage = rBefore;
            }
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_GEM, eMessage);
            Assert.False(HasItem(7001));
        }

        [Fact]
        public void AccountBindGivesTheAccountTheHubUser()
        {
            AccountHarness.Login(7401);
            Assert.True(Simulation.SendAccountBind("hub-7401", CClientOption.Instance.Nickname));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.User == "hub-7401"));
            Assert.Equal("hub-7401", AccountHarness.World.LookupAccount(7401).strUser);
        }

        [Fact]
        public void AccountChangeToAUserAnotherAccountHoldsIsRefused()
        {
            AccountHarness.Login(7501);
            string strOther = CClientOption.Instance.User;
            AccountHarness.Login(7502);
            string strNickname = CClientOption.Instance.Nickname;

            BIND_RESULT_TYPE eResult = BIND_RESULT_TYPE.UNKNOWN;
            CClientSimulationComponent.ReactorOnAccountChange rBefore = Simulation.OnAccountChange;
            Simulation.OnAccountChange += (eResultType, strUser) => { eResult = eResultType; return true; };
            try
            {
                Assert.True(Simulation.SendAccountChange(MARKET_TYPE.UNKNOWN, CClientOption.Instance.User, strOther, string.Empty));
                Assert.True(AccountHarness.Until(() => eResult != BIND_RESULT_TYPE.UNKNOWN));
            }
            finally
            {
                Simulation.OnAccountChange = rBefore;
            }
            Assert.Equal(BIND_RESULT_TYPE.EXIST_ACCOUNT, eResult);
            Assert.Equal(strNickname, CClientOption.Instance.Nickname);
        }

        [Fact]
        public void AccountDeleteClearsThePlayTime()
        {
            AccountHarness.Login(7601);
            CClientOption.Instance.PlayMinute = 25;
            Assert.True(Simulation.SendAccountDelete());
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.PlayMinute == 0));
            Assert.Equal(string.Empty, AccountHarness.World.LookupAccount(7601).strNickname);
        }

        [Fact]
        public void HubSignInOpensTheHubUsersLand()
        {
            AccountHarness.Start();
            AccountHarness.LogoutIfIn();
            Assert.True(CClientTaskComponent.Instance.ConnectDomain());
            Assert.True(CClientTaskComponent.Instance.Auth("HubPlayer", MARKET_TYPE.UNKNOWN, 'U', string.Empty, "hub-user-1", "device-1", "session-1"));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.User == "hub-user-1" && Simulation.Land != null
                && Simulation.Land.Self.Object == AccountHarness.World.LookupUser("hub-user-1").pkLand));
            Assert.Equal("HubPlayer", CClientOption.Instance.Nickname);
        }

        [Fact]
        public void KakaoSignInOpensTheKakaoUsersLand()
        {
            AccountHarness.Start();
            AccountHarness.LogoutIfIn();
            Assert.True(CClientTaskComponent.Instance.ConnectDomain());
            Assert.True(CClientTaskComponent.Instance.Auth("카카오친구", MARKET_TYPE.UNKNOWN, 'U', string.Empty, "kakao-user-1", string.Empty, "client", "token", "1.0"));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.User == "kakao-user-1" && Simulation.Land != null
                && Simulation.Land.Self.Object == AccountHarness.World.LookupUser("kakao-user-1").pkLand));
            // The request escapes the name for the wire; the login answer's reader turns it back.
            Assert.Equal("카카오친구", CClientOption.Instance.Nickname);
        }
    
        [Fact]
        public void CashShopPurchaseStaysUnpaid()
        {
            AccountHarness.Login(7701);
            InAppUnityScript rInApp = GameMain.This.GetComponent<InAppUnityScript>();
            Assert.NotNull(rInApp);
            int nGem = Simulation.Land.Money.Gem;

            // The cash shop opens the store step by step (initialize, then start).
            for (int i = 0; i < 4 && rInApp.ShopStart(); ++i) { AccountHarness.Frames(2); }
            Assert.NotNull(InAppUnityScript.m_InAppItems);
            Assert.True(rInApp.ItemBuy(InAppUnityScript.m_InAppItems[0]));
            Assert.False(rInApp.CanBuyItem());

            // Billing answers unpaid: the client's failure callback clears the purchase in
            // flight, no receipt goes to the server and no gem arrives.
            Assert.True(AccountHarness.Until(() => rInApp.CanBuyItem()));
            AccountHarness.Frames(20);
            Assert.Equal(nGem, Simulation.Land.Money.Gem);
            rInApp.ShopEnd();
        }
    
        [Fact]
        public void LogoutLetsGoOfTheLandAndTheServerForgetsTheSession()
        {
            AccountHarness.Login(7901);
            AccountHarness.LogoutIfIn();
            Assert.False(Simulation.IsExistHome());
            Assert.Equal(0u, CClientOption.Instance.AccountKey);

            // A request on the old session is refused with the server's own message.
            SYSTEM_MESSAGE_TYPE eMessage = SYSTEM_MESSAGE_TYPE.DONT_WORRY;
            CClientSimulationComponent.ReactorDomainMessage rBefore = Simulation.OnDomainMessage;
            Simulation.OnDomainMessage = (eMessageType, eProcessType) => { eMessage = eMessageType; return true; };
            try
            {
                Assert.True(Simulation.SendNoteLoad());
                Assert.True(AccountHarness.Until(() => eMessage != SYSTEM_MESSAGE_TYPE.DONT_WORRY));
            }
            finally
            {
                Simulation.OnDomainMessage = rBefore;
            }
            Assert.Equal(SYSTEM_MESSAGE_TYPE.SESSION_INVALID, eMessage);
        }
    
        [Fact]
        public void HubGuestStaysAGuestUntilBoundToAHubUser()
        {
            AccountHarness.Start();
            AccountHarness.LogoutIfIn();
            Assert.True(CClientTaskComponent.Instance.ConnectDomain());
            // No session key: the client signs in as the hub's guest.
            Assert.True(CClientTaskComponent.Instance.Auth("GuestPlayer", MARKET_TYPE.UNKNOWN, 'U', string.Empty, "guest-uid-1", "device-2", string.Empty));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.User == "guest-uid-1" && Simulation.Land != null
                && Simulation.Land.Self.Object == AccountHarness.World.LookupUser("guest-uid-1").pkLand));
            Assert.True(CClientOption.Instance.IsGuest);
            uint pkAccount = CClientOption.Instance.AccountKey;

            Assert.True(Simulation.SendAccountBind("hub-uid-2", CClientOption.Instance.Nickname));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.User == "hub-uid-2"));

            // Signed in again, the bound account is no guest.
            AccountHarness.Login(pkAccount);
            Assert.False(CClientOption.Instance.IsGuest);
        }
    }
}
