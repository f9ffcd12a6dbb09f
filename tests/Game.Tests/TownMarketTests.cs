using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Market (5023), the Profit tab's money building: once built, its build reward links its profits work
    /// (CTOD_WORK_LINK), and the popup over the finished work collects the work reward, which starts the work again.
    /// </summary>
    public class TownMarketTests
    {
        [Fact]
        public void ABuiltMarketRunsItsProfitsWorkByItselfAndItsPopupCollectsTheGold()
        {
            ItemJobTests.Enter();
            GameFacility rMarket = ItemJobTests.Facility(5023, 20f);
            CClientUnit rUnit = rMarket.SimulPlacementUnit;
            CClientWork rWork = null;
            ItemJobTests.Wait(() => UIHelper.LookupWork(rUnit, ref rWork));
            Assert.Equal(11u, rWork.WorkIndex);

            CClientWork rOld = rWork;
            ItemJobTests.Accelerate(rMarket);
            int nGold = ItemJobTests.Land.Money.Gold, nXp = ItemJobTests.Land.Xp.Current;
            ItemJobTests.TapPopup(rMarket);
            ItemJobTests.Wait(() => UIHelper.LookupWork(rUnit, ref rWork) && rWork.Self.Object != rOld.Self.Object);
            Assert.Equal(11u, rWork.WorkIndex);
            Assert.Equal(nGold + 10, ItemJobTests.Land.Money.Gold);
            Assert.Equal(nXp + 1, ItemJobTests.Land.Xp.Current);
        }
    }
}
