using System.Linq;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A full storage (its own process: the account's storage stays full): the tap on the finished
    /// workshop's popup refuses to collect the potion with the client's own message, and nothing is sent.
    /// </summary>
    public class ItemInventoryFullTests
    {
        [Fact]
        public void CollectingIntoAFullStorageShowsTheClientsMessage()
        {
            NGUI_PageController_Town rTown = ItemJobTests.Enter();
            GameFacility rFacility = ItemJobTests.Facility(40003, 8f);
            ItemJobTests.Gain(2003, 2);
            ItemJobTests.TapFacility(rFacility);
            View_ProduceList_Posion rView = ItemJobTests.OpenView<View_ProduceList_Posion>(UI_UNIT_ID.Dlg_ProduceList);
            ItemJobTests.Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_Produce");
            CClientWork rWork = null;
            ItemJobTests.Wait(() => UIHelper.LookupWork(rFacility.SimulPlacementUnit, ref rWork));
            ItemJobTests.Accelerate(rFacility);

            // The storage filled up to the house's slots.
            int nFree = NGUI_Main.Instance.InventoryMaxCount - UIHelper.GetLandItemCount();
            ItemJobTests.Gain(1001, nFree);
            Assert.False(UIHelper.IsEnoughInventory(1));

            ItemJobTests.TapPopup(rFacility);
            ItemJobTests.Wait(() => ItemJobTests.MessageBoxText().Contains(UIHelper.STR(410010010u, new object[] { NGUI_Main.Instance.InventoryMaxCount, NGUI_Main.Instance.InventoryMaxCount, 1 })));
            GameClient.RunUntil(() => false, 1.5f);
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.Equal(0, ItemJobTests.Count(30001));
            Assert.True(ItemJobTests.Land.WorkInventory.IsExistContent(rWork.Self));
        }
    }
}
