using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop's server refusal from inside the town the player's start path opens (GameClient: the
    /// PC login page), with the town page's own reactors and messages.
    /// </summary>
    public class AccountTownTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        private static string MessageBoxText()
        {
            string strText = string.Empty;
            List<Mgr_EventBox.Config> ltQueued = new List<Mgr_EventBox.Config>();
            Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_MessageBox, ref ltQueued);
            foreach (Mgr_EventBox.Config rConfig in ltQueued)
            {
                View_MessageBox.Config rBox = rConfig.UserData as View_MessageBox.Config;
                if (rBox != null) { strText += rBox.message + "\n"; }
            }
            foreach (View_MessageBox rBox in Object.FindObjectsOfType<View_MessageBox>())
            {
                if (rBox.gameObject.activeInHierarchy && rBox.Text_Message != null) { strText += rBox.Text_Message.text + "\n"; }
            }
            return strText;
        }

        [Fact]
        public void BuyingForGemsWithoutGemsShowsTheClientsMessage()
        {
            GameClient.EnterTown();
            int nGem = Simulation.Land.Money.Gem;
            Assert.True(Simulation.SendCheatMoney(-nGem, 0));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gem == 0, 5f));

            // 7001 costs 10 gems: the server refuses and the town page shows the client's text for it.
            Assert.True(Simulation.SendShopBuy(7001, MONEY_TYPE.MONEY_GEM, 1, true));
            string strLack = UIHelper.STR((uint)SYSTEM_MESSAGE_TYPE.LACK_GEM);
            Assert.True(GameClient.RunUntil(() => MessageBoxText().Contains(strLack), 5f), MessageBoxText());
            Assert.Equal(0, Simulation.Land.Money.Gem);
        }
    }
}
