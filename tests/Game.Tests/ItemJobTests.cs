using System;
using ION.Rule;
using ION.Simulation;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ItemJobTests
    {
        private readonly ITestOutputHelper m_rOut;
        public ItemJobTests(ITestOutputHelper rOut) { m_rOut = rOut; }

        [Fact]
        public void Start()
        {
            ItemHarness.Start();
            m_rOut.WriteLine(string.Join(",", ItemHarness.Replies));
            m_rOut.WriteLine("land " + ItemHarness.Land);
            foreach (CClientAvatar rAvatar in ItemHarness.Land.AvatarInventory.IterateContent()) { m_rOut.WriteLine("avatar " + rAvatar.Self.Object + " " + rAvatar.KindIndex); foreach (CClientItem rWorn in rAvatar.SlotInventory.IterateContent()) { m_rOut.WriteLine("  worn " + rWorn.Self.Object + " " + rWorn.ItemIndex + " " + rWorn.SlotType); } }
            foreach (CClientUnit rUnit in ItemHarness.Land.UnitInventory.IterateContent()) { m_rOut.WriteLine("unit " + rUnit.Self.Object + " " + rUnit.ItemIndex + " " + rUnit.SortType); }
            foreach (CClientItem rItem in ItemHarness.Land.ItemInventory.IterateContent()) { m_rOut.WriteLine("item " + rItem.Self.Object + " " + rItem.ItemIndex + " x" + rItem.Number); }
        }
    }
}
