/*
 * Static helpers for an NGUI client. They read the land state held by
 * CClientSimulationComponent.Instance.Land and the data tables reached through
 * UITableHelper.instance and CClientShareComponent.Instance, and turn them into label text,
 * visibility changes, yes/no checks and outgoing requests. Most checks follow the same path: look
 * up a table row by index, log through CDebugRule and return false or an empty string when the row
 * is missing, then compare against the land's money, energy, inventory or avatar condition. When
 * NGUI_Main.IsTest is set, many helpers skip the simulation and return fixed or random values.
 * Shared state lives in static fields here and in UISavedValue, such as the shortcut tab index and
 * the flags that stop mission-reward and note-list requests from being sent twice. Per-account
 * counters and tutorial flags are stored as CClientOption account options keyed by GetUID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;



public class UIHelper {

    #region Get Client Common Komponent

    /// <summary>
    /// Protected instance shortcuts to the three client singletons. The static helpers below do not
    /// use them and reach the same objects through .Instance directly, so these can only be reached
    /// from instance code of UIHelper or a subclass.
    /// </summary>
    protected ION.CClientOption ClientOption { get { return ION.CClientOption.Instance; } }
    protected ION.Share.CClientShareComponent ShareComponent { get { return ION.Share.CClientShareComponent.Instance; } }
    protected ION.Simulation.CClientSimulationComponent SimulationComponent { get { return ION.Simulation.CClientSimulationComponent.Instance; } }


    #endregion


    #region Load Object

    /// <summary>
    /// Loads a GameObject asset from the asset manager by path. A missing asset, or one that is not
    /// a GameObject (the as cast then yields null), is logged as an error and returned as null, so
    /// callers must check the result before they instantiate it.
    /// </summary>
    public static GameObject LoadPrefabByPath( string prefabPath )
    {
        GameObject prefab = GameMain.AssetManager.LoadAsset(prefabPath, typeof(GameObject)) as GameObject;
        if( prefab == null )
        {
            CDebugRule.Error("Error : Cant load asset [" + prefabPath + "]");
            return null;
        }
        return prefab;
    }

    #endregion


    #region GameLog

    /// <summary>
    /// Writes an empty debug line; both overloads go through CDebugRule with LOG_TYPE.DEBUG.
    /// </summary>
    public static void Log()
    {
        Log(string.Empty);
    }

    public static void Log(string message)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, message);
    }

    #endregion


    #region UI Common

    public static int ITEM_HIGH_RANK = 4;

    /// <summary>
    /// Convenience overload that never applies the lock colour and drops the enough result of the
    /// six-argument version.
    /// </summary>
    public static void SetMoney(CMoneyBundle price, GameObject spriteGem, GameObject spriteMoney,
        UILabel textGem, UILabel textGold)
    {
        SetMoney(price, spriteGem, spriteMoney, textGem, textGold, false);
    }


    /// <summary>
    /// Shows one currency only: gems when price.Gem is above zero, otherwise gold, even when the
    /// gold amount is zero. Only the label of the shown currency is written, and the other label
    /// keeps its old text. When bLockColor is set outside test mode, the amount goes through
    /// GetString_Price*, which may wrap it in the lock colour and clear bEnough; in every other
    /// case bEnough stays true. Example: Gem 0, Gold 300, 200 gold held and bLockColor true give
    /// the locked gold text and a false result.
    /// </summary>
    public static bool SetMoney(CMoneyBundle price, GameObject spriteGem, GameObject spriteMoney,
        UILabel textGem, UILabel textGold, bool bLockColor)
    {
        bool bEnough = true;
        if(price.Gem > 0)
        {
            NGUITools.SetActive(spriteGem, true);
            NGUITools.SetActive(spriteMoney, false);
            if (!NGUI_Main.IsTest && bLockColor)
            {
                textGem.text = UIHelper.GetString_PriceGem(price.Gem, ref bEnough);
            }
            else
            {
                textGem.text = price.Gem.ToString();
            }
        }
        else
        {
            NGUITools.SetActive(spriteGem, false);
            NGUITools.SetActive(spriteMoney, true);
            if (!NGUI_Main.IsTest && bLockColor)
            {
                textGold.text = UIHelper.GetString_PriceGold(price.Gold, ref bEnough);
            }
            else
            {
                textGold.text = price.Gold.ToString();
            }
        }
        return bEnough;
    }
    #endregion

    #region Shop

    /// <summary>
    /// Fills a shop entry's price according to its money type. The item row is looked up only to
    /// confirm that the item exists; the price comes from the gold, gem or cash price table keyed
    /// by the same ItemIndex. A failed lookup logs and returns with the objects left as they were,
    /// except in the cash case, where the visibility is switched before the table lookups run.
    /// </summary>
    public static void SetMoney(CShopItem rShopItem, GameObject objCash, GameObject objGem, GameObject objGold)
    {
        CItemData rItemData = null;
        if (!UITableHelper.instance.ItemDataTable.LookupData(rShopItem.ItemIndex, ref rItemData))
        {
            CDebugRule.Error();
            return;
        }

        switch ((MONEY_TYPE)rShopItem.MoneyType)
        {
            case MONEY_TYPE.MONEY_GOLD:
                CGoldPriceTable rGoldPriceTable = null;
                if (!CClientShareComponent.Instance.LookupTable<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE, ref rGoldPriceTable))
                {
                    CDebugRule.Error();
                    return;
                }
                CGoldPrice rGoldPrice = null;
                if (!rGoldPriceTable.LookupData(rShopItem.ItemIndex, ref rGoldPrice))
                {
                    CDebugRule.Error();
                    return;
                }

                NGUITools.SetActive(objCash, false);
                NGUITools.SetActive(objGem, false);
                NGUITools.SetActive(objGold, true);

                // A stack number of zero or less still prices one unit: Number 3 with a row Gold
                // of 120 shows 360, and Number 0 shows 120.
                int nCount = Math.Max(rShopItem.Number, 1);
                UILabel gold_total_num = objGold.GetComponentInChildren<UILabel>();

                gold_total_num.text = (rGoldPrice.Gold * nCount).ToString();
                break;
            case MONEY_TYPE.MONEY_GEM:
                CGemPriceTable rGemPriceTable = null;
                if (!CClientShareComponent.Instance.LookupTable<CGemPriceTable>(TABLE_TYPE.GEM_PRICE, ref rGemPriceTable))
                {
                    CDebugRule.Error();
                    return;
                }
                CGemPrice rGemPrice = null;
                if (!rGemPriceTable.LookupData(rShopItem.ItemIndex, ref rGemPrice))
                {
                    CDebugRule.Error();
                    return;
                }

                NGUITools.SetActive(objCash, false);
                NGUITools.SetActive(objGem, true);
                NGUITools.SetActive(objGold, false);

                int nCount1 = Math.Max(rShopItem.Number, 1);
                UILabel gem_total_num = objGem.GetComponentInChildren<UILabel>();

                gem_total_num.text = (rGemPrice.Gem * nCount1).ToString();
                break;
            case MONEY_TYPE.MONEY_CASH:
                NGUITools.SetActive(objCash, true);
                NGUITools.SetActive(objGem, false);
                NGUITools.SetActive(objGold, false);

                // Cash prices show the row's USD value with no quantity multiplier.
                CCashPriceTable rGoldPriceTable1 = null;
                if (!CClientShareComponent.Instance.LookupTable<CCashPriceTable>(TABLE_TYPE.CASH_PRICE, ref rGoldPriceTable1))
                {
                    CDebugRule.Error();
                    return;
                }
                CCashPrice rCashPrice = null;
                if (!rGoldPriceTable1.LookupData(rShopItem.ItemIndex, ref rCashPrice))
                {
                    CDebugRule.Log(LOG_TYPE.ERROR, "SetMoney() Error!");
                    return;
                }

                UILabel cash_price = objCash.GetComponentInChildren<UILabel>();
                cash_price.text = rCashPrice.USD.ToString();
                break;
            // Free offers reuse the gem object and put the literal text "Free" in its label
            // instead of a number.
            case MONEY_TYPE.MONEY_OFFER:            // 무료제공
                NGUITools.SetActive(objCash, false);
                NGUITools.SetActive(objGem, true);
                NGUITools.SetActive(objGold, false);

                UILabel offer_price = objGem.GetComponentInChildren<UILabel>();
                offer_price.text = "Free";
                break;
            default:
                CDebugRule.Error();
                break;
        }
    }

    #endregion

    #region Localization

    /// <summary>
    /// Static text comes from UITableHelper's static table, which is a different table from the
    /// message tables that STR and UI_STR read.
    /// </summary>
    public static string StaticText(uint idxText)
    {
        return UITableHelper.instance.GetStaticText(idxText);
    }

    /// <summary>
    /// Finds the stack of the given item with the smallest Number. The comparison is strict
    /// less-than, so on ties the first stack visited wins, and the starting limit of 99999 means a
    /// stack holding 99999 or more is never chosen. Example: stacks of 5, 3 and 3 return the first
    /// stack of 3. rItem is reset to null first, so a false result always comes with a null item.
    /// </summary>
    public static bool LookMinimumItemFromLandInventory(uint idxItem, ref CClientItem rItem)
    {
        int nMinimum = 99999;
        rItem = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientItem rItemCheck in rLand.ItemInventory.IterateContent())
        {
            if (rItemCheck.ItemIndex == idxItem && rItemCheck.Number < nMinimum)
            {
                rItem = rItemCheck;
                nMinimum = rItemCheck.Number;
            }
        }
        return (rItem != null);
    }

    /// <summary>
    /// Returns the first stack of the item in inventory iteration order. Unlike the minimum search,
    /// it leaves rItem untouched when nothing matches.
    /// </summary>
    public static bool LookItemFromLandInventory(uint idxItem, ref CClientItem rItem)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientItem rItemCheck in rLand.ItemInventory.IterateContent())
        {
            if (rItemCheck.ItemIndex == idxItem)
            {
                rItem = rItemCheck;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums Number over every stack of the item, so stacks of 999 and 40 give 1039. In test mode it
    /// returns a random count from 0 to 999, because UnityEngine.Random.Range excludes its integer
    /// maximum.
    /// </summary>
    public static int GetItemTotalNumberFromLandInventory(uint idxItem)
    {
        if( NGUI_Main.IsTest )
        {
            return UnityEngine.Random.Range(0, 1000);
        }

        int nCount = 0;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientItem rItemCheck in rLand.ItemInventory.IterateContent())
        {
            if (rItemCheck.ItemIndex == idxItem)
            {
                nCount += rItemCheck.Number;
            }
        }
        return nCount;
    }

    /// <summary>
    /// Overload that discards the equipped flag.
    /// </summary>
    public static CClientItem FindItemByID(CSimulationIdentity idItem)
    {
        bool bEquip = false;
        return FindItemByID(idItem, ref bEquip);
    }

    /// <summary>
    /// Looks in the land item inventory first and then in each avatar's equipment slots. bEquip is
    /// set false when the item is found loose, and set true as soon as the slot search starts, so a
    /// failed search returns null with bEquip true. A null id returns null and leaves bEquip
    /// unchanged.
    /// </summary>
    public static CClientItem FindItemByID(CSimulationIdentity idItem, ref bool bEquip)
    {
        if(idItem == null)
        {
            return null;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientItem rItem = null;
        if (rLand.ItemInventory.LookupContent<CClientItem>(idItem, out rItem))
        {
            bEquip = false; 
            return rItem;
        }

        bEquip = true;
        foreach (CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent())
        {
            if (rAvatar.SlotInventory.LookupContent<CClientItem>(idItem, out rItem))
            {
                return rItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks whether the land can pay the listed gold or gem price for one unit of the item. The
    /// item data row only has to exist; the price comes from the matching price table keyed by the
    /// same index. A missing table or row, or any money type other than gold or gem, logs an error
    /// and returns false without a popup. A shortfall shows the not-enough popup only when
    /// bErrorMsg is set.
    /// </summary>
    public static bool IsEnoughMoneyForBuyItem(uint idxItem, MONEY_TYPE eMoneyType, bool bErrorMsg )
    {
        ION.Share.CItemData rItemData = null;
        if (!UITableHelper.instance.ItemDataTable.LookupData(idxItem, ref rItemData))
        {
            CDebugRule.Error("Check ItemDataTree " + idxItem);
            return false;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        switch (eMoneyType)
        {
            case MONEY_TYPE.MONEY_GOLD:
                CGoldPriceTable rGoldPriceTable = null;
                if (!CClientShareComponent.Instance.LookupTable<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE,
                    ref rGoldPriceTable))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                CGoldPrice rGoldPrice = null;
                if (!rGoldPriceTable.LookupData(idxItem, ref rGoldPrice))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                if (!rLand.Money.IsEnoughGold(rGoldPrice.Gold))
                {
                    // goto MB_Gold Popup
                    if( bErrorMsg )
                        MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.BuyItem);
                    return false;
                }
                break;
            case MONEY_TYPE.MONEY_GEM:
                CGemPriceTable rGemPriceTable = null;
                if (!CClientShareComponent.Instance.LookupTable<CGemPriceTable>(TABLE_TYPE.GEM_PRICE,
                    ref rGemPriceTable))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                CGemPrice rGemPrice = null;
                if (!rGemPriceTable.LookupData(idxItem, ref rGemPrice))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                if (!rLand.Money.IsEnoughGem(rGemPrice.Gem))
                {
                    // goto MB_Gem Popup
                    if( bErrorMsg )
                        MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.BuyItem);
                    return false;
                }
                break;
            default:
                return CDebugRule.ErrorReturn<bool>(false);
        }
        return true;
    }


    /// <summary>
    /// Formats the minute and second parts of a clock time as m:ss, so 12:03:07 gives "3:07"; the
    /// hour is dropped.
    /// </summary>
    public static string GetStringEnergyTime(DateTime time)
    {
        return string.Format("{0}:{1:D2}", time.Minute, time.Second);
    }

    /// <summary>
    /// Same m:ss format from the span's Minutes and Seconds components, so whole hours are dropped:
    /// 1 h 2 min 5 s gives "2:05".
    /// </summary>
    public static string GetStringEnergyTime(TimeSpan time)
    {
        return string.Format("{0}:{1:D2}", time.Minutes, time.Seconds);
    }

    /// <summary>
    /// Formats the hour and minute of a clock time as h:mm.
    /// </summary>
    public static string GetStringTotalTime(DateTime time)
    {
        return string.Format("{0}:{1:D2}", time.Hour, time.Minute);
    }

    /// <summary>
    /// Uses floored TotalHours, so spans longer than a day keep counting hours: 26 h 5 min gives
    /// "26:05".
    /// </summary>
    public static string GetStringTotalTime(TimeSpan time)
    {
        return string.Format("{0}:{1:D2}", (int)Math.Floor(time.TotalHours), time.Minutes);
    }

    /// <summary>
    /// Tab number passed between the shortcut handlers below and the dialogs they open. It is plain
    /// static state, so the last writer wins.
    /// </summary>
    public static int ShortcutData_TabIndex { get { return s_ShortcutData_TabIndex; } set { s_ShortcutData_TabIndex = value; } }

    static int s_ShortcutData_TabIndex = 0;

    public static void OnClick_Shotcut(SHORT_CUT_TYPE ShortcutType, object ShortcutData, object ShortcutData2)
    {
        OnClick_Shotcut(ShortcutType, ShortcutData, ShortcutData2, false);
    }

    /// <summary>
    /// Runs the action behind a shortcut button. ShortcutData and ShortcutData2 are boxed values
    /// whose type depends on ShortcutType, and they are unboxed with casts, so a boxed value of the
    /// wrong type throws. Outside town, unless bDungeonAble is set, only an OPEN_MENU shortcut to
    /// Dlg_Mission goes through; every other shortcut shows a system message and stops.
    /// </summary>
    public static void OnClick_Shotcut(SHORT_CUT_TYPE ShortcutType, object ShortcutData, object ShortcutData2, bool bDungeonAble)
    {
        if (!bDungeonAble)
        {
            if (!NGUI_Main.Instance.PageController.IsTown())
            {
                // The || short-circuits, so ShortcutData is unboxed as int only when the shortcut
                // is OPEN_MENU.
                if (ShortcutType != SHORT_CUT_TYPE.OPEN_MENU || (int)ShortcutData != (int)UI_UNIT_ID.Dlg_Mission)
                {
                    Mgr_SystemMessage.SM(400060007);
                    return;
                }
            }
        }
        switch (ShortcutType)
        {
            case SHORT_CUT_TYPE.OPEN_SHOP:
                // A null ShortcutData2 opens the shop with series index 0. Every open dialog is
                // closed before the shop opens.
                CATEGORY_TYPE eCategory = (CATEGORY_TYPE)ShortcutData;
                uint idxSeries = 0;
                if (ShortcutData2 != null)
                {
                    idxSeries = (uint)ShortcutData2;
                }
                DlgMgr.instance.CloseAllDlg();
                View_TownMenuBar.OpenShop(eCategory, idxSeries);
                break;
            case SHORT_CUT_TYPE.OPEN_INVENTORY:
                // When the land has no avatars, the player gets a message box whose shortcut opens
                // hero selection instead of the inventory; test mode skips this check.
                if (!NGUI_Main.IsTest && CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent())
                {
                    MessageBoxMgr.MB_Shortcut(410010003, SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_HeroSelect);
                    return;
                }
                // Without data the inventory opens on tab 2. This case stores the tab before the
                // inventory opens, while the unit cases below store it after their dialog opens.
                ShortcutData_TabIndex = (ShortcutData != null ? (int)ShortcutData : 2);
                View_TownMenuBar.OpenInventory();
                break;
            case SHORT_CUT_TYPE.CLICK_UNIT:
                uint idxRoleData = (uint)ShortcutData;
                UIOpenHelper.OpenDlgByUnit(idxRoleData);
                ShortcutData_TabIndex = (ShortcutData2 != null ? (int)ShortcutData2 : 0);
                break;
            case SHORT_CUT_TYPE.CLICK_UNIT2:
                uint idxRole2Data = (uint)ShortcutData;
                UIOpenHelper.OpenDlgByUnit2(idxRole2Data);
                ShortcutData_TabIndex = (ShortcutData2 != null ? (int)ShortcutData2 : 0);
                break;
            case SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE:
                UNIT_ROLE_TYPE eType = (UNIT_ROLE_TYPE)ShortcutData;
                UIOpenHelper.OpenDlgByUnit(eType);
                break;
            case SHORT_CUT_TYPE.OPEN_MAIN:
                DlgMgr.instance.OpenMainDlg();
                break;
            case SHORT_CUT_TYPE.OPEN_MISSION:
                // The main dialog opens first. The mission popup follows only when the land holds
                // a mission with that index, so in test mode, where LookupSimulMission returns
                // false, only the main dialog appears.
                uint idxMission = (uint)ShortcutData;
                DlgMgr.instance.OpenMainDlg();
                {
                    CClientMission rMission = null;
                    if (LookupSimulMission(idxMission, ref rMission))
                    {
                        UIOpenHelper.OpenMissionPopup(rMission.Self);
                    }
                }
                break;
            case SHORT_CUT_TYPE.OPEN_MENU:
                UI_UNIT_ID eUI = (UI_UNIT_ID)ShortcutData;
                // Dlg_Mission is shown through the main dialog rather than OpenUnit. For other
                // units, a ShortcutData2 of 0 leaves the previously stored tab in place.
                if (eUI == UI_UNIT_ID.Dlg_Mission)
                {
                    DlgMgr.instance.OpenMainDlg();
                }
                else
                {
                    if (ShortcutData2 != null)
                    {
                        int nTemp = (int)ShortcutData2;
                        if (nTemp != 0)
                        {
                            ShortcutData_TabIndex = nTemp;
                        }
                    }

                    DlgMgr.instance.OpenUnit(eUI);
                }
                break;
            // Field and dungeon shortcuts share one path: tab 3 is stored, the area index from
            // ShortcutData2 is saved for the dungeon dialog, and then the dungeon-role dialog
            // opens. ShortcutData2 must hold a boxed uint here.
            case SHORT_CUT_TYPE.OPEN_FIELD:
            case SHORT_CUT_TYPE.OPEN_DUNGEON:
                ShortcutData_TabIndex = 3;
                UISavedValue.DungeonAreaIndex = (uint)ShortcutData2;
                UIOpenHelper.OpenDlgByUnit(UNIT_ROLE_TYPE.URT_DUNGEON);
                break;
            case SHORT_CUT_TYPE.OPEN_TRAINING:
                // Training opens on tab 1, with the work index from ShortcutData2 saved before the
                // dialog opens.
                ShortcutData_TabIndex = 1;
                UISavedValue.TrainingWorkIndex = (uint)ShortcutData2;
                UIOpenHelper.OpenDlgByUnit(UNIT_ROLE_TYPE.URT_TRAINING);
                break;
            case SHORT_CUT_TYPE.CLICK_AVATAR:
                // Selects the avatar's scene object as if it had been clicked in town. An unknown
                // avatar id logs an error, and an avatar with no scene object does nothing. The
                // command controller's target moves only when that controller exists.
                CSimulationIdentity rAvatarID = (CSimulationIdentity)ShortcutData;
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                CClientAvatar rAvatar = null;
                if (!rLand.AvatarInventory.LookupContent<CClientAvatar>(rAvatarID, out rAvatar))
                {
                    CDebugRule.Error();
                    return;
                }

                GameObject go = ION_ObjectManager.FindObject(rAvatar.Snapshot);
                if (go != null)
                {
                    GameActor act = go.GetComponent<GameActor>();

                    NGUI_PageController_Town.This.OnClick_Actor(act);

                    if (ElpisCommandController.ElpisCommandControl != null)
                    {
                        ElpisCommandController.ElpisCommandControl.ElpisTargetPos = go.transform.position;
                    }
                }
                break;
        }
    }

    public static void SetText_ShortCut(UILabel uiLable, SHORT_CUT_TYPE ShortcutType, object ShortcutData)
    {
        uiLable.text = UIHelper.GetText_ShortCut(ShortcutType, ShortcutData);
    }

    /// <summary>
    /// Returns the caption for a shortcut button from the message table. OPEN_MISSION needs the
    /// mission to be in the land and picks one of two captions by completion. OPEN_MENU uses the
    /// dialog's TitleStringID and falls back to the generic caption when the unit is not a dialog
    /// or has no title id. A missing mission, an unknown menu unit (which is logged) and any
    /// unlisted shortcut type all return an empty string.
    /// </summary>
    public static string GetText_ShortCut(SHORT_CUT_TYPE ShortcutType, object ShortcutData)
    {
        switch (ShortcutType)
        {
            case SHORT_CUT_TYPE.OPEN_SHOP:
                return STR(410030002);
            case SHORT_CUT_TYPE.OPEN_INVENTORY:
                return STR(410030009);
            case SHORT_CUT_TYPE.CLICK_UNIT:
            case SHORT_CUT_TYPE.CLICK_UNIT2:
            case SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE:
                return STR(410030006);
            case SHORT_CUT_TYPE.OPEN_MAIN:
                return STR(410030003);
            case SHORT_CUT_TYPE.OPEN_MISSION:
                uint idxMission = (uint)ShortcutData;
                CClientMission rMission = null;
                if (LookupSimulMission(idxMission, ref rMission))
                {
                    if (rMission.IsComplete())
                    {
                        return STR(410030010);
                    }
                    return STR(410030003);
                }
                break;
            case SHORT_CUT_TYPE.OPEN_MENU:
                UI_UNIT_ID eUI = (UI_UNIT_ID)ShortcutData;
                MyUIUnitBase uiUnit = null;


                if (DlgMgr.instance.LookupUnit(eUI, ref uiUnit))
                {
                    MyUIUnit_DLG uiDlg = uiUnit as MyUIUnit_DLG;
                    if (uiDlg == null || uiDlg.TitleStringID == 0)
                    {
                        return STR(410030006);
                    }
                    return STR((uint)uiDlg.TitleStringID);
                }
                CDebugRule.Error("ShortCut Data Error : SHORT_CUT_TYPE.OPEN_MENU : uiID : " + eUI);
                break;
            case SHORT_CUT_TYPE.OPEN_FIELD:
                return STR(410030004);
            case SHORT_CUT_TYPE.OPEN_DUNGEON:
                return STR(410030005);
            case SHORT_CUT_TYPE.OPEN_TRAINING:
                return STR(410030007);
            case SHORT_CUT_TYPE.CLICK_AVATAR:
                return STR(410030008);
        }
        return string.Empty;
    }

    /// <summary>
    /// Spends gems to finish a hero's current state early. A null id does nothing, and an unknown
    /// id logs an error. A healthy hero is handled through its current work, with no effect when it
    /// has none; a suspended or metamorphosing hero is handled on the avatar itself. In both paths
    /// an already finished state shows a system message, a gem shortfall shows the gem popup, and
    /// only after both checks is the request sent.
    /// </summary>
    public static void DoHeroAccelerate(CSimulationIdentity idHero)
    {
        if (idHero != null)
        {
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            CClientAvatar rAvatar = null;
            if (!rLand.AvatarInventory.LookupContent<CClientAvatar>(idHero, out rAvatar))
            {
                CDebugRule.Error();
                return;
            }
            switch (rAvatar.ConditionType)
            {
                case CONDITION_TYPE.CONDITION_HEALTH:
                    // Work
                    CClientWork rWork = null;
                    if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
                    {
                        // An IsReward work stops the request with a message; the gem price for
                        // this path is rWork.NeedGem.
                        if (rWork.IsReward)
                        {
                            Mgr_SystemMessage.SM(400080001);
                            return;
                        }
                        if (!rLand.Money.IsEnoughGem(rWork.NeedGem))
                        {
                            MessageBoxMgr.MB_NoEnoughGem(410010008, View_MB_Shortcut.CALL_TYPE.HeroAccelerate);
                            return;
                        }
                        CClientSimulationComponent.Instance.SendWorkAccelerate(rWork.Self, rWork.UnitIdentity, rWork.NeedGem);

                        // The main dialog opens right after the send, without waiting for a reply.
                        DlgMgr.instance.OpenMainDlg();
                    }
                    break;
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    // Avatar
                    if (rAvatar.ConditionPercent >= 100.0)
                    {
                        Mgr_SystemMessage.SM(400080001);
                        return;
                    }
                    // The gem price for this path is the avatar's NeedGem; a ConditionPercent of
                    // 100 or more has already returned with the finished message.
                    if (!rLand.Money.IsEnoughGem(rAvatar.NeedGem))
                    {
                        MessageBoxMgr.MB_NoEnoughGem(410010008, View_MB_Shortcut.CALL_TYPE.HeroAccelerate);
                        return;
                    }
                    if (!CClientSimulationComponent.Instance.SendAvatarAccelerate(rAvatar.Self, rAvatar.NeedGem))
                    {
                        CDebugRule.Error();
                        return;
                    }
                    break;
                default:
                    CDebugRule.Error();
                    break;
            }
        }
    }

    /// <summary>
    /// Default form that includes seconds.
    /// </summary>
    public static string GetTimeString(TimeSpan time)
    {
        return UIHelper.GetTimeString(time, true);
    }

    /// <summary>
    /// Builds text in which each number is followed by its unit string from the message table, with
    /// a trailing space after the hour and minute parts. Hours come from truncated TotalHours, so
    /// 26 hours stay 26 rather than rolling into days. Zero parts are skipped, and seconds appear
    /// only when bSecond is set or no hour or minute part was written. Example: 1 h 0 min 30 s with
    /// bSecond false gives only the hour part; 30 s alone gives the seconds part; a zero or
    /// sub-second span gives an empty string.
    /// </summary>
    public static string GetTimeString(TimeSpan time, bool bSecond)
    {
        string strTime = string.Empty;

        // 24시간 표시
        int nHours = (int)time.TotalHours;
        if (nHours >= 1)
        {
            strTime += nHours + UIHelper.STR(500010001) + " ";
        }
        if (time.Minutes >= 1)
        {
            strTime += time.Minutes + UIHelper.STR(500010002) + " ";
        }
        if (time.Seconds >= 1)
        {
            if (bSecond || string.IsNullOrEmpty(strTime)) // 시간이 없으면 초를 표시한다
            {
                strTime += time.Seconds + UIHelper.STR(500010009);
            }
        }
        return strTime;
    }

    /// <summary>
    /// Adds one extra minute and then shows only the largest unit: hours when there is at least
    /// one, otherwise minutes. Example: 90 becomes 91 minutes and shows "1" with the hour text; 30
    /// shows "31" with the minute text; -1 becomes 0 minutes and gives an empty string. Seconds are
    /// never shown.
    /// </summary>
    public static string GetGiveTimeString(int nMinute)
    {
        TimeSpan time = new TimeSpan(0, nMinute + 1, 0);// diff의 초를 감안하여 넉넉하게 + 1

        string strTime = string.Empty;
        // 24시간 표시
        int nHours = (int)time.TotalHours;
        if (nHours >= 1)
        {
            strTime += nHours + UIHelper.STR(500010001) + " ";
        }
        else if (time.Minutes >= 1)
        {
            strTime += time.Minutes + UIHelper.STR(500010002) + " ";
        }
        return strTime;
    }

    /// <summary>
    /// Minute-count overload. The seconds part is always zero, so only hours and minutes are
    /// written.
    /// </summary>
    public static string GetTimeString(int nMinute)
    {
        TimeSpan time = new TimeSpan(0, nMinute, 0);
        return GetTimeString(time);
    }

    /// <summary>
    /// Returns the first placed unit whose ItemIndex matches, in inventory order, and leaves
    /// rTarget untouched when none does. The emptiness check only skips the loop.
    /// </summary>
    public static bool LookupUnitByIndex(uint idxItem, ref CClientUnit rTarget)
    {
        CClientUnitInventory rUnitInventory = CClientSimulationComponent.Instance.Land.UnitInventory;
        if (!rUnitInventory.IsEmptyContent())
        {
            foreach (CClientUnit rUnit in rUnitInventory.IterateContent())
            {
                if (rUnit.ItemIndex == idxItem)
                {
                    rTarget = rUnit;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows or hides a sprite through its alpha alone, keeping its RGB and leaving its game object
    /// active.
    /// </summary>
    public static void SetShow_Sprite(UISprite s, bool bShow)
    {
        Color c = s.color;
        c.a = bShow ? 1.0f : 0.0f;
        s.color = c;
    }

    /// <summary>
    /// Loads the atlas prefab once, instantiates it under NGUI_Main's CustomAtlasParent and caches
    /// its UIAtlas in UISavedValue. Later calls return the cached atlas for as long as that field
    /// is set.
    /// </summary>
    public static UIAtlas GetGalrarexImage()
    {
        if (UISavedValue.Atlas_GalrarexImage == null)
        {
            UnityEngine.Object atlas = GameMain.AssetManager.LoadAsset("_NGUI/Atlas/GalrarexLogo", typeof(GameObject));
            CDebugRule.Assert(string.Empty, atlas);

            GameObject go = NGUITools.AddChild(NGUI_Main.Instance.CustomAtlasParent, atlas as GameObject);
            UISavedValue.Atlas_GalrarexImage = go.GetComponent<UIAtlas>();
        }
        return UISavedValue.Atlas_GalrarexImage;
    }

    /// <summary>
    /// Returns an already built face atlas for the user, or asks CFaceAtlasMgr to create one;
    /// bRequest is passed to the creation call only.
    /// </summary>
    public static UIAtlas GetFriendFaceAtlas(string idUser, bool bRequest)
    {
        UIAtlas rAtlas = null;
        if (!CFaceAtlasMgr.instance.LookupAtlas(idUser, out rAtlas))
        {
            rAtlas = CFaceAtlasMgr.instance.CreateAtlas(idUser, bRequest);
        }
        return rAtlas;
    }

    /// <summary>
    /// Same look-up-or-create pattern for national flag atlases, keyed by the country string and
    /// served by NGUI_Main's manager.
    /// </summary>
    public static UIAtlas GetNationFlagAtlas(string contry, bool bRequest)
    {
        UIAtlas rAtlas = null;
        if (!NGUI_Main.Instance.NationflagAtlasMgr.LookupAtlas(contry, out rAtlas))
        {
            rAtlas = NGUI_Main.Instance.NationflagAtlasMgr.CreateAtlas(contry, bRequest);
        }

        return rAtlas;
    }

    /// <summary>
    /// Counts the inventory entries that take a slot, so energy utility items are left out. In test
    /// mode the count is always 0.
    /// </summary>
    public static int GetLandItemCount()
    {
        int count = 0;

        if (!NGUI_Main.IsTest)
        {
            CClientLand rLand = CClientSimulationComponent.Instance.Land;

            foreach (CClientItem rItem in rLand.ItemInventory.IterateContent())
            {
                if (IsInventorySlotItem(rItem.ItemIndex, rItem.SortType))
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// True when the land's energy points are empty, as judged by its Ep object.
    /// </summary>
    public static bool IsEmpty_Energy()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        return rLand.Ep.IsEmptyPoint();
    }

    /// <summary>
    /// Slot check that discards the current count.
    /// </summary>
    public static bool IsEnoughInventory(int nAddCount)
    {
        int nCurCount = 0;
        return IsEnoughInventory(nAddCount, ref nCurCount);
    }

    /// <summary>
    /// Decides whether one more reward of the item fits. A free slot is enough. Otherwise a
    /// stackable item fits when the player already holds some of it and the held total modulo 999,
    /// plus nNumber, stays within 999. Example: holding 1500 leaves 501 in the last stack, so
    /// adding 400 fits (901) and adding 600 does not (1101). A held total that is an exact multiple
    /// of 999 gives a remainder of 0. nCurCount is filled by the slot check in every case.
    /// </summary>
    public static bool IsEnoughInventory(uint idxItem, int nNumber, ref int nCurCount)
    {
        if (IsEnoughInventory(1, ref nCurCount))
        {
            return true;
        }

        // 아이템의 경우 최대 999개까지 구성한다
        if (UITableHelper.instance.IsNumberItem(idxItem))
        {
            int nNumberCur = GetItemTotalNumberFromLandInventory(idxItem);
            if (nNumberCur > 0 && nNumberCur % 999 + nNumber <= 999)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fills nCurCount from GetLandItemCount and compares the sum with NGUI_Main's
    /// InventoryMaxCount: 48 used plus 2 added fits a maximum of 50, while 48 plus 3 does not.
    /// </summary>
    public static bool IsEnoughInventory(int nAddCount, ref int nCurCount)
    {
        nCurCount = GetLandItemCount();
        int nMaxCount = NGUI_Main.Instance.InventoryMaxCount;
        return nCurCount + nAddCount <= nMaxCount;
    }

    /// <summary>
    /// Every item takes a slot except utility items whose utility type is energy. A utility item
    /// that is missing from the table still counts as taking a slot.
    /// </summary>
    public static bool IsInventorySlotItem(uint idxItem, ITEM_SORT_TYPE eSortType)
    {
        switch (eSortType)
        {
            case ITEM_SORT_TYPE.IST_UTILITY:
                CUtilityItem rUtilityItem = null;
                if (UITableHelper.instance.UtilityItemTable.LookupData(idxItem, ref rUtilityItem) &&
                    rUtilityItem.UtilityType == UTILITY_TYPE.UTILITY_ENERGY)
                    return false;
                break;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// True when the series row lists the kind. A missing table or series row logs an error and
    /// returns false.
    /// </summary>
    public static bool IsSeries(uint idxKind, uint idxSeries)
    {
        CSeriesDataTable rSeriesDataTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CSeriesDataTable>(
            TABLE_TYPE.SERIES_DATA, ref rSeriesDataTable))
        {
            return CDebugRule.ErrorReturn<bool>(false);
        }

        CSeriesData rSeriesData = null;
        if (!rSeriesDataTable.LookupData(idxSeries, ref rSeriesData))
        {
            return CDebugRule.ErrorReturn<bool>(false);
        }

        if (rSeriesData.KindList.Contains(idxKind))
        {
            return true;
        }
        return false;
    }

    #region 재화 관련

    /// <summary>
    /// Overload that discards the enough flag.
    /// </summary>
    public static string GetString_PriceGem(int price)
    {
        bool bEnough = true;
        return GetString_PriceGem(price, ref bEnough);
    }

    /// <summary>
    /// Returns the plain number when the land has enough gems; otherwise returns the number wrapped
    /// by Func_MoneyLock and clears bEnough. In test mode the locked form is always returned, with
    /// bEnough false.
    /// </summary>
    public static string GetString_PriceGem(int price, ref bool bEnough)
    {
        if (!NGUI_Main.IsTest)
        {
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            if (rLand.Money.IsEnoughGem(price))
            {
                bEnough = true;
                return price.ToString();
            }
            bEnough = false;
            return UIString.Color.Func_MoneyLock(price);
        }
        bEnough = false;
        return UIString.Color.Func_MoneyLock(price);
    }

    public static string GetString_PriceGold(int price)
    {
        bool bEnough = true;
        return GetString_PriceGold(price, ref bEnough);
    }

    /// <summary>
    /// Gold version of the same rule, checked with IsEnoughGold.
    /// </summary>
    public static string GetString_PriceGold(int price, ref bool bEnough)
    {
        if (!NGUI_Main.IsTest)
        {
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            if (rLand.Money.IsEnoughGold(price))
            {
                bEnough = true;
                return price.ToString();
            }
            bEnough = false;
            return UIString.Color.Func_MoneyLock(price);
        }
        bEnough = false;
        return UIString.Color.Func_MoneyLock(price);
    }

    /// <summary>
    /// Compares current energy points with the cost and wraps a shortfall in an NGUI colour tag,
    /// where [-] closes the colour. Example: 20 points against a cost of 25 give the coloured 25
    /// and bEnough false. In test mode the current points are a random value from 0 to 98.
    /// </summary>
    public static string GetString_PriceEp(int energy, ref bool bEnough)
    {
        int nEp;
        if (!NGUI_Main.IsTest)
        {
            nEp = CClientSimulationComponent.Instance.Land.Ep.Current;
        }
        else
        {
            nEp = UnityEngine.Random.Range(0, 99);
        }
        bEnough = (nEp >= energy);
        if (bEnough)
        {
            return energy.ToString();
        }
        return "[FF8278]" + energy + "[-]";
    }
    #endregion

    /// <summary>
    /// Returns "(Lv.N)" and colours it when the hero's level is below N. The level counts as 0 when
    /// the id is null, when the hero is not in the land, or in test mode, so any required level
    /// above 0 then shows as unmet.
    /// </summary>
    public static string GetString_NeedLevel(CSimulationIdentity idHero, int lv, ref bool bEnough)
    {
        int nCurLv = 0;
        if (idHero != null && !NGUI_Main.IsTest)
        {
            CClientAvatar rAvatar = null;
            if (CClientSimulationComponent.Instance.Land.AvatarInventory.LookupContent<CClientAvatar>(
                idHero, out rAvatar))
            {
                nCurLv = rAvatar.Level;
            }
        }

        bEnough = nCurLv >= lv;
        if (nCurLv >= lv)
        {
            return string.Format("(Lv.{0})", lv);
        }
        return string.Format("[FF8278](Lv.{0})[-]", lv);
    }
    #endregion
    #region UIWidget

    public static void SetShowSprite(UIWidget w, bool bShow)
    {
        SetShowSprite(w, bShow, 1f);
    }

    /// <summary>
    /// Sets the widget's alpha to fDefaultAlpha or to 0 and keeps its RGB. A label with an outline
    /// or shadow effect gets the same alpha on its effect colour.
    /// </summary>
    public static void SetShowSprite(UIWidget w, bool bShow, float fDefaultAlpha)
    {
        Color c = w.color;
        if (bShow)
            c.a = fDefaultAlpha;
        else
            c.a = 0.0f;
        w.color = c;

        UILabel label = w as UILabel;
        if (label != null && label.effectStyle != UILabel.Effect.None)
        {
            c = label.effectColor;
            if (bShow)
                c.a = fDefaultAlpha;
            else
                c.a = 0.0f;
            label.effectColor = c;
        }
    }
    #endregion

    #region Mission
    /// <summary>
    /// True when any non-dungeon mission is flagged new; dungeon missions are skipped.
    /// </summary>
    public static bool IsHaveNewMission()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            if (rMission.MissionType == MISSION_TYPE.MISSION_DUNGEON)
                continue;

            if (rMission.IsNew)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the avatar of the first new mission that targets an avatar, in inventory order. Test
    /// mode always reports none and leaves idHero unchanged.
    /// </summary>
    public static bool LookupHeroNewMission(ref CSimulationIdentity idHero)
    {
        if (NGUI_Main.IsTest) // 테스트중엔 룰 체크 하지 않는다
        {
            return false;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            if (rMission.IsNew && rMission.TargetType == TARGET_TYPE.TARGET_AVATAR)
            {
                idHero = rMission.AvatarIdentity;
                return true;
            }
        }

        return false;
    }



    #endregion


    #region Label

    public static void ClearLabel(UILabel label)
    {
        ClearLabel(label, false);
    }

    /// <summary>
    /// Null labels are ignored; bNumber writes "0" instead of an empty string.
    /// </summary>
    public static void ClearLabel(UILabel label, bool bNumber)
    {
        if (label != null)
        {
            label.text = (bNumber) ? "0" : string.Empty;
        }
    }
    #endregion

    #region String Table

    /// <summary>
    /// Looks up the message, fills its {n} placeholders with string.Format, and passes the result
    /// through FindAndChangeJaso only for rows flagged HaveJaso. A missing row returns the index
    /// itself as text, so index 123 shows as "123". A call with only an index binds to the
    /// one-argument STR overload instead, because C# prefers a normal-form match over an expanded
    /// params one.
    /// </summary>
    public static string STR(uint idxMessage, params object[] param)
    {
        ION.Share.CMessageText messageData = null;
        if (UITableHelper.instance.MessageTextTable.LookupData(idxMessage,ref messageData))
        {
            string msg = messageData.Text;

            msg = string.Format(msg, param);

            if (messageData.HaveJaso)
            {
                msg = UITableHelper.instance.JasoTextTable.FindAndChangeJaso(msg);
            }
            return msg;
        }
        return idxMessage.ToString();
    }

    /// <summary>
    /// Formats a literal string and always runs it through FindAndChangeJaso, whatever its content.
    /// </summary>
    public static string STR(string msg, params object[] param)
    {
        msg = string.Format(msg, param);
        msg = UITableHelper.instance.JasoTextTable.FindAndChangeJaso(msg);
        return msg;
    }

    /// <summary>
    /// Single-index lookups are passed to UITableHelper's GetMessageText with no formatting.
    /// </summary>
    public static string STR(uint idxMessage)
    {
        return UITableHelper.instance.GetMessageText(idxMessage);
    }

    /// <summary>
    /// UI text counterpart of STR that reads UITableHelper's UI text table.
    /// </summary>
    public static string UI_STR(uint idxMessage)
    {
        return UITableHelper.instance.GetUIMessageText(idxMessage);
    }

    /// <summary>
    /// Same format-then-jaso steps as STR with parameters, but reading the UI text table; a missing
    /// row also falls back to the index digits.
    /// </summary>
    public static string UI_STR(uint idxMessage, params object[] param)
    {
        ION.Share.CMessageText messageData = null;
        if (UITableHelper.instance.UITextTable.LookupData(idxMessage, ref messageData))
        {
            string msg = messageData.Text;

            msg = string.Format(msg, param);

            if( messageData.HaveJaso )
            {
                msg = UITableHelper.instance.JasoTextTable.FindAndChangeJaso(msg);
            }

            return msg;
        }

        return idxMessage.ToString();
    }
    #endregion

    #region Position / Size between GameObject

    /// <summary>
    /// Measures a widget hierarchy relative to its own transform and scales both corners by that
    /// transform's localScale. Example: bounds of 200 by 80 under a localScale of 0.5 give 100 by
    /// 40. The scales of parent transforms are not applied.
    /// </summary>
    public static Vector2 GetObjectSize(Transform sourceTransfor)
    {
        Bounds itemBounds = NGUIMath.CalculateRelativeWidgetBounds(sourceTransfor);
        Vector3 localScale = sourceTransfor.localScale;
        itemBounds.min = Vector3.Scale(itemBounds.min, localScale);
        itemBounds.max = Vector3.Scale(itemBounds.max, localScale);

        return itemBounds.size;
    }
    #endregion
    #region MyUI
    /// <summary>
    /// Walks up from the parent of the given transform, never from the transform itself, to the
    /// first MyUIUnitBase and lets that unit close its dialog. Reaching the root without finding
    /// one does nothing.
    /// </summary>
    public static void FindDlgThenClose(Transform trans)
    {
        Transform transParent = trans.parent;
        if (transParent)
        {
            MyUIUnitBase pUnit = transParent.GetComponent<MyUIUnitBase>();
            if( pUnit != null )
            {
                pUnit.FindDlgThenClose();
            }
            else
            {
                FindDlgThenClose(transParent);
            }
        }
    }
    #endregion
    #region Town

    /// <summary>
    /// 타운 소유자 user id
    /// </summary>
    public static string GetTownOwnerUserID()
    {
        // When the client option IsAccount is set, the client's own User id is returned. Otherwise
        // the id comes from the friend saved by the other-town page, and only a friend of the
        // avatar sort gives one; every other case returns an empty string.
        if (ION.CClientOption.Instance.IsAccount)
        {
            return ION.CClientOption.Instance.User;
        }
        else
        {
            CClientFriend rFriend = NGUI_PageController_AnotherTown.OwnerFriend;
            if (rFriend != null && rFriend.SortType == FRIEND_SORT_TYPE.FST_AVATAR)
            {
                return rFriend.User;
            }
        }
        return string.Empty;
    }
    #endregion

    #region Work / Avatar & Unit

    /// <summary>
    /// Both IsExistWork overloads discard the work they find.
    /// </summary>
    public static bool IsExistWork(CSimulationIdentity idUnit)
    {
        CClientWork rWork = null;
        return LookupWork(idUnit, ref rWork);
    }

    public static bool IsExistWork(CClientUnit rUnit)
    {
        CClientWork rWork = null;
        return LookupWork(rUnit, ref rWork);
    }

    /// <summary>
    /// A unit's work is taken to be the first entry of its observer list. The loop returns on the
    /// first element, and rWork is left unchanged when the list is empty.
    /// </summary>
    public static bool LookupWork(CClientUnit rUnit, ref CClientWork rWork)
    {
        foreach (CClientWork rLoopWork in rUnit.IterateObserver())
        {
            rWork = rLoopWork;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves the id in the land unit inventory first; an unknown unit id reports no work.
    /// </summary>
    public static bool LookupWork(CSimulationIdentity idUnit, ref CClientWork rWork)
    {
        CClientUnit rUnit = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.UnitInventory.LookupContent<CClientUnit>(idUnit, out rUnit))
        {
            return LookupWork(rUnit, ref rWork);
        }
        return false;
    }

    /// <summary>
    /// A unit can start work only when it has no running work and CSendedWorkListMgr holds no
    /// pending DoWork request for it.
    /// </summary>
    public static bool IsCanWork(CClientUnit rUnit)
    {
        if (IsExistWork(rUnit))
            return false;

        if (CSendedWorkListMgr.IsExistSendDoWork(rUnit))
            return false;

        return true;
    }

    public static bool IsCanWork(GameObject go)
    {
        CClientUnit rUnit = GetSimulUnit(go);
        return IsCanWork(rUnit);
    }

    /// <summary>
    /// Only objects that carry a GameFacility map to a simulation unit; any other object returns
    /// null.
    /// </summary>
    public static CClientUnit GetSimulUnit(GameObject gameObject)
    {
        GameFacility rFacility = gameObject.GetComponent<GameFacility>();
        if( rFacility != null )
        {
            return rFacility.SimulPlacementUnit;
        }
        return null;
    }

    /// <summary>
    /// 작업 ID를 참조하여 CClientUnit을 리턴한다
    /// </summary>
    public static CClientUnit GetSimulUnitByWork(CSimulationIdentity idWork)
    {
        // Resolves the work id to its work, then the work's UnitIdentity to its unit; if either
        // lookup fails, the result is null.
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientWork rWork = null;
        if( rLand.WorkInventory.LookupContent<CClientWork>( idWork, out rWork ))
        {
            CClientUnit rUnit = null;
            if (rLand.UnitInventory.LookupContent<CClientUnit>(rWork.UnitIdentity, out rUnit))
            {
                return rUnit;
            }
        }
        return null;
    }

    #endregion
    #region Mission

    /// <summary>
    /// Resolves the mission id in the land and forwards the mission; an unknown id does nothing.
    /// </summary>
    public static void RequestMissionReward(CSimulationIdentity rMissionIdentity)
    {
        CClientMission rMission = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.MissionInventory.LookupContent<CClientMission>(rMissionIdentity, out rMission))
        {
            RequestMissionReward(rMission);
        }
    }

    /// <summary>
    /// Requests the reward for a complete mission. Nothing is sent while
    /// UISavedValue.IsSended_MissionReward is set, which keeps two reward requests from
    /// overlapping. Missions whose text row names an AvatarUpgradeSeries do not send from here. In
    /// town, CanAvatarUpgrade either sends through the avatar-upgrade path or, when the avatar
    /// still has to class up, this method opens the class-up dialog if the avatar is healthy and
    /// idle. Outside town such missions do nothing.
    /// </summary>
    public static void RequestMissionReward(CClientMission targetMission)
    {
        if (targetMission.IsComplete())
        {
            // 동시에 두 가지 요청은 막는다 

            if (!UISavedValue.IsSended_MissionReward)
            {
                // AvatarUpgradeSeries 미션이 있다 체크 한다 ...
                CMissionText rMissionText = null;
                // A missing text row is treated like a zero series, so the reward is requested
                // directly.
                if (UITableHelper.instance.MissionTextTable.LookupData(targetMission.MissionIndex, ref rMissionText) &&
                    rMissionText.AvatarUpgradeSeries != 0)
                {
                    if (NGUI_Main.Instance.PageController.IsTown())
                    {
                        if ( CanAvatarUpgrade(targetMission, rMissionText.AvatarUpgradeSeries ) )
                        {
                            // GotoClassupPopup

                            CClientLand rLand = CClientSimulationComponent.Instance.Land;
                            CClientAvatar rAvatar = null;
                            if (rLand.AvatarInventory.LookupContent<CClientAvatar>(targetMission.AvatarIdentity, out rAvatar))
                            {
                                // This call shows its own message and beep when the avatar is busy
                                // or not healthy.
                                if (IsCantWork_Avatar(rAvatar, true, true))
                                {
                                    UIOpenHelper.OpenClassUp(targetMission.AvatarIdentity);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RequestMissionReward_impl(targetMission);
                }
            }
        }
    }

    /// <summary>
    /// Checks that the reward items fit and then sends the reward request. Two or more items need
    /// that many free slots. A single item may also fit onto an existing stack through the
    /// item-aware IsEnoughInventory. A missing reward row or an empty item list skips the check.
    /// When space is short, the message is filled with the used slots, the maximum and the needed
    /// slots, for example 49, 50 and 2, and nothing is sent.
    /// </summary>
    private static void RequestMissionReward_impl(CClientMission targetMission)
    {
        // 아이템의 경우 인벤토리 창의 가용 공간을 비교하여 변수로 결과를 받게 하고, 공간이 부족하면 에러메시지를 출력하게 한다
        CMissionReward rMissionReward = null;
        if (UITableHelper.instance.MissionRewardTable.LookupData(
            targetMission.MissionIndex, ref rMissionReward))
        {
            int nCount = rMissionReward.ItemList.Count;
            if (nCount >= 2)
            {
                // 필요 칸보다 현재 칸이 적으면 오류
                int nCurCount = 0;
                if (!IsEnoughInventory(nCount, ref nCurCount))
                {
                    Mgr_SystemMessage.SM(STR(410010010, nCurCount, NGUI_Main.Instance.InventoryMaxCount, nCount));
                    return;
                }
            }
            else if (nCount == 1)
            {
                CItemBundle item = rMissionReward.ItemList[0];
                int nCurCount = 0;
                if (!IsEnoughInventory(item.ItemIndex, item.Number, ref nCurCount))
                {
                    Mgr_SystemMessage.SM(STR(410010010, nCurCount, NGUI_Main.Instance.InventoryMaxCount, 1));
                    return;
                }
            }
        }


        // With an area loaded, the result request is sent; otherwise the reward request is sent.
        // IsSended_MissionReward is set only after one of the two sends succeeds.
        if (CClientSimulationComponent.Instance.IsExistArea())
        {
            if (!CClientSimulationComponent.Instance.SendMissionResult(targetMission.Self))
            {
                CDebugRule.Error();
                return;
            }
        }
        else
        {
            if (!CClientSimulationComponent.Instance.SendMissionReward(targetMission.Self))
            {
                CDebugRule.Error();
                return;
            }
        }
        UISavedValue.IsSended_MissionReward = true;

    }

    /// <summary>
    /// Sends the reward for the first complete mission that targets this avatar and names an
    /// upgrade series, then stops. It calls the implementation directly, so IsSended_MissionReward
    /// is not checked on this path.
    /// </summary>
    public static void RequestMissionReward_AvatarUpgrade(CSimulationIdentity idAvatar)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            if (rMission.TargetType != TARGET_TYPE.TARGET_AVATAR)
                continue;

            if (!CSimulationIdentity.IsSame(rMission.AvatarIdentity, idAvatar))
                continue;

            if (rMission.IsComplete())
            {
                CMissionText rMissionText = null;
                if (UITableHelper.instance.MissionTextTable.LookupData(rMission.MissionIndex, ref rMissionText))
                {
                    if (rMissionText.AvatarUpgradeSeries != 0)
                    {
                        RequestMissionReward_impl(rMission);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the avatar still has to class up: it is in the land, its kind is not in
    /// the series, and it is not metamorphosing. When its kind is already in the series, or it is
    /// metamorphosing, the reward is requested at once through RequestMissionReward_AvatarUpgrade
    /// and false is returned. An avatar missing from the land logs an error and returns false.
    /// </summary>
    private static bool CanAvatarUpgrade(CClientMission rMission, uint idxSeries)
    {
        CSimulationIdentity idAvatar = rMission.AvatarIdentity;
        CDebugRule.Assert(string.Empty, (idAvatar != null && idAvatar.Type == SOB_TYPE.AVATAR));

        CClientAvatar rAvatar = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.AvatarInventory.LookupContent<CClientAvatar>(
            idAvatar, out rAvatar))
        {
            if (IsSeries(rAvatar.KindIndex, (uint)idxSeries) ||
                rAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS)
            {
                // goto AvatarClassup;
                RequestMissionReward_AvatarUpgrade(idAvatar);
                return false;
            }
            return true;
        }
        else
        {
            CDebugRule.Error();
        }

        return false;
    }


    #endregion


    #region Work / Avatar & Unit

    /// <summary>
    /// Runs the checks for starting work in a fixed order: level, no current work, healthy
    /// condition, energy, gold, gem. The first failing check shows its message and returns false.
    /// The first three checks also play the beep sound, while the last three open the matching
    /// shortage popup instead. An unknown condition type logs an error. Example: a level 5 avatar
    /// asked for level 8 fails on level, and its money is never checked.
    /// </summary>
    public static bool CanAvatarWork(CClientAvatar rAvatar, int needLv, int needEp, CMoneyBundle priceData)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if( rAvatar.Level < needLv )
        {
            Mgr_SystemMessage.SM(91);
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Beep");
            return false;
        }
        CClientWork rWork = null;
        // A current work with no text row still blocks, just without a message.
        if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
        {
            CWorkText rWorkText = null;
            if (UITableHelper.instance.WorkTextTable.LookupData(rWork.WorkIndex, ref rWorkText))
            {
                Mgr_SystemMessage.SM(410010001, rWorkText.Description2);
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Beep");
            }
            return false;
        }

        switch (rAvatar.ConditionType)
        {
            case CONDITION_TYPE.CONDITION_HEALTH:
                break;
            case CONDITION_TYPE.CONDITION_SUSPENSION:
                Mgr_SystemMessage.SM(410010002);
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Beep");
                return false;
            case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                Mgr_SystemMessage.SM(410010021);
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Beep");
                return false;
            default:
                return CDebugRule.ErrorReturn<bool>(false);
        }

        // 에너지 체크
        if (!rLand.Ep.IsEnoughPoint(needEp))
        {
            MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.WorkPay);
            return false;
        }
        if (!rLand.Money.IsEnoughGold(priceData.Gold))
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.WorkPay);
            return false;
        }
        if (!rLand.Money.IsEnoughGem(priceData.Gem))
        {
            MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.WorkPay);
            return false;
        }
        return true;
    }


    /// <summary>
    /// Returns true only when the avatar has no work and is healthy. For any other outcome it shows
    /// the message when bMessage is set and the text is non-empty, and plays the beep when bSound
    /// is set. An unknown condition logs an error and leaves no message text.
    /// </summary>
    public static bool IsCantWork_Avatar(CClientAvatar rAvatar, bool bMessage, bool bSound)
    {
        bool bResult = false;
        string strMsg = string.Empty;

        CClientWork rWork = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
        {
            CWorkText rWorkText = null;
            if (UITableHelper.instance.WorkTextTable.LookupData(rWork.WorkIndex, ref rWorkText))
            {
                strMsg = STR(410010001, rWorkText.Description2);
            }
        }
        else
        {
            switch (rAvatar.ConditionType)
            {
                case CONDITION_TYPE.CONDITION_HEALTH:
                    bResult = true;
                    break;
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                    strMsg = STR(410010002);
                    break;
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    strMsg = STR(410010021);
                    break;
                default:
                    CDebugRule.Error();
                    break;
            }
        }

        if (!bResult)
        {
            if (bMessage && !string.IsNullOrEmpty(strMsg))
            {
                Mgr_SystemMessage.SM(strMsg);
            }
            if (bSound)
            {
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Beep");
            }
        }
        return bResult;
    }

    /// <summary>
    /// Silent form: no message and no sound.
    /// </summary>
    public static bool IsCantWork_Avatar(CClientAvatar rAvatar)
    {
        return IsCantWork_Avatar(rAvatar, false, false);
    }

    /// <summary>
    /// Writes a status text and returns true only for a healthy avatar with no work. A working
    /// avatar gets its work description, and suspended or metamorphosing avatars get fixed texts;
    /// each of these can be wrapped in the red colour tag, but the idle text never is. A work with
    /// no text row leaves strStatus as it was, and any other condition type falls through to an
    /// error and false.
    /// </summary>
    public static bool LookupAvatarStatusString(CClientAvatar rAvatar, ref string strStatus, bool bColor)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientWork rWork = null;
        if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
        {
            CWorkText rWorkText = null;
            if (UITableHelper.instance.WorkTextTable.LookupData(rWork.WorkIndex, ref rWorkText))
            {
                strStatus = rWorkText.Description2;
                if (bColor)
                {
                    strStatus = UIString.Color.Func_AddColor(strStatus, "[E26A6A]");
                }
            }
            return false;
        }
        else
        {
            switch (rAvatar.ConditionType)
            {
                case CONDITION_TYPE.CONDITION_HEALTH:
                    strStatus = STR(119);
                    return true;
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                    strStatus = STR(121);
                    if (bColor)
                    {
                        strStatus = UIString.Color.Func_AddColor(strStatus, "[E26A6A]");
                    }
                    return false;
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    strStatus = STR(118);
                    if (bColor)
                    {
                        strStatus = UIString.Color.Func_AddColor(strStatus, "[E26A6A]");
                    }
                    return false;

            }
        }
        return CDebugRule.ErrorReturn<bool>(false);
    }
    #endregion
    #region Avatar & Work 

    public enum AVATAR_WORK_TYPE
    {
        Skill,          // 기술수련
        Training,       // 연습
        Recovery,       // 요양
    }

    /// <summary>
    /// Maps each role type to its static text entry; unlisted roles share one fallback entry.
    /// </summary>
    public static string RoleTypeToName(UNIT_ROLE_TYPE eType)
    {
        switch (eType)
        {
            case UNIT_ROLE_TYPE.URT_HOUSE:      return StaticText(100002001);
            case UNIT_ROLE_TYPE.URT_FIELD:      return StaticText(100002002);
            case UNIT_ROLE_TYPE.URT_DUNGEON:    return StaticText(100002003);
            case UNIT_ROLE_TYPE.URT_FARMING:    return StaticText(100002004);
            case UNIT_ROLE_TYPE.URT_CROP:       return StaticText(100002005);
            case UNIT_ROLE_TYPE.URT_DECORATION: return StaticText(100002006);
            case UNIT_ROLE_TYPE.URT_PRODUCE:    return StaticText(100002007);
            case UNIT_ROLE_TYPE.URT_PROFITS:    return StaticText(100002008);
            case UNIT_ROLE_TYPE.URT_ENCHANT:    return StaticText(100002009);
            case UNIT_ROLE_TYPE.URT_EXCHANGE:   return StaticText(100002010);
            case UNIT_ROLE_TYPE.URT_RECRUIT:    return StaticText(100002011);
            case UNIT_ROLE_TYPE.URT_MASTERY:    return StaticText(100002012);
            case UNIT_ROLE_TYPE.URT_SKILL:      return StaticText(100002013);
            case UNIT_ROLE_TYPE.URT_TRAINING:   return StaticText(100002014);
            case UNIT_ROLE_TYPE.URT_RECOVERY:   return StaticText(100002015);
            case UNIT_ROLE_TYPE.URT_REVIVAL:    return StaticText(100002016);
            default:                            return StaticText(100002000);
        }
    }

    /// <summary>
    /// Builds the state text. For a working healthy avatar, both the work text row and the work
    /// data row must exist, although only the text row's description is used. A missing row logs an
    /// error and returns an empty, uncoloured string. When UseWorkStateColor is set, every other
    /// result is wrapped in the red colour tag, the idle text included; an unknown condition logs
    /// an error and colours an empty string.
    /// </summary>
    public static string GetAvatarStateString(CClientAvatar rAvatar, bool UseWorkStateColor)
    {
        string strState = string.Empty;
        switch (rAvatar.ConditionType)
        {
            case CONDITION_TYPE.CONDITION_HEALTH:
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                CClientWork rWork = null;
                if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
                {
                    CWorkText pText = null;
                    if (!UITableHelper.instance.WorkTextTable.LookupData(rWork.WorkIndex, ref pText))
                    {
                        CDebugRule.Error();
                        return strState;
                    }

                    CWorkData pData = null;
                    if (!UITableHelper.instance.WorkDataTable.LookupData(rWork.WorkIndex, ref pData))
                    {
                        CDebugRule.Error();
                        return strState;
                    }

                    strState = pText.Description2;
                }
                else
                {
                    strState = STR(119);
                }
                break;
            case CONDITION_TYPE.CONDITION_SUSPENSION:
                strState = STR(121);
                break;
            case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                strState = STR(118);
                break;
            default:
                CDebugRule.Error();
                break;
        }

        if (UseWorkStateColor)
        {
            strState = UIString.Color.Func_AddColor(strState, "[E26A6A]");
        }

        return strState;
    }

    /// <summary>
    /// Picks the UI animation from the avatar's condition. Working and metamorphosing avatars use
    /// TRAININGUI, suspended ones use RECOVERY, and idle healthy ones use defaultAni; unknown
    /// conditions log an error and also get defaultAni.
    /// </summary>
    public static AniType GetAvatarAniType(CClientAvatar rAvatar, AniType defaultAni)
    {
        switch (rAvatar.ConditionType)
        {
            case CONDITION_TYPE.CONDITION_HEALTH: 
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                CClientWork rWork = null;
                if (rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
                {
                    return AniType.TRAININGUI;
                }
                break;
            case CONDITION_TYPE.CONDITION_SUSPENSION: return AniType.RECOVERY;
            case CONDITION_TYPE.CONDITION_METAMORPHOSIS: return AniType.TRAININGUI;
            default:
                CDebugRule.Error();
                break;
        }
        return defaultAni;
    }
    #endregion

    #region Slot

    /// <summary>
    /// The land's SlotNumber doubles as a position in the table's SlotItemList, so the next slot to
    /// buy is the entry at that position. Example: with three entries and SlotNumber 1, the second
    /// entry is returned. Once SlotNumber reaches the list size every slot is bought, and false is
    /// returned without an error; a missing table or slot row logs one.
    /// </summary>
    public static bool LookupNextSlotItem( ref UInt32 rItemIndex, ref MONEY_TYPE rMoneyType)
    {
        CSlotItemTable rSlotItemTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CSlotItemTable>(TABLE_TYPE.SLOT_ITEM, ref rSlotItemTable))
        {
            return CDebugRule.ErrorReturn<bool>(false);
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.SlotNumber >= rSlotItemTable.SlotItemList.Count)
        {
            // 슬롯이 최대치임
            return false;
        }

        // rItemIndex is written before the row lookup, so it can change even when the method
        // returns false.
        rItemIndex = (uint)rSlotItemTable.SlotItemList[rLand.SlotNumber];
        CSlotItem rSlotItem = null;
        if (!rSlotItemTable.LookupData(rItemIndex, ref rSlotItem))
        {
            return CDebugRule.ErrorReturn<bool>(false);
        }

        rMoneyType = (MONEY_TYPE)rSlotItem.MoneyType;
        return true;
    }
    #endregion
    #region User Information

    /// <summary>
    /// The land owner's nickname, shortened the same way as every other nickname here.
    /// </summary>
    public static string GetLandOwnerName()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        return UIHelper.NickName(rLand.Nickname);
    }

    /// <summary>
    /// Guests get a fixed message-table text instead of their stored nickname.
    /// </summary>
    public static string GetNickName()
    {
        if (ION.CClientOption.Instance.IsGuest)
        {
            return STR(410100003);
        }

        string nickname = ION.CClientOption.Instance.Nickname;
        return UIHelper.NickName(nickname);
    }

    /// <summary>
    /// Only avatars get the shortened name; other actors keep their full name.
    /// </summary>
    public static string NickName(CClientActor rActor)
    {
        if( rActor.Self.Type != SOB_TYPE.AVATAR )
        {
            return rActor.Name;
        }
        return NickName(rActor.Name);
    }

    public static string NickName(CClientFriend rFriend)
    {
        return UIHelper.NickName(rFriend.Nickname);
    }

    /// <summary>
    /// Names longer than nine characters keep their first eight and gain "~", so "ABCDEFGHIJ"
    /// becomes "ABCDEFGH~", while a nine-character name is returned unchanged.
    /// </summary>
    public static string NickName( string strName )
    {
        if (strName.Length > 9)
        {
            string strNickName = strName.Substring(0, 8);
            return (strNickName + "~");
        }
        else 
        {
            string strNickName = strName;
            return strNickName;
        }
    }




    #endregion
    #region Slot 

    /// <summary>
    /// Returns true when the land can recruit another avatar, and always returns true in test mode.
    /// Otherwise it looks up the next slot's gold or gem price and opens an OK/Cancel price box
    /// whose confirm calls "DoSendRecruitSlot" on the town page controller. When no slot is left it
    /// shows an error box instead. Either way it returns false. bEmerald marks a gem price for the
    /// box.
    /// </summary>
    public static bool CanRecruit()
    {
        if (NGUI_Main.IsTest)
        {
            return true;
        }

        if (!CClientSimulationComponent.Instance.Land.IsRecruitAvatar())
        {
            UInt32 idxItem = 0;
            MONEY_TYPE eMoneyType = MONEY_TYPE.MONEY_UNKNOWN;
            if (UIHelper.LookupNextSlotItem(ref idxItem, ref eMoneyType))
            {
                int moneyPrice = 0;
                bool bEmerald = false;
                switch (eMoneyType)
                {
                    case MONEY_TYPE.MONEY_GOLD:
                        CGoldPriceTable rGoldPriceTable = null;
                        if (!CClientShareComponent.Instance.LookupTable<CGoldPriceTable>(
                            TABLE_TYPE.GOLD_PRICE, ref rGoldPriceTable))
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                        CGoldPrice rGoldPrice = null;
                        if (!rGoldPriceTable.LookupData(idxItem, ref rGoldPrice))
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                        moneyPrice = rGoldPrice.Gold;
                        bEmerald = false;
                        break;
                    case MONEY_TYPE.MONEY_GEM:
                        CGemPriceTable rGemPriceTable = null;
                        if (!CClientShareComponent.Instance.LookupTable<CGemPriceTable>(
                            TABLE_TYPE.GEM_PRICE, ref rGemPriceTable))
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                        CGemPrice rGemPrice = null;
                        if (!rGemPriceTable.LookupData(idxItem, ref rGemPrice))
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }
                        moneyPrice = rGemPrice.Gem;
                        bEmerald = true;
                        break;
                    default:
                        return CDebugRule.ErrorReturn<bool>(false);
                }

                MessageBoxMgr.MB_OkCancel_Price(STR(200024), 
                    NGUI_PageController_Town.This.gameObject,
                    "DoSendRecruitSlot", null, moneyPrice, bEmerald);
            }
            else
            {
                MessageBoxMgr.MB_Error(702);
            }
            return false;
        }
        return true;
    }
    #endregion
    #region Dungeon
    /// <summary>
    /// Returns true only when this call opened the buy-energy popup, which needs all of: not test
    /// mode, a dungeon page, empty energy, and the popup not already showing. Every other case
    /// returns false, so the caller carries on.
    /// </summary>
    public static bool CheckEnergyInDungeon()
    {
        if (!NGUI_Main.IsTest)
        {
            if (NGUI_Main.Instance.PageController.IsDungeon())
            {
                CClientLand rLand = CClientSimulationComponent.Instance.Land;
                bool bEmptyEnergy = rLand.Ep.IsEmptyPoint();
                if (bEmptyEnergy) // 에너지가 없으면 
                {
                    if (!View_MB_EnergyEmpty.IsShowEnergyEmpty())
                    {
                        // 에너지 구매 팝업으로 간다
                        MessageBoxMgr.MB_EmptyEnergy();
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion
    #region String Format

    /// <summary>
    /// Pads to the right with two spaces for each missing digit, so 7 with width 3 becomes "7" plus
    /// four spaces. Numbers at least as long as the width get no padding.
    /// </summary>
    public static string NumberString(int nNumber, int nformatCount)
    {
        string strNumber = nNumber.ToString();
        string strMargin = string.Empty;
        for (int i = 0; i < nformatCount - strNumber.Length; i++)
        {
            strMargin += " ";
            strMargin += " ";
        }
        return strNumber + strMargin;
    }

    /// <summary>
    /// Adds the current culture's group separators with no decimals; for example, 1234567 shows as
    /// "1,234,567" under an English culture.
    /// </summary>
    public static string MoneyNumber(int number)
    {
        return string.Format("{0:N0}", number);
    }
    #endregion 
    #region Item

    public static bool IsHaveAvatarWingItem(CClientAvatar rAvatar)
    {
        CClientItem rWingItem = null;
        return GetAvatarWingItem(rAvatar, ref rWingItem);
    }

    /// <summary>
    /// The wing item is the first entry in the avatar's accessory slot list; rWingItem is left
    /// unchanged when that slot is empty.
    /// </summary>
    public static bool GetAvatarWingItem(CClientAvatar rAvatar, ref CClientItem rWingItem)
    {
        CClientSlotIterator rSlotIterator = rAvatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_ACCESSARY);
        foreach (CClientItem rItem in rSlotIterator.SlotList)
        {
            rWingItem = rItem;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The display name depends on the equipped wing item when there is one, so the same kind can
    /// show two different names.
    /// </summary>
    public static string GetAvatarName(CClientAvatar rAvatar)
    {
        CClientItem rItem = null;
        if (GetAvatarWingItem(rAvatar, ref rItem))
        {
            return UITableHelper.instance.GetActorName(rAvatar.KindIndex, rItem.ItemIndex);
        }
        return UITableHelper.instance.GetActorName(rAvatar.KindIndex);
    }

    /// <summary>
    /// Appends "(Lv.n)" using the level passed in rather than the avatar's own level.
    /// </summary>
    public static string GetAvatarName(CClientAvatar rAvatar, int uLevel)
    {
        string strName = UIHelper.GetAvatarName(rAvatar);
        return string.Format("{0}(Lv.{1})", strName, uLevel);
    }

    #endregion
    #region text filter

    /// <summary>
    /// Replaces each table word wherever it occurs with " * ", in table order and case-sensitively,
    /// since string.Replace compares ordinally. Example: "abc" with the word "b" becomes "a * c".
    /// </summary>
    public static string CheckBadWord(string strMessage)
    {
        foreach (string strBadWord in UITableHelper.instance.BadWordTable.ArrayWord)
        {
            strMessage = strMessage.Replace(strBadWord, " * ");
        }
        return strMessage;
    }
    
    #endregion

    /// <summary>
    /// Object names always begin with "0000_" because the counter is fixed at 0; the shortened
    /// nickname follows.
    /// </summary>
    public static string MakeName_FriendCardObject(CClientFriend rFriend)
    {
        int silder = 0;

        return string.Format("{0:D4}_{1}", silder, NickName(rFriend)); 
    }


    #region Time

    /// <summary>
    /// Fixed base date for the day and minute counters below. Stored account values are counted
    /// from it, so changing it shifts every saved counter.
    /// </summary>
    static DateTime m_BagicTime = new DateTime(2013, 1, 1);
    public static DateTime BagicTime
    {
        get
        {
            return m_BagicTime;
        }
    }

    /// <summary>
    /// Whole days from the base date to local now, truncated.
    /// </summary>
    public static int GetCurrentTime_Days()
    {
        return (int)(DateTime.Now - BagicTime).TotalDays;
    }

    /// <summary>
    /// Whole minutes from the base date to local now; the energy-gift timer stores and compares
    /// these values.
    /// </summary>
    public static int GetCurrentTime_TotalMinutes()
    {
        return (int)(DateTime.Now - BagicTime).TotalMinutes;
    }




    #endregion

    #region Language

    /// <summary>
    /// Converts the client's localization type to the game language enum through CSystemRule.
    /// </summary>
    public static LANGUAGE_FOR_GAME GetLanguage()
    {
        return CSystemRule.GetGameLanguageType_Wiki(CClientOption.Instance.LocalizationType);
    }


    #endregion

    #region UI SIZE
    /// <summary>
    /// Sets the UIRoot's manualHeight, then resizes every AutoSizeToScreenSize below it, inactive
    /// ones included, because GetComponentsInChildren is passed true.
    /// </summary>
    public static void SetUIRootScreenSize(GameObject rootGo, int nSize)
    {
        UIRoot rUIRoot = rootGo.GetComponent<UIRoot>();
        rUIRoot.manualHeight = nSize;


        AutoSizeToScreenSize[] rList = rootGo.GetComponentsInChildren<AutoSizeToScreenSize>(true);
        foreach (AutoSizeToScreenSize rSize in rList )
        {
            rSize.SetSize();
        }
    }

    /// <summary>
    /// Derives the base width from the screen's aspect ratio at a fixed base height, plus half and
    /// one-percent values for both. Example: a 1136×640 screen with nSize 640 gives a width of
    /// 1136, halves of 568 and 320, and deltas of 11.36 and 6.4.
    /// </summary>
    public static void SetScreenBaseSize(int nSize)
    {
        float fRate = (float)Screen.width / (float)Screen.height;
        CScreenRule.SCREEN_BASE_WIDTH = fRate * nSize;
        CScreenRule.SCREEN_BASE_HEIGHT = nSize;

        CScreenRule.SCREEN_BASE_WIDTH_HALF = CScreenRule.SCREEN_BASE_WIDTH * 0.5f;
        CScreenRule.SCREEN_BASE_HEIGHT_HALF = CScreenRule.SCREEN_BASE_HEIGHT * 0.5f;

        CScreenRule.SCREEN_BASE_WIDTH_DELTA = CScreenRule.SCREEN_BASE_WIDTH * 0.01f;
        CScreenRule.SCREEN_BASE_HEIGHT_DELTA = CScreenRule.SCREEN_BASE_HEIGHT * 0.01f;
    }
    #endregion


    #region Wing Item
    /// <summary>
    /// True when any material item adds or switches the accessory; LookupItem_WingItem below
    /// collects only the switch kind.
    /// </summary>
    public static bool IsExistItem_SwitchItem()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CMaterialItem rMaterialItem = null;
        foreach (CClientItem rItem in rLand.ItemInventory.IterateContent())
        {
            if (rItem.SortType == ITEM_SORT_TYPE.IST_MATERIAL &&
                UITableHelper.instance.MaterialItemTable.LookupData(rItem.ItemIndex, ref rMaterialItem))
            {
                switch (rMaterialItem.MaterialType)
                {
                    case MATERIAL_TYPE.MATERIAL_ACCESSARY_ADD:
                    case MATERIAL_TYPE.MATERIAL_ACCESSARY_SWITCH:
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Appends matching items to the caller's list; the list is not cleared first.
    /// </summary>
    public static void LookupItem_WingItem(ref ArrayList arrayItem)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CMaterialItem rMaterialItem = null;

        foreach (CClientItem rItem in rLand.ItemInventory.IterateContent())
        {
            if (rItem.SortType == ITEM_SORT_TYPE.IST_MATERIAL &&
                UITableHelper.instance.MaterialItemTable.LookupData(rItem.ItemIndex, ref rMaterialItem))
            {
                if (rMaterialItem.MaterialType == MATERIAL_TYPE.MATERIAL_ACCESSARY_SWITCH)
                {
                    arrayItem.Add(rItem);
                }
            }
        }
    }
    #endregion
    #region Item 
    /// <summary>
    /// Searches every slot of the avatar's equipment for the item index; a null avatar gives false.
    /// </summary>
    public static bool IsExistEquipItem(CClientAvatar rAvatar, UInt32 idxItem)
    {
        if( rAvatar != null )
        {
            foreach( CClientItem rItem in rAvatar.SlotInventory.IterateContent() )
            {
                if (idxItem == rItem.ItemIndex)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region Tutorial

    /// <summary>
    /// The item fits the avatar's series when the item's series lists the avatar's kind, as checked
    /// by IsSeries.
    /// </summary>
    public static bool IsRightSeries(CClientAvatar rAvatar, UInt32 idxItem)
    {
        uint idxItemSeries = UITableHelper.instance.GetSeriesIndex(idxItem);
        return IsSeries(rAvatar.KindIndex, idxItemSeries);
    }


    /// <summary>
    /// Only equipment items with a known grade pass, and the avatar's grade must be at least the
    /// item's grade in enum order.
    /// </summary>
    public static bool IsRightGrade(CClientAvatar rAvatar, UInt32 idxItem)
    {
        if (!UITableHelper.instance.IsEquipmentItem(idxItem))
        {
            return false;
        }

        GRADE_TYPE eGrade = GRADE_TYPE.GRADE_UNKNOWN;
        if (!UITableHelper.instance.LookupItemGrade(idxItem, ref eGrade))
        {
            return false;
        }
        return (rAvatar.GradeType >= eGrade);
    }


    /// <summary>
    /// Equipment only; the avatar's level must reach the item's table level.
    /// </summary>
    public static bool IsRightLevel(CClientAvatar rAvatar, uint idxItem)
    {
        if (!UITableHelper.instance.IsEquipmentItem(idxItem))
        {
            return false;
        }

        return rAvatar.Level >= UITableHelper.instance.GetItemLevel(idxItem);
    }

    /// <summary>
    /// These overloads for owned items compare against the item instance's own grade and limit
    /// level instead of the table values.
    /// </summary>
    public static bool IsRightGrade(CClientAvatar rAvatar, CClientItem rItem)
    {
        return (rAvatar.GradeType >= rItem.GradeType);
    }

    public static bool IsRightLevel(CClientAvatar rAvatar, CClientItem rItem)
    {
        return (rAvatar.Level >= rItem.LimitLevel);
    }

    /// <summary>
    /// Loads the stored account data for the current UID, which is the id "test" in test mode.
    /// </summary>
    public static void LoadAccountData()
    {
        string text = UIHelper.GetUID();
        ION.CClientOption.Instance.LoadAccountData(text);
    }


    /// <summary>
    /// Reads the "Tutorial_n" account option under the current UID; only the value 1 counts as
    /// complete. Test mode reports every tutorial as not complete.
    /// </summary>
    public static bool IsCompleteTutorial(uint idxTutorial)
    {
        if (NGUI_Main.IsTest)
        {
            return false;
        }

        string strUserKey = UIHelper.GetUID();
        string text = string.Format("Tutorial_{0}", idxTutorial);
        int result = ION.CClientOption.Instance.GetAccountOption(strUserKey, text);

        return result == 1;
    }

    /// <summary>
    /// Marks the tutorial with the value 1 under the same key that IsCompleteTutorial reads.
    /// </summary>
    public static void SaveTutorialComplete(uint idxTutorial)
    {
        string strUserKey = UIHelper.GetUID();
        string text = string.Format("Tutorial_{0}", idxTutorial);
        ION.CClientOption.Instance.SetAccountOption(strUserKey, text, 1);
    }

    /// <summary>
    /// Resets every tutorial in the tutorial table to 0 for the current UID.
    /// </summary>
    public static void TutorialClearAll()
    {
        string strUserKey = UIHelper.GetUID();
        string text;
        foreach (ION.Share.CTutorialData data in UITableHelper.instance.TutorialDataTable.Values)
        {
            text = string.Format("Tutorial_{0}", data.idxTutorial);
            ION.CClientOption.Instance.SetAccountOption(strUserKey, text, 0);
        }
    }
    #endregion
    #region Version

    /// <summary>
    /// Argument {3} is printed first, so the result reads "CN : V.a.b(BDV.c)" or "Global :
    /// V.a.b(BDV.c)", filled from the VersionSetting values.
    /// </summary>
    public static string GetVersionString()
    {
        return string.Format("{3} : V.{0}.{1}(BDV.{2})",
            VersionSetting.ClientVersion,
            VersionSetting.Code,
            VersionSetting.BundleDataVersion,
            VersionSetting.IsChinaVersion ? "CN" : "Global" ); 
    }

    #endregion
    #region Note
    /// <summary>
    /// Requests the note list only when the town is ready and no request is marked as sent. The
    /// current note count is sent, and the UISavedValue flag then blocks later calls while it stays
    /// set.
    /// </summary>
    public static void RequestNoteBoxList()
    {
        if (!IsTownReady())
        {
            return;
        }

        if (UISavedValue.IsSended_NoteBoxList)
        {
            return;
        }
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientSimulationComponent.Instance.SendNoteList(rLand.NoteInventory.SizeContent());

        UISavedValue.IsSended_NoteBoxList = true;
    }
    #endregion
    #region KakaoMessage
    /// <summary>
    /// Allowed while today's send count is below the daily maximum in UISavedValue. Reading the
    /// count may first reset it for a new day.
    /// </summary>
    public static bool IsCanKaKaoMessage()
    {
        int nCount = (UIHelper.GetKakaoMessgaeCount());
        return nCount < UISavedValue.KaKaoMessageCountMax;
    }

    /// <summary>
    /// Same daily check for the invite counter and its own maximum.
    /// </summary>
    public static bool IsCanInviteKaKaoMessage()
    {
        int nCount = (UIHelper.GetKakaoInviteMessgaeCount());
        return nCount < UISavedValue.KaKaoInviteMessageCountMax;
    }

    /// <summary>
    /// Reads today's count, which may first reset it to 0 on a new day, adds one, stores it and
    /// returns the new count.
    /// </summary>
    public static int AddKakaoMessgaeCount()
    {
        string userKey = UIHelper.GetUID();
        int nCount = UIHelper.GetKakaoMessgaeCount() + 1;
        CClientOption.Instance.SetAccountOption(userKey, "KakaoMessageCount", nCount);
        return nCount;
    }

    /// <summary>
    /// Same increment for the invite counter.
    /// </summary>
    public static int AddKakaoInviteMessgaeCount()
    {
        string userKey = UIHelper.GetUID();
        int nCount = UIHelper.GetKakaoInviteMessgaeCount() + 1;
        CClientOption.Instance.SetAccountOption(userKey, "KakaoInviteMessageCount", nCount);
        return nCount;
    }

    /// <summary>
    /// Counts sends per day, measured in days since the base date. The stored day number is
    /// compared with today's: on the same day the stored count is returned, and on any other day
    /// the day number is rewritten and the count reset to 0, so this read also writes. Example: a
    /// stored day of 500 and a current day of 501 return 0 and store day 501.
    /// </summary>
    public static int GetKakaoMessgaeCount()
    {
        string userKey = UIHelper.GetUID();
        int lasTime = ION.CClientOption.Instance.GetAccountOption(userKey, "KakaoMessageTime");
        int currentDays = UIHelper.GetCurrentTime_Days();


        // 다른 날이면 팝업 되게 한다
        if (currentDays == lasTime)
        {
            int nCount = ION.CClientOption.Instance.GetAccountOption(userKey, "KakaoMessageCount");
            return nCount;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "Save KaKaoMessageTime, currentDays : " + currentDays);
        CClientOption.Instance.SetAccountOption(userKey, "KakaoMessageTime", currentDays);
        CClientOption.Instance.SetAccountOption(userKey, "KakaoMessageCount", 0 );
        return 0;
    }



    /// <summary>
    /// Invite version of the daily message counter above, using its own day and count keys.
    /// </summary>
    public static int GetKakaoInviteMessgaeCount()
    {
        string userKey = UIHelper.GetUID();
        int lasTime = ION.CClientOption.Instance.GetAccountOption(userKey, "KakaoInviteMessageTime");
        int currentDays = UIHelper.GetCurrentTime_Days();

        // 다른 날이면 팝업 되게 한다
        if (currentDays == lasTime)
        {
            int nCount = ION.CClientOption.Instance.GetAccountOption(userKey, "KakaoInviteMessageCount");
            return nCount;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "Save KaKaoMessageTime, currentDays : " + currentDays);
        CClientOption.Instance.SetAccountOption(userKey, "KakaoInviteMessageTime", currentDays);
        CClientOption.Instance.SetAccountOption(userKey, "KakaoInviteMessageCount", 0);
        return 0;
    }
    #endregion
    #region Energy

    /// <summary>
    /// Minutes left before another energy gift to this account: a day of 1440 minutes minus the
    /// minutes since the saved time. Example: saved at minute 1000 with the current minute at 1300
    /// gives 1140; once a full day has passed the result is 0 or below.
    /// </summary>
    public static int GetEnergyGiveRemainTime(string AccountKey)
    {
        string userKey = UIHelper.GetUID();
        string strkey = string.Format("EnergyGiveTime_{0}", AccountKey);
        int lasTime = CClientOption.Instance.GetAccountOption(userKey, strkey);
        int currentMinutes = GetCurrentTime_TotalMinutes();
        int diff = currentMinutes - lasTime;
        return (60*24) - (diff);
    }

    /// <summary>
    /// Stores the current minute count for the target account under the current UID, which restarts
    /// its 24-hour wait.
    /// </summary>
    public static void SaveEnergyGiveTime(string AccountKey)
    {
        string userKey = UIHelper.GetUID();
        string strkey = string.Format("EnergyGiveTime_{0}", AccountKey);
        int currentMinutes = GetCurrentTime_TotalMinutes();

        CClientOption.Instance.SetAccountOption(userKey, strkey, currentMinutes);
    }
    #endregion
    #region GameState

    /// <summary>
    /// The town is ready only outside test mode, during a live session, on the town page, and after
    /// the land has updated.
    /// </summary>
    public static bool IsTownReady()
    {
        if (NGUI_Main.IsTest || !NGUI_Main.IsLive || !NGUI_Main.Instance.PageController.IsTown())
        {
            return false;
        }
        return CClientSimulationComponent.Instance.Land.IsUpdate;
    }
    #endregion



    #region UserKey

    /// <summary>
    /// Falls back to the avatar's name when its user id is empty or "0".
    /// </summary>
    public static string GetUID(CClientAvatar rAvatar)
    {
        if( string.IsNullOrEmpty( rAvatar.User ) || rAvatar.User == "0" )
        {
            return rAvatar.Name;
        }
        return rAvatar.User;
    }

    /// <summary>
    /// Same fallback for friends, using the nickname.
    /// </summary>
    public static string GetUID(CClientFriend rFriend)
    {
        if (string.IsNullOrEmpty(rFriend.User) || rFriend.User == "0")
        {
            return rFriend.Nickname;
        }
        return rFriend.User;
    }

    /// <summary>
    /// Own id for account options: "test" in test mode; otherwise the stored user, or the account
    /// key as text when the user is empty or "0".
    /// </summary>
    public static string GetUID()
    {
        if (NGUI_Main.IsTest)
        {
            return "test";
        }

        string user = ION.CClientOption.Instance.User;
        if (string.IsNullOrEmpty(user) || user == "0")
        {
            return ION.CClientOption.Instance.AccountKey.ToString();
        }
        return user;
    }
    #endregion
    #region GameObject
    /// <summary>
    /// Objects without a GameActor report Type_UnKnown.
    /// </summary>
    public static GameActor.ActorType GetGameActorType(GameObject go)
    {
        GameActor rActor = go.GetComponent<GameActor>();
        return (rActor != null)? rActor.actorType : global::GameActor.ActorType.Type_UnKnown;
    }
    #endregion
    #region Hero

    public static bool IsHero(CClientAvatar rTarget)
    {
        return IsHero(rTarget.Self);
    }

    /// <summary>
    /// Compares the id with the simulation's current hero; with no hero the result is false.
    /// </summary>
    public static bool IsHero(CSimulationIdentity idTarget)
    {
        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
        return (rHero != null && rHero.Self.IsSame(idTarget));
    }
    #endregion
    #region Dungeon


    /// <summary>
    /// True only inside a dungeon area whose current stage text names a boss. Test mode, no area,
    /// field areas and any other area sort give false, and a missing dungeon table or row logs an
    /// error.
    /// </summary>
    public static bool IsBossStage()
    {
        if( NGUI_Main.IsTest )
        {
            return false;
        }
        CClientArea pArea = CClientSimulationComponent.Instance.Area;
        if (pArea == null)
        {
            return false;
        }

        switch (pArea.SortType)
        {
            case AREA_SORT_TYPE.RST_FIELD:
                break;
            case AREA_SORT_TYPE.RST_DUNGEON:
                CDungeonAreaTable pDungeonTable = null;
                if( !CClientShareComponent.Instance.LookupTable<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA, ref pDungeonTable))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                CDungeonArea dungeonArea = null;
                if( !pDungeonTable.LookupData(pArea.AreaIndex, ref dungeonArea))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                CDungeonStageText stageText = null;
                if (UITableHelper.instance.LookupDungeonStageText(dungeonArea, pArea.StageIndex, ref stageText))
                {
                    if (stageText.BossIndex != 0)
                    {
                        return true;
                    }
                }
                return false;
        }
        return false;
    }

    #endregion

    #region HeroTalk

    public static string GetHeroTalk(uint idxKind)
    {
        return UIHelper.GetHeroTalk_impl(idxKind, true);
    }

    public static string GetFriendTalk(uint idxKind)
    {
        return UIHelper.GetHeroTalk_impl(idxKind, false);
    }
    
    /// <summary>
    /// Picks a random line from the actor's hero or friend talk list. Random.Range with integer
    /// arguments excludes the maximum, so every index from 0 to Count-1 can come up. An empty list
    /// logs an error, and an unknown kind returns an empty string.
    /// </summary>
    private static string GetHeroTalk_impl(uint idxKind, bool bHero )
    {
        CActorText pActorText = null;
        if( UITableHelper.instance.ActorTextTable.LookupData(idxKind, ref pActorText ))
        {
            // The list in use is checked for being empty before a random entry is taken.
            if ((bHero ? pActorText.ListTalk.Count : pActorText.ListFriendTalk.Count) <= 0)
            {
                CDebugRule.Error();
                return string.Empty;
            }

            if (bHero)
            {
                int nCount = pActorText.ListTalk.Count;
                int nRandom = UnityEngine.Random.Range(0, nCount);

                return pActorText.ListTalk[nRandom];
            }
            else
            {
                int nCount = pActorText.ListFriendTalk.Count;
                int nRandom = UnityEngine.Random.Range(0, nCount);

                return pActorText.ListFriendTalk[nRandom];
            }
        }
        return string.Empty;
    }





    #endregion

    #region Invitation Code - Friend

    /// <summary>
    /// True when any land mission has a friend-invite goal.
    /// </summary>
    public static bool IsHaveFriendInviteMissionGoal()
    {
        CClientGoal rMissionGoal = null;
        CClientMission rMission = null;
        return LookupFriendInviteMissionGoal(ref rMission, ref rMissionGoal);
    }

    /// <summary>
    /// Scans every mission's goals and returns the first friend-invite goal together with its
    /// mission; test mode returns false.
    /// </summary>
    public static bool LookupFriendInviteMissionGoal(ref CClientMission retMission, ref CClientGoal retGoal)
    {
        if( NGUI_Main.IsTest )
        {
            return false;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            foreach( CClientGoal rGoal in rMission.GoalInventory.IterateContent())
            {
                if( rGoal.GoalType == GOAL_TYPE.GOAL_FRIEND_INVITE )
                {
                    retMission = rMission;
                    retGoal = rGoal;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Answers from the mission and goal data tables rather than from the land, so the land does
    /// not need to hold the mission; test mode returns false.
    /// </summary>
    public static bool IsMissionHaveGoalType(uint idxMission, GOAL_TYPE eGoalType)
    {
        if (NGUI_Main.IsTest)
        {
            return false;
        }
        CMissionData rMissionData = null;
        if (UITableHelper.instance.MissionDataTable.LookupData(idxMission, ref rMissionData))
        {
            foreach (uint idxGoal in rMissionData.GoalList)
            { 
                CGoalData rGoalData = null;
                if (UITableHelper.instance.GoalDataTable.LookupData(idxGoal, ref rGoalData))
                {
                    if (rGoalData.GoalType == eGoalType)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Spaces are removed first, so " ab c " is checked as "abc". Empty ids, "0", the player's own
    /// UID and ids already in the friend inventory are refused.
    /// </summary>
    public static bool CanAddFriend(string strUserID)
    {
        strUserID = strUserID.Replace(" ", string.Empty);

        if (string.IsNullOrEmpty(strUserID) ||
            strUserID == "0")
        {
            return false;
        }

        // 자기 자신 불가
        if (UIHelper.GetUID() == strUserID)
        {
            return false;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.FriendInventory.IsExistUser(strUserID))
        {
            return false;
        }
        return true;
    }

    #endregion



    /// <summary>
    /// Equipment other than accessories can carry socket options.
    /// </summary>
    public static bool IsCanHaveSocketOption(CClientItem rItem)
    { 
        return (rItem.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT && rItem.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY);
    }

    public static bool IsCanHaveSocketOption(uint idxItem)
    {
        return UITableHelper.instance.IsCanHaveSocketOption(idxItem);
    }

    /// <summary>
    /// True when the item reports any sockets.
    /// </summary>
    public static bool IsHaveSocket(CClientItem rItem)
    {
        return !(rItem.GetSocketNumber() == 0);
    }

    public static bool IsHaveSocket(CItemBundle rItem)
    {
        return !(rItem.GetSocketNumber() == 0);
    }



    /// <summary>
    /// True when any socket entry is non-zero; a null list or an all-zero list has no sockets.
    /// </summary>
    public static bool IsHaveSocket(List<UInt32> aSocket)
    {
        if (aSocket != null)
        {
            foreach (UInt32 item in aSocket)
            {
                if (item != 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ability indexes from 500000 through 599999 inclusive count as debuffs.
    /// </summary>
    public static bool IsDebuff(UInt32 idxAbility)
    {
        if (idxAbility >= 500000 &&
                  idxAbility <= 599999)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only armor and weapon equipment can be enchanted.
    /// </summary>
    public static bool IsCanEnchantItem(CClientItem rItem)
    {
        return (rItem.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT && 
            (rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON));
    }



    /// <summary>
    /// In the editor the fixed default market type is returned; builds read the market type from
    /// the client option.
    /// </summary>
    public  static MARKET_TYPE GetMarketType()
    {
        MARKET_TYPE eType = MARKET_TYPE.AND_GLOBAL_GOOGLE;
        if (!Application.isEditor)
        {
            eType = CClientOption.Instance.MarketType;
        }
        return eType;
    }

    /// <summary>
    /// The four market types listed in the switch count as default markets; every other type
    /// returns false.
    /// </summary>
    public static bool IsDefaultMarket()
    {
        MARKET_TYPE eType = UIHelper.GetMarketType();
        switch( eType )
        {
            case MARKET_TYPE.IOS_KAKAO:
            case MARKET_TYPE.IOS_GLOBAL:
            case MARKET_TYPE.AND_KAKAO:
            case MARKET_TYPE.AND_GLOBAL_GOOGLE:
                return true;
        }
        return false;
    }




    /// <summary>
    /// Uses the land's current exploration index, or a random one in test mode.
    /// </summary>
    public static bool CanEnterDungeon(uint idxArea)
    {
        uint idxExploration = UIHelper.GetCurrentExplorationIndex();
        return UIHelper.CanEnterDungeon(idxExploration, idxArea);
    }


    /// <summary>
    /// Area 0 can never be entered, and arena areas always can. Any other area must appear in the
    /// AreaList of the exploration's dungeon-unit row; a missing table or row logs an error and
    /// returns false.
    /// </summary>
    public static bool CanEnterDungeon(uint idxExploration, uint idxArea)
    {
        if (idxArea == 0)
        {
            return false;
        }
        if (UITableHelper.instance.IsArena(idxArea))
        {
            return true;
        }
        // 불허 던전과 허용 던전을 분리한다
        CDungeonUnitTable rDungeonUnitTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CDungeonUnitTable>(TABLE_TYPE.DUNGEON_UNIT, ref rDungeonUnitTable))
        {
            CDebugRule.Error();
            return false;
        }
        CDungeonUnit rDungeonUnit = null;
        if (!rDungeonUnitTable.LookupData(idxExploration, ref rDungeonUnit))
        {
            CDebugRule.Error();
            return false;
        }
        if (rDungeonUnit.AreaList.IndexOf(idxArea) == -1)
        {
            // 입장할 수 없는 던전
            return false;
        }
        return true;
    }


    /// <summary>
    /// An item belongs to a set when its equipment row has a non-zero UnionIndex; items that are
    /// not equipment give 0.
    /// </summary>
    public static bool IsUnionItem(uint idxItem)
    {
        return UIHelper.GetUnionIndex(idxItem) != 0;
    }

    public static uint GetUnionIndex(uint idxItem)
    {
        CEquipmentItem rItemData = null;
        if (!UITableHelper.instance.EquipmentItemTable.LookupData(idxItem, ref rItemData))
        {
            return 0;
        }
        return rItemData.UnionIndex;
    }

    public static bool IsActiveUnion(CClientAvatar rAvatar, CClientItem rItem)
    {
        uint idxUnion = UIHelper.GetUnionIndex(rItem.ItemIndex);
        return UIHelper.IsActiveUnion(rAvatar, idxUnion);
    }

    /// <summary>
    /// A set is active only when the avatar has every item of the set equipped. Index 0 is never
    /// active, and a set with an empty item list counts as active.
    /// </summary>
    public static bool IsActiveUnion(CClientAvatar rAvatar, uint idxUnion)
    {
        if (idxUnion == 0)
        {
            return false;
        }
        CItemSetTable rItemSetTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CItemSetTable>(TABLE_TYPE.ITEM_SET, ref rItemSetTable))
        {
            CDebugRule.Error();
            return false;
        }
        CItemSet rItemSet = null;
        if (!rItemSetTable.LookupData(idxUnion, ref rItemSet))
        {
            CDebugRule.Error();
            return false;
        }

        foreach (uint idxEquip in rItemSet.ItemList)
        {
            if (!IsExistEquipItem(rAvatar, idxEquip))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the hero exists and its condition is death.
    /// </summary>
    public static bool IsHeroDieWhenDungeon()
    {
        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
        if (rHero != null && rHero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first mission, in table order, that is listed for the dungeon area and currently
    /// held by the land. An area with no dungeon-mission row returns false without an error.
    /// </summary>
    public static bool LookupCurrentMission(uint idxArea, ref CClientMission rMission)
    {
        CDungeonMissionTable rDungeonMissionTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CDungeonMissionTable>(TABLE_TYPE.DUNGEON_MISSION, ref rDungeonMissionTable))
        {
            CDebugRule.Error();
            return false;
        }
        CDungeonMission rDungeonMission = null;
        if (!rDungeonMissionTable.LookupData(idxArea, ref rDungeonMission))
        {
            return false;
        }
        List<UInt32>.Enumerator missionEnumer = rDungeonMission.MissionEnumer;
        while (missionEnumer.MoveNext())
        {
            UInt32 idxMission = missionEnumer.Current;
            if (UIHelper.LookupSimulMission(idxMission, ref rMission))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends every land mission of the given type without clearing the list, and always returns
    /// true; in test mode nothing is added.
    /// </summary>
    public static bool LookupCurrentMission(MISSION_TYPE eType, ref List<CClientMission> listMission)
    {
        if (NGUI_Main.IsTest)
        {
            return true;
        }
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            if (rMission.MissionType == eType)
            {
                listMission.Add(rMission);
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the first land mission with the index. Test mode returns false and leaves retMission
    /// untouched.
    /// </summary>
    public static bool LookupSimulMission(uint idxMission, ref CClientMission retMission)
    {
        if (NGUI_Main.IsTest)
        {
            return false;
        }
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in rLand.MissionInventory.IterateContent())
        {
            if (rMission.MissionIndex == idxMission)
            {
                retMission = rMission;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same area-list check as CanEnterDungeon, without the zero and arena cases.
    /// </summary>
    public static bool IsCanEnterArea(uint idxArea)
    {
        uint idxExploration = UIHelper.GetCurrentExplorationIndex();
        CDungeonUnitTable rDungeonUnitTable = null;
        if (!CClientShareComponent.Instance.LookupTable<CDungeonUnitTable>(TABLE_TYPE.DUNGEON_UNIT, ref rDungeonUnitTable))
        {
            CDebugRule.Error();
            return false;
        }
        CDungeonUnit rDungeonUnit = null;
        if( !rDungeonUnitTable.LookupData( idxExploration, ref rDungeonUnit))
        {
            CDebugRule.Error();
            return false;
        }
        if (rDungeonUnit.AreaList.IndexOf(idxArea) != -1)
        {
            return true;
        }
        return false;
    }








    /// <summary>
    /// Does nothing once UISavedValue.IsSetViewSize is set. Screens with an aspect ratio above 1.4
    /// get a base height of 640 and all others 768: 1136×640 (1.775) gives 640, and 1024×768 (1.33)
    /// gives 768. The choice is logged and applied to the given UIRoot.
    /// </summary>
    public static void SetViewSize(GameObject go)
    {
        if (UISavedValue.IsSetViewSize)
        {
            return;
        }
        NGUI_Main.IsPad = false;

        // 비율로 설정한다
        float fRate = (float)Screen.width / (float)Screen.height;
        if (fRate > 1.4f)
        {
            NGUI_Main.s_ScreenBaseSize = 640;
        }
        else
        {
            NGUI_Main.s_ScreenBaseSize = 768;
        }
        Debug.Log("Screen Width : " + Screen.width + "   Height : " + Screen.height + "  Rate : " + fRate + "    ScreenBaseSize : " + NGUI_Main.s_ScreenBaseSize);

        CDebugRule.Log(LOG_TYPE.DEBUG, "ScreenSize X : " + Screen.width + "  Y : " + Screen.height);
        CDebugRule.Log(LOG_TYPE.DEBUG, "IsPad : " + NGUI_Main.IsPad + "  ScreenBaseHeight : " + NGUI_Main.s_ScreenBaseSize);

        UIHelper.SetUIRootScreenSize(go, NGUI_Main.s_ScreenBaseSize);
        UISavedValue.IsSetViewSize = true;
    }

    /// <summary>
    /// Test mode picks a random exploration index from 2 to 7.
    /// </summary>
    public static uint GetCurrentExplorationIndex()
    {
        uint idxExploration;
        if (!NGUI_Main.IsTest)
        {
            idxExploration = CClientSimulationComponent.Instance.Land.ExplorationIndex;
        }
        else
        {
            idxExploration = (uint)UnityEngine.Random.Range(2, 8);
        }
        return idxExploration;
    }

    /// <summary>
    /// True when the land holds a mission with this index, complete or not.
    /// </summary>
    public static bool IsHaveMission(uint idxMission)
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in CClientSimulationComponent.Instance.Land.MissionInventory.IterateContent())
        {
            if (rMission.MissionIndex == idxMission)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// True when the hero has a complete mission that is not a dungeon mission. Avatar-targeted
    /// missions count only when they target the hero; missions with other target types always
    /// count.
    /// </summary>
    public static bool IsHaveCompleteMissionAtDungeon()
    {
        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
        if (rHero == null)
        {
            return false;
        }
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientMission rMission in CClientSimulationComponent.Instance.Land.MissionInventory.IterateContent())
        {
            if (rMission.TargetType == TARGET_TYPE.TARGET_AVATAR
                && !CSimulationIdentity.IsSame(rMission.AvatarIdentity, rHero.Self))
            {
                continue;
            }
            if (rMission.MissionType == MISSION_TYPE.MISSION_DUNGEON)
            {
                continue;
            }
            if (rMission.IsComplete())
            {
                return true;
            }
        }
        return false;
    }
 

    #region Training & Magic & Recovery 

    /// <summary>
    /// Four role types map to fixed function-category shop entries; other roles return false and
    /// leave both refs unchanged.
    /// </summary>
    public static bool LookupShopItemByRoleType(UNIT_ROLE_TYPE eRoleType, ref CATEGORY_TYPE rCategoryType, ref uint rItemIndex)
    {
        switch (eRoleType)
        {
            case UNIT_ROLE_TYPE.URT_SKILL: // Magic
                rCategoryType = CATEGORY_TYPE.CATEGORY_FUNCTION;
                rItemIndex = 40005; // SkillItemShopData
                return true;
            case UNIT_ROLE_TYPE.URT_TRAINING:
                rCategoryType = CATEGORY_TYPE.CATEGORY_FUNCTION;
                rItemIndex = 40004;  // TrainingItemShopData
                return true;
            case UNIT_ROLE_TYPE.URT_ENCHANT: // 강화 각인
                rCategoryType = CATEGORY_TYPE.CATEGORY_FUNCTION;
                rItemIndex = 40002; // EnchantItemShopData
                return true;
            case UNIT_ROLE_TYPE.URT_PRODUCE: // 정련
                rCategoryType = CATEGORY_TYPE.CATEGORY_FUNCTION;
                rItemIndex = 40003; // ProduceItemShopData
                return true;
        }
        return false;
    }

    #endregion



    /// <summary>
    /// Copies index, level and number, and gives the copy its own socket list, so changing one
    /// bundle's sockets does not affect the other.
    /// </summary>
    public static CItemBundle CreateItemBundle(CItemBundle rItem)
    {
        CItemBundle pBundle = new CItemBundle(rItem.ItemIndex, rItem.Level, rItem.Number);
        if (rItem.SocketList != null)
        {
            pBundle.SocketList = new List<uint>();
            pBundle.SocketList.AddRange(rItem.SocketList);
        }
        return pBundle;
    }

    /// <summary>
    /// Same copy, made from an owned item.
    /// </summary>
    public static CItemBundle CreateItemBundle(CClientItem rItem)
    {
        CItemBundle pBundle = new CItemBundle(rItem.ItemIndex, rItem.Level, rItem.Number);
        if (rItem.SocketList != null)
        {
            pBundle.SocketList = new List<uint>();
            pBundle.SocketList.AddRange(rItem.SocketList);
        }
        return pBundle;
    }


    /// <summary>
    /// Builds a bundle from list data by way of the array overload.
    /// </summary>
    public static CItemBundle CreateItemBundle(LIST_ITEM_DATA itemData)
    {
        return UIHelper.CreateItemBundle(itemData.idxItem, itemData.nLevel, itemData.nNumber, itemData.aSocket);
    }

    /// <summary>
    /// Builds a bundle with the constructor's two-argument form and no socket list.
    /// </summary>
    public static CItemBundle CreateItemBundle(uint idxItem)
    {
        CItemBundle pBundle = new CItemBundle(idxItem, 1);
        return pBundle;
    }

    /// <summary>
    /// A null socket array leaves SocketList unset; otherwise its entries are copied into a new
    /// list.
    /// </summary>
    public static CItemBundle CreateItemBundle(uint idxItem, int nLevel, int nNumber, UInt32[] aSocket)
    {
        CItemBundle pBundle = new CItemBundle(idxItem, nLevel, nNumber);

        if (aSocket != null)
        {
            pBundle.SocketList = new List<uint>();
            pBundle.SocketList.AddRange(aSocket);
        }
        return pBundle;
    }





    /// <summary>
    /// The intro can open only while the land holds mission 13000 and that mission is not complete;
    /// test mode returns false through LookupSimulMission.
    /// </summary>
    public static bool IsCanOpen_Intro()
    {
        CClientMission rMission = null;
        if (!UIHelper.LookupSimulMission(13000, ref rMission))
        {
            return false;
        }
        return (!rMission.IsComplete());
    }

    #region Localization

    /// <summary>
    /// Changes both the localization type and the game language derived from it, and only when the
    /// type differs from the current one.
    /// </summary>
    public static void ChangeLanguage(LOCALIZATION_TYPE eType)
    {
        if (ION.CClientOption.Instance.LocalizationType != eType)
        {
            ION.CClientOption.Instance.LocalizationType = eType;
            ION.CClientOption.Instance.GameLanguage = CSystemRule.GetGameLanguage_Wiki(ION.CClientOption.Instance.LocalizationType);
        }
    }

    #endregion

    #region Friend

    /// <summary>
    /// Matches the exact user id among avatar-sort friends only; rResult is untouched on a miss.
    /// </summary>
    public static bool LookupFriend(string strUser, ref CClientFriend rResult )
    {
        CClientFriendInventory pInventory = CClientSimulationComponent.Instance.Land.FriendInventory;
        CFriendIterator pIterator = pInventory.Iterator(FRIEND_SORT_TYPE.FST_AVATAR);

        foreach( CClientFriend rFriend in pIterator.FriendList)
        {
            if( rFriend.User == strUser)
            {
                rResult = rFriend;
                return true;
            }
        }
        return false;
    }

    public static bool IsExistFriend(string strUser)
    {
        CClientFriend pResult = null;
        return(LookupFriend(strUser, ref pResult));
    }

    #endregion

    #region FriendWho

    /// <summary>
    /// Sends a mail note to the user with the player's nickname and a fixed message-table text; an
    /// empty user id sends nothing.
    /// </summary>
    public static void SendFriendWho( uint pkAccount, string userID )
    {
        if (!string.IsNullOrEmpty(userID))
        {
            CClientSimulationComponent.Instance.SendNoteMail(
                pkAccount,
                userID,
                GetNickName(),
                UIHelper.STR(414000018));
        }
    }

    #endregion



    /// <summary>
    /// Counts avatar-sort friends in the admitted state.
    /// </summary>
    public static int GetAdmitFriendCount()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CFriendIterator rFriendIterator = rLand.FriendInventory.Iterator(FRIEND_SORT_TYPE.FST_AVATAR);
        int nCount = 0;
        foreach (CClientFriend rFriend in rFriendIterator.FriendList)
        {
            if (rFriend.StateType == FRIEND_STATE_TYPE.FS_ADMIT)
            {
                nCount++;
            }
        }
        return nCount;
    }



    /// <summary>
    /// Maps grades D through A to fixed arena indexes; any other grade logs an error and returns 0.
    /// </summary>
    public static uint GetArenaIndex(CClientAvatar rAvatar)
    {
        switch (rAvatar.GradeType)
        {
            case GRADE_TYPE.GRADE_D:
                return 99;
            case GRADE_TYPE.GRADE_C:
                return 97;
            case GRADE_TYPE.GRADE_B:
                return 96;
            case GRADE_TYPE.GRADE_A:
                return 95;
            default:
                CDebugRule.Error(string.Empty);
                return 0;
        }
    }

    /// <summary>
    /// Replaces real newline characters and the two-character sequence backslash-n with spaces, so
    /// table text holding either one shows on a single line.
    /// </summary>
    public static string NewlineToSpace(string strTarget )
    {
        strTarget = strTarget.Replace('\n', ' ');
        return strTarget.Replace("\\n", " ");
    }

    /// <summary>
    /// Keeps the text after the last "?". With no "?", LastIndexOf gives -1, so the whole string is
    /// returned.
    /// </summary>
    public static string HubPictureURL(string url)
    {
        return url.Substring(url.LastIndexOf("?") + 1);
    }

    /// <summary>
    /// Only the two markets listed need this check.
    /// </summary>
    public static bool IsNeedLebiCheck()
    {
        switch (VersionSetting.CURRENT_MARKET)
        {
            case VersionSetting.MARKET.JP_APPLE:
            case VersionSetting.MARKET.JP_ANDROID:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Heroes are shown three per page, so the selected hero's position in the avatar inventory
    /// gives the page: position 4 gives page 1 + 4/3 = 2. No selection, or a hero that is not
    /// found, gives page 1.
    /// </summary>
    public static int GetCurrentSelectedHeroPage()
    {
        if (!HeroFaceView.IsSelected) return 1;

        int idx = 0;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent())
        {
            if (rAvatar.Self.IsSame(HeroFaceView.HeroID))
            {
                return 1 + (idx / 3);
            }
            idx++;
        }
        return 1;
    }

    /// <summary>
    /// A nickname starting with "@" is shown as the guest text; any other nickname is shortened by
    /// NickName.
    /// </summary>
    public static string ConvHubNickname(string nickName)
    {
        if (!string.IsNullOrEmpty(nickName))
        {
            string abc = nickName.Substring(0, 1);
            if (abc == "@")
            {
                return STR(410100003);
            }
        }
        return NickName(nickName);
    }

    /// <summary>
    /// A name starting with "@" counts as a guest.
    /// </summary>
    public static bool IsGuest(string strNickname)
    {
        string abc = strNickname.Substring(0, 1);
        if (abc == "@")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts the avatars that are currently metamorphosing.
    /// </summary>
    public static int GetCurrentClassupCount()
    {
        int nCount = 0;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        foreach (CClientAvatar rAvatar in rLand.AvatarInventory.IterateContent())
        {
            nCount += ((rAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS) ? 1: 0);
        }
        return nCount;
    }





    #region FriendListComparer

    /// <summary>
    /// Sorts friends by level, highest first, because b's level minus a's is positive when a is
    /// lower: a at level 7 and b at level 10 compare to 3, which puts 10 first.
    /// </summary>
    public class FriendLevelComparer: IComparer
    {
        int IComparer.Compare(object a, object b)
        {
            CClientFriend ra = a as CClientFriend;
            CClientFriend rb = b as CClientFriend;
            return rb.Level - ra.Level;
        }
    }
    /// <summary>
    /// Sorts skills by SkillIndex, highest first.
    /// </summary>
    public class SkillComparer : IComparer
    {
        int IComparer.Compare(object a, object b)
        {
            CClientSkill ra = a as CClientSkill;
            CClientSkill rb = b as CClientSkill;
            return (int)(rb.SkillIndex - ra.SkillIndex);
        }
    }

    /// <summary>
    /// Sorts by highest Cp first; equal Cp falls back to the highest level.
    /// </summary>
    public class FriendCPLevelComparer : IComparer
    {
        int IComparer.Compare(object a, object b)
        {
            CClientFriend ra = a as CClientFriend;
            CClientFriend rb = b as CClientFriend;
            int nDiff = rb.Cp - ra.Cp;
             if( nDiff != 0 )
            {
                return nDiff;
            }
            return rb.Level - ra.Level;
        }
    }
    #endregion
    #region Index
    public static class Index
    {
        public const uint Icon_Building = 70010U;
    }
    #endregion
}
