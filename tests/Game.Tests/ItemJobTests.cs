using System;
using System.Collections.Generic;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using Server;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The item jobs through the client's own requests and handlers against the server stand-in.
    /// </summary>
    public class ItemJobTests
    {
        public ItemJobTests()
        {
            ItemHarness.Start();
        }

        private static CClientItem Item(uint pkItem)
        {
            CClientItem rItem = null;
            ItemHarness.Land.ItemInventory.LookupContent<CClientItem>(new CSimulationIdentity(SOB_TYPE.ITEM, pkItem, ClientOption.ShardKey), out rItem);
            return rItem;
        }

        private static CClientOption ClientOption { get { return CClientOption.Instance; } }

        [Fact]
        public void ProduceSpendsTheMaterialsAndHarvestGivesTheProduct()
        {
            CClientUnit rUnit = ItemHarness.Unit(5003);
            Assert.NotNull(rUnit);
            for (int i = 0; i < 2; ++i)
            {
                int nMaterial = ItemHarness.Stored(2003)[0].Number;
                int nProduct = ItemHarness.Stored(3001).Count == 0 ? 0 : ItemHarness.Stored(3001)[0].Number;

                Assert.True(ItemHarness.Simulation.SendWorkCost(rUnit.Self, 2));
                ItemHarness.Pump();
                Assert.Equal(nMaterial - 2, ItemHarness.Stored(2003).Count == 0 ? 0 : ItemHarness.Stored(2003)[0].Number);
                Assert.Equal(ItemHarness.Account.nEp, ItemHarness.Land.Ep.Current);

                CClientWork rWork = null;
                foreach (CClientWork rEach in ItemHarness.Land.WorkInventory.IterateContent()) { if (rEach.UnitIdentity.Object == rUnit.Self.Object) { rWork = rEach; } }
                Assert.NotNull(rWork);

                int nGem = ItemHarness.Land.Money.Gem;
                Assert.True(ItemHarness.Simulation.SendWorkAccelerate(rWork.Self, rWork.UnitIdentity, 1));
                ItemHarness.Pump();
                Assert.Equal(nGem - 1, ItemHarness.Land.Money.Gem);

                Assert.True(ItemHarness.Simulation.SendWorkResult(rWork.Self, rWork.UnitIdentity));
                ItemHarness.Pump();
                Assert.Equal(OPCODE_TYPE.DTOC_WORK_HARVEST, ItemHarness.Replies[ItemHarness.Replies.Count - 1]);
                Assert.Equal(nProduct + 1, ItemHarness.Stored(3001)[0].Number);
            }
        }

        [Fact]
        public void EnchantRaisesTheLevelAndUsesAStone()
        {
            List<CClientItem> ltTarget = ItemHarness.Stored(1001).GetRange(0, 2);
            foreach (CClientItem rTarget in ltTarget)
            {
                CClientItem rStone = ItemHarness.Stored(2001)[0];
                int nStone = rStone.Number;
                int nLevel = rTarget.Level;
                int nGold = ItemHarness.Land.Money.Gold;

                Assert.True(ItemHarness.Simulation.SendWorkEnchant(rTarget.Self, rStone.Self));
                ItemHarness.Pump();

                Assert.Equal(nLevel + 1, rTarget.Level);
                Assert.Equal(nStone - 1, rStone.Number);
                // The stone is the whole price.
                Assert.Equal(nGold, ItemHarness.Land.Money.Gold);
                Assert.Equal(rTarget.Level, ItemHarness.Account.mapItem[rTarget.Self.Object].nLevel);
            }
        }

        [Fact]
        public void ReinforceRaisesTheLevelForTheMoneyChosen()
        {
            List<CClientItem> ltTarget = ItemHarness.Stored(1002);
            MONEY_TYPE[] aMoney = new MONEY_TYPE[] { MONEY_TYPE.MONEY_GOLD, MONEY_TYPE.MONEY_GEM };
            for (int i = 0; i < 2; ++i)
            {
                int nLevel = ltTarget[i].Level;
                int nGem = ItemHarness.Land.Money.Gem;
                int nGold = ItemHarness.Land.Money.Gold;
                // The price the enchant view shows for it.
                CMoneyBundle rPrice = new CMoneyBundle();
                Assert.True(ltTarget[i].PriceEnchant(ref rPrice));

                Assert.True(ItemHarness.Simulation.SendWorkReinforce(ltTarget[i].Self, aMoney[i]));
                ItemHarness.Pump();

                Assert.Equal(nLevel + 1, ltTarget[i].Level);
                Assert.Equal(aMoney[i] == MONEY_TYPE.MONEY_GEM ? nGem - rPrice.Gem : nGem, ItemHarness.Land.Money.Gem);
                Assert.Equal(aMoney[i] == MONEY_TYPE.MONEY_GOLD ? nGold - rPrice.Gold : nGold, ItemHarness.Land.Money.Gold);
            }
        }

        [Fact]
        public void ForgeOpensASocketWithAMaterialOrGems()
        {
            List<CClientItem> ltTarget = ItemHarness.Stored(1003);
            List<CClientItem> ltMaterial = ItemHarness.Stored(1001);
            CClientItem rMaterial = ltMaterial[ltMaterial.Count - 1];

            Assert.True(ItemHarness.Simulation.SendWorkForge(ltTarget[0].Self, new List<uint> { rMaterial.Self.Object }));
            ItemHarness.Pump();
            Assert.NotEqual(0u, ltTarget[0].SocketList[0]);
            Assert.Null(Item(rMaterial.Self.Object));

            int nGem = ItemHarness.Land.Money.Gem;
            Assert.True(ItemHarness.Simulation.SendWorkForge(ltTarget[1].Self));
            ItemHarness.Pump();
            Assert.NotEqual(0u, ltTarget[1].SocketList[0]);
            CForgeWorkTable rTable = null;
            CForgeWork rForge = null;
            GRADE_TYPE eGrade = GRADE_TYPE.GRADE_UNKNOWN;
            Assert.True(UITableHelper.instance.LookupItemGrade(ltTarget[1].ItemIndex, ref eGrade));
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable<CForgeWorkTable>(TABLE_TYPE.FORGE_WORK, ref rTable));
            Assert.True(rTable.LookupData(eGrade, 1u, ref rForge));
            Assert.Equal(nGem - rForge.ExpensePrice.Gem, ItemHarness.Land.Money.Gem);
        }

        [Fact]
        public void ExtractTurnsThreeAccessoriesIntoOneItem()
        {
            for (int i = 0; i < 2; ++i)
            {
                List<CClientItem> ltStored = ItemHarness.Stored(1001);
                List<uint> ltKey = new List<uint>();
                for (int j = 1; j <= 3; ++j) { ltKey.Add(ltStored[ltStored.Count - j].Self.Object); }

                Assert.True(ItemHarness.Simulation.SendWorkExtract(i == 0 ? EXTRACT_TYPE.EXTRACT_COMMON : EXTRACT_TYPE.EXTRACT_PREMIUM, ltKey));
                ItemHarness.Pump();

                Assert.Equal(OPCODE_TYPE.DTOC_WORK_EXTRACT, ItemHarness.Replies[ItemHarness.Replies.Count - 1]);
                foreach (uint pkItem in ltKey) { Assert.Null(Item(pkItem)); }
            }
        }

        [Fact]
        public void SwitchPutsTheStoredWeaponOnTheHero()
        {
            CClientAvatar rAvatar = null;
            foreach (CClientAvatar rEach in ItemHarness.Land.AvatarInventory.IterateContent()) { rAvatar = rEach; break; }
            Assert.NotNull(rAvatar);
            for (int i = 0; i < 2; ++i)
            {
                CClientItem rWorn = null;
                foreach (CClientItem rEach in rAvatar.SlotInventory.IterateContent()) { if (rEach.SlotType == EQUIP_TYPE.EQUIP_WEAPON) { rWorn = rEach; } }
                Assert.NotNull(rWorn);
                CClientItem rNew = ItemHarness.Stored(1001)[0];

                Assert.True(ItemHarness.Simulation.SendItemSwitch(rAvatar.Self, rNew.Self));
                ItemHarness.Pump();

                CClientItem rNow = null;
                Assert.True(rAvatar.SlotInventory.LookupContent<CClientItem>(rNew.Self, out rNow));
                Assert.Null(Item(rNew.Self.Object));
                Assert.Equal(rAvatar.Self.Object, ItemHarness.Account.mapItem[rNew.Self.Object].pkAvatar);
                Assert.Equal(0u, ItemHarness.Account.mapItem[rWorn.Self.Object].pkAvatar);
            }
        }

        [Fact]
        public void UnsealOpensTheBoxIntoAnItemOfItsGroup()
        {
            foreach (CClientItem rBox in ItemHarness.Stored(8001).GetRange(0, 2))
            {
                Assert.True(ItemHarness.Simulation.SendItemUnseal(rBox.Self));
                ItemHarness.Pump();

                Assert.Equal(OPCODE_TYPE.DTOC_ITEM_UNSEAL, ItemHarness.Replies[ItemHarness.Replies.Count - 1]);
                Assert.Null(Item(rBox.Self.Object));
            }
        }

        [Fact]
        public void TheStorageViewOpensABoxAfterItsConfirmationAndOnlyOneAtATime()
        {
            UnityEngine.GameObject rObject = new UnityEngine.GameObject("View_House_Items");
            View_House_Items rView = rObject.AddComponent<View_House_Items>();
            ItemHarness.Frames(2);
            UISavedValue.IsSended_ItemUnseal = false;

            List<CClientItem> ltBox = ItemHarness.Stored(8001);
            CClientItem rFirst = ltBox[ltBox.Count - 1];
            rView.TargetItem = rFirst.Self;
            rObject.SendMessage("OnClick_Use");
            Assert.True(ItemHarness.ConfirmBox());
            ItemHarness.Pump();
            Assert.Equal(OPCODE_TYPE.DTOC_ITEM_UNSEAL, ItemHarness.Replies[ItemHarness.Replies.Count - 1]);
            Assert.Null(Item(rFirst.Self.Object));
            Assert.False(ItemHarness.Account.mapItem.ContainsKey(rFirst.Self.Object));

            // Until the opening effect is done (its dialog clears the flag), a second box is not sent.
            CClientItem rSecond = ltBox[ltBox.Count - 2];
            int nReplies = ItemHarness.Replies.Count;
            rView.TargetItem = rSecond.Self;
            rObject.SendMessage("OnClick_Use");
            Assert.True(ItemHarness.ConfirmBox());
            ItemHarness.Pump();
            Assert.Equal(nReplies, ItemHarness.Replies.Count);
            Assert.NotNull(Item(rSecond.Self.Object));
            UISavedValue.IsSended_ItemUnseal = false;
        }

        [Fact]
        public void ProduceWithTooFewMaterialsShowsTheClientsMessage()
        {
            CClientUnit rUnit = ItemHarness.Unit(5004);
            Assert.NotNull(rUnit);
            Assert.Empty(ItemHarness.Stored(2002));
            int nEp = ItemHarness.Land.Ep.Current;

            Assert.True(ItemHarness.Simulation.SendWorkCost(rUnit.Self, 3));
            ItemHarness.Pump();

            Assert.Equal(OPCODE_TYPE.DTOC_ACCOUNT_MESSAGE, ItemHarness.Replies[ItemHarness.Replies.Count - 1]);
            Assert.Equal(nEp, ItemHarness.Land.Ep.Current);
            string strMessage = UIHelper.STR((uint)SYSTEM_MESSAGE_TYPE.LACK_ITEM);
            Assert.Contains(strMessage, ItemHarness.MessageBoxText());
        }
    
        [Fact]
        public void SellTakesPartOfAStackOrAWholeItemForGold()
        {
            CClientItem rStack = ItemHarness.Stored(2001)[0];
            int nStack = rStack.Number;
            int nGold = ItemHarness.Land.Money.Gold;
            Assert.True(ItemHarness.Simulation.SendShopSell(rStack.Self, rStack.Level, 1));
            ItemHarness.Pump();
            Assert.Equal(nStack - 1, rStack.Number);
            // The gold is the sell price the client shows for it.
            Assert.Equal(nGold + UITableHelper.instance.GetItemPrice(rStack.ItemIndex, 1), ItemHarness.Land.Money.Gold);

            CClientItem rWhole = ItemHarness.Stored(1002)[0];
            Assert.True(ItemHarness.Simulation.SendShopSell(rWhole.Self, rWhole.Level, 1));
            ItemHarness.Pump();
            Assert.Null(Item(rWhole.Self.Object));
            Assert.False(ItemHarness.Account.mapItem.ContainsKey(rWhole.Self.Object));
        }
    }
}
