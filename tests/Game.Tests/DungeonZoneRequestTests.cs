using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Requests the zone answers in play, in area 201 entered from town (DungeonPlayer): the stage mark's stage info
    /// (CTOZ_AREA_REFLECT), a buy from the dungeon's cash shop (CTOZ_ITEM_BUY), and the attach of an actor a client no
    /// longer holds (CTOZ_MOB_ATTACH, CTOZ_AVATAR_ATTACH), asked by a second account's hero in the player's area.
    /// </summary>
    public class DungeonZoneRequestTests
    {
        private static List<CClientActor> ms_ltMob;

        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        /// <summary>Into the area once (the tests of the class play in it).</summary>
        private static void Enter()
        {
            if (ms_ltMob != null) { return; }
            GameClient.EnterTown();
            ms_ltMob = DungeonPlayer.Enter(201);
        }

        private static void Tap(string strPath, string strFunction)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + strPath + " " + strFunction, PlayerLoop.RunFrames));
        }

        [Fact]
        public void TheStageInfoTellsTheStageIsSynced()
        {
            Enter();
            Tap(DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_DungeonStageMark", "OnClick_StageInfo");
            Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"This stage was synced with the server.\""), 5f));
            Assert.Null(DungeonPlayer.Box());
        }

        [Fact]
        public void TheDungeonsCashShopChargesEnergyAndSellsItemsAtTheShopsPrice()
        {
            Enter();
            int nEp = Simulation.Land.Ep.Current, nGem = Simulation.Land.Money.Gem, nGold = Simulation.Land.Money.Gold;
            // The top bar's energy + opens the cash shop on its energy page; its Energy Drink (1 gem) charges 5 EP.
            string strEnergy = DungeonPlayer.Page + "/Dlg_CashShop/View/Energy";
            Tap(DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_MoneyInfo", "OnClick_Plus_Energy");
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_ItemUnit>().Any(u => u.gameObject.activeInHierarchy && u.ItemIndex == 90020 && !u.IsLock), 5f));
            Tap(strEnergy + "/Grid_Item/Shop_ItemUnit", string.Empty);
            Tap(strEnergy, "OnClick_BuyItem");
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MessageBox), 5f));
            Tap("UIRoot/Dlg_MessageBox/View_MB_TwoButton", "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Ep.Current == nEp + 5 && Simulation.Land.Money.Gem == nGem - 1, 5f));
            UILabel rEnergy = PlayerScene.Find(DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_MoneyInfo/textEnergy").GetComponent<UILabel>();
            Assert.True(GameClient.RunUntil(() => rEnergy.text == (nEp + 5) + "/" + Simulation.Land.Ep.Maximum, 5f), rEnergy.text);

            // Any other item comes into the storage (the shop view's buy in a dungeon: View_ShopItems.DoBuyItem).
            const uint POTION = 30001;
            Assert.True(Simulation.SendItemBuy(Simulation.Hero, POTION, MONEY_TYPE.MONEY_GOLD, 2));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.ItemIndex == POTION && i.Number == 2), 5f));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gold == nGold - 2 * UITableHelper.instance.GetItemGoldPrice(POTION), 5f));
        }

        [Fact]
        public void AnAttachRequestGetsTheActorWhileItIsInTheArea()
        {
            Enter();
            COther rOther = new COther();
            using (CZoneOther rAlly = new CZoneOther(rOther, 201))
            {
                rAlly.EnterPlayersArea();
                ZTOC_AVATAR_ATTACH sHero = new ZTOC_AVATAR_ATTACH();
                Assert.True(rAlly.Wait(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, ref sHero));

                CTOZ_AVATAR_ATTACH sAskHero = new CTOZ_AVATAR_ATTACH();
                sAskHero.idAvatar = Simulation.Hero.Self.Identity;
                rAlly.Send(OPCODE_TYPE.CTOZ_AVATAR_ATTACH, sAskHero);
                Assert.True(rAlly.Wait(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, ref sHero));
                Assert.Equal(sAskHero.idAvatar, sHero.idAvatar);
                Assert.Equal(GameClient.Nickname, sHero.strNickname);

                CClientActor rMob = ms_ltMob.First(m => m.ConditionType != CONDITION_TYPE.CONDITION_DEATH);
                CTOZ_MOB_ATTACH sAskMob = new CTOZ_MOB_ATTACH();
                sAskMob.idMob = rMob.Self.Identity;
                rAlly.Send(OPCODE_TYPE.CTOZ_MOB_ATTACH, sAskMob);
                ZTOC_MOB_ATTACH sMob = new ZTOC_MOB_ATTACH();
                Assert.True(rAlly.Wait(OPCODE_TYPE.ZTOC_MOB_ATTACH, ref sMob));
                Assert.Equal(rMob.KindIndex, sMob.idxKind);
                Assert.Equal(rMob.Hp.Current, sMob.sHp.uCurrent);

                // Killed, it is no longer in the area: the answer is its detach.
                DungeonPlayer.Kill(new List<CClientActor> { rMob });
                rAlly.Send(OPCODE_TYPE.CTOZ_MOB_ATTACH, sAskMob);
                ZTOC_MOB_DETACH sDetach = new ZTOC_MOB_DETACH();
                Assert.True(rAlly.Wait(OPCODE_TYPE.ZTOC_MOB_DETACH, ref sDetach));
                Assert.Equal(sAskMob.idMob, sDetach.idMob);
            }
        }
    }
}
