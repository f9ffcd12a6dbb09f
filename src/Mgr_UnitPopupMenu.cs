/*
 * Manages the clickable popup icons that float over buildings and avatars when something waits for
 * the player: a finished construction, finished work, a finished upgrade, or a finished avatar
 * metamorphosis. CreatePopupMenu only queues a unit or avatar identity. Update resolves each
 * queued identity through the land's inventories and passes it to CreatePopupMenu_impl, which
 * picks a menu type and icon from the object's state. Every created menu is stored in a dictionary
 * keyed by the hash code of the scene object it follows, and Remove, Show, Hide, DoClick and the
 * menu's own Update all find it through that key. A click goes through OnClick_ClickDelegate,
 * which checks inventory room where needed, starts a gauge bar and removes the popup; the gauge
 * bar's callback then sends the matching request to the simulation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Mgr_UnitPopupMenu : MyUIUnitBase
{
    #region Enum
    /// <summary>
    /// Stored on each menu, this value decides what OnClick_Unit or OnClick_Avatar does when the
    /// menu is clicked. Values start at 1 and count upward.
    /// </summary>
    public enum UNIT_POPUP_MENU_TYPE
    {
        CompletBuilding     = 1,
        WorkReady,
        WorkComplete,
        AvatarUpgrade,
        UnitUpgrade,
    }
    #endregion

    #region Reference
    /// <summary>
    /// Each created menu gets this callback as its ClickDelegate. It receives the clicked menu, so
    /// the handler can read the menu's type and target object.
    /// </summary>
    public delegate void UnitPopupMenuBtnDelegate(UnitPopupMenu rMenu);

    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so instance is null before Start and after
    /// destruction. UnitPopupMenu.Update calls the manager through it.
    /// </summary>
    protected static Mgr_UnitPopupMenu  s_instance;

    //! UnitPopupMenu가 생성되어지는 Object
    public GameObject       prefabBuildMenu;

    #endregion

    #region Member Variables
    //! 오브젝트에 따라 생성된 Build Menu
    Dictionary<int, UnitPopupMenu>  dicPopupMenuUnit = new Dictionary<int, UnitPopupMenu>();

    //! 생성 대기중인 Unit List
    List<CSimulationIdentity>       m_listCreateUnit = new List<CSimulationIdentity>();

    //! 생성 대기중인 Avatar List
    List<CSimulationIdentity>       m_listCreateAvatar = new List<CSimulationIdentity>();

    /// <summary>
    /// HideAll sets this flag and ShowAll clears it. While it is true, each menu created by
    /// CreatePopupMenu_impl is deactivated right away so it matches the menus that are already
    /// hidden.
    /// </summary>
    bool bHideAll = false;
    #endregion

    #region Properties
    public static Mgr_UnitPopupMenu instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Every land lookup and every request sent to the simulation in this class goes through this
    /// global component.
    /// </summary>
    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    #endregion

    #region MonoBehaviour

    protected override void Start()
    {
        base.Start();

        // Requires this unit to be configured as a manager before it registers itself as the
        // shared instance.
        CDebugRule.Assert(string.Empty, UnitType == MyUIUnitBase.UNIT_TYPE.MGR);

        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    protected override void Update()
    {
        base.Update();

        #region 생성 대기중인 Unit List
        // Unit requests are resolved in a single pass. An identity still found in the land's unit
        // inventory gets its popup built. The whole list is then cleared whether or not the lookup
        // succeeded, so a unit that is missing is dropped rather than retried.
        if (m_listCreateUnit.Count > 0)
        {
            m_listCreateUnit.ForEach(delegate(CSimulationIdentity idUnit)
            {
                CClientLand rLand = SimulationComponent.Land;

                CClientUnit rUnit = null;
                if (rLand.UnitInventory.LookupContent(idUnit, ref rUnit))
                {
                    CreatePopupMenu_impl(rUnit);
                }
            });

            m_listCreateUnit.Clear();
        }
        #endregion

        #region 생성 대기중인 Avatar List
        if (m_listCreateAvatar.Count > 0)
        {
            CClientLand rLand = SimulationComponent.Land;
            // While the land is missing or not updating, the return ends this Update and leaves
            // the avatar queue as it is, to be tried again next frame.
            if (rLand == null || rLand.IsUpdate == false)
            {
                return;;
            }

            // Entries to drop are collected first and removed after the loop, so the list is not
            // changed while ForEach walks it.
            ArrayList delList = new ArrayList();
            m_listCreateAvatar.ForEach(delegate(CSimulationIdentity idAvatar)
            {
                //! Avatar Tp상태 체크
                bool bTpActive = false;

                CClientAvatar rAvatar = null;
                // An avatar stays queued only while it is in metamorphosis below 100 percent, and
                // that case is checked again every frame. For example, at 60.0 it stays queued; at
                // 100.0 its popup is built and it is dropped. An avatar that cannot be found, or
                // that is in another condition, is dropped without a popup.
                if (rLand.AvatarInventory.LookupContent(idAvatar, ref rAvatar))
                {
                    if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS)
                    {
                        if (rAvatar.ConditionPercent >= 100.0f)
                        {
                            CreatePopupMenu_impl(rAvatar);
                        }
                        else
                        {
                            bTpActive = true;
                        }
                    }
                }

                //! Tp가 사용된 것은 매 프레임 체크하고 Tp완료시 삭제
                if (!bTpActive)
                {
                    delList.Add(idAvatar);
                }
            });

            //! Avatar List
            foreach (CSimulationIdentity item in delList)
            {
                m_listCreateAvatar.Remove(item);
            }
        }
        #endregion
    }
    #endregion

    #region Method
    #region CreatePopupMenu
    public void RefreshPopupMenu(CClientUnit rUnit)
    {
        // The old menu is removed at once but the new one is only queued. No popup shows until the
        // next Update, and none is queued at all while the land is not updating.
        GameObject targetObject = ION_ObjectManager.FindObject(rUnit.Snapshot);
        Remove(targetObject);

        CreatePopupMenu(rUnit);
    }

    public void RefreshPopupMenu(CClientAvatar rAvatar)
    {
        // Same removal and re-queue as the unit overload, applied to the avatar's scene object.
        GameObject targetObject = ION_ObjectManager.FindObject(rAvatar.Snapshot);
        Remove(targetObject);

        CreatePopupMenu(rAvatar);
    }

    //! Unit
    public void CreatePopupMenu(CClientUnit rUnit)
    {
        CClientLand rLand = SimulationComponent.Land;

        // Requests are ignored while the land is not updating. The Contains check keeps one
        // pending entry per identity, so repeated calls in one frame build a single menu.
        if (!rLand.IsUpdate)
        {
            return;
        }

        if (!m_listCreateUnit.Contains(rUnit.Self))
        {
            m_listCreateUnit.Add(rUnit.Self);
        }
    }

    public void CreatePopupMenu(CClientAvatar rAvatar)
    {
        CClientLand rLand = SimulationComponent.Land;

        // Same rules as the unit overload: requests are ignored while the land is not updating,
        // and duplicates are kept out of the avatar queue.
        if (!rLand.IsUpdate)
        {
            return;
        }

        if (!m_listCreateAvatar.Contains(rAvatar.Self))
        {
            m_listCreateAvatar.Add(rAvatar.Self);
        }
    }

    //! 실제 생성
    public void CreatePopupMenu_impl(CClientAvatar rAvatar)
    {
        // Nothing is built unless the avatar's snapshot maps to a scene object. Only an avatar in
        // metamorphosis gets a menu, and it uses the same fixed icon index that
        // GetWorkCompleteIcon returns for skill, training and recovery.
        GameObject targetObject = ION_ObjectManager.FindObject(rAvatar.Snapshot);
        if (targetObject != null)
        {
            if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS)
            {
                UnitPopupMenu rMenu = CreatePopupMenu_impl(UNIT_POPUP_MENU_TYPE.AvatarUpgrade, 70010, targetObject);
                // IsUseBottom makes PostPosition lift this menu by half the icon sprite's height,
                // and IsUseBangBangAni stops the BangBang offset from being applied.
                rMenu.IsUseNamecardNode = false;
                rMenu.IsUseBangBangAni = false;
                rMenu.IsUseBottom = true;
            }
        }
    }

    //! 실제 생성
    public void CreatePopupMenu_impl(CClientUnit rUnit)
    {
        GameObject targetObject = ION_ObjectManager.FindObject(rUnit.Snapshot);
        if (targetObject != null)
        {
            // The menu depends on the unit's state. A complete unit gets a work-complete menu only
            // if its work has finished. A building gets CompletBuilding once IsRun is true, and an
            // upgrading unit gets UnitUpgrade once IsFinish is true. Any other case builds nothing
            // and leaves any existing menu in place.
            if (rUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE)
            {
                //! Work 상태
                CClientWork work = null;
                // The lookup's return value is not checked. If work stays null, the helper below
                // returns without building a menu.
                UIHelper.LookupWork(rUnit, ref work);
                CreatePopupMenu_impl(rUnit.RoleType, work, rUnit, targetObject);
            }
            else if (rUnit.StateType == UNIT_STATE_TYPE.UST_BUILDING)
            {
                if (rUnit.IsRun == true)
                {
                    CreatePopupMenu_impl(UNIT_POPUP_MENU_TYPE.CompletBuilding, UIHelper.Index.Icon_Building, targetObject);
                }
            }
            else if (rUnit.StateType == UNIT_STATE_TYPE.UST_UPGRADE)
            {
                if (rUnit.IsFinish == true)
                {
                    CreatePopupMenu_impl(UNIT_POPUP_MENU_TYPE.UnitUpgrade, UIHelper.Index.Icon_Building, targetObject);
                }
            }
        }
    }



    //! Work 상태 Enum
    private void CreatePopupMenu_impl(UNIT_ROLE_TYPE eUnitType, CClientWork rWork, CClientUnit rUnit, GameObject targetObject)
    {
        // Only finished work produces a menu. GetWorkCompleteIcon returns 0 when the reward table
        // has no entry for the work, and in that case no menu is made. UserData keeps the unit on
        // the menu.
        if (rWork == null)
        { 
            return;
        }

        //! 완료
        if (rWork.StateType == WORK_STATE_TYPE.WS_FINISH)
        {
            uint idxIcon = GetWorkCompleteIcon(eUnitType, rWork);
            if (idxIcon != 0)
            {
                UnitPopupMenu rMenu = CreatePopupMenu_impl(UNIT_POPUP_MENU_TYPE.WorkComplete, idxIcon, targetObject);
                rMenu.UserData = rUnit;
            }
        }
    }

    //! Build Type
    //! 시점 : Build가 완공 되었을 경우, Unit의 Type이 BUILDING 이고 IsRun == true 일 때
    public UnitPopupMenu CreatePopupMenu_impl(UNIT_POPUP_MENU_TYPE eMenu, uint idxIcon, GameObject targetObject)
    {
        // Removing any existing menu first keeps one menu per target. Without this step,
        // Dictionary.Add below would throw for a duplicate key.
        Remove(targetObject);

        GameObject rMenuObj = NGUITools.AddChild(gameObject, prefabBuildMenu);

        Vector3 pos = rMenuObj.transform.localPosition;
        pos.x += 20000;
        rMenuObj.transform.localPosition = pos;

        UnitPopupMenu rMenu = rMenuObj.GetComponent<UnitPopupMenu>();
        {
            rMenu.MENU_TYPE = eMenu;
            rMenu.IconIndex = idxIcon;

            rMenu.TargetObject  = targetObject;
            rMenu.ClickDelegate = OnClick_ClickDelegate;

            // The key is the target's hash code. Remove, Show, Hide, DoClick and
            // UnitPopupMenu.Update all look the menu up with this same key.
            dicPopupMenuUnit.Add(targetObject.GetHashCode(), rMenu);

            if (bHideAll)
            {
                NGUITools.SetActive(rMenu.gameObject, false);
            }
        }

        return rMenu;
    }
    #endregion

    #region Remove
    //! Fix
    public void Remove(int hash)
    {
        // Destroys the menu object and drops the dictionary entry; an unknown hash does nothing.
        // Unity's Destroy takes effect later in the frame, but the entry is gone at once, so a new
        // menu can be added under the same key straight away.
        UnitPopupMenu rMenu = null;
        if (LookupPopupMenu(hash, ref rMenu))
        {
			Destroy(rMenu.gameObject);
            dicPopupMenuUnit.Remove(hash);
        }
    }

    //! GameObject
    public void Remove(GameObject targetObject)
    {
        // A null target does nothing.
        if (targetObject != null)
        {
            Remove(targetObject.GetHashCode());
        }
    }

    //! All
    public void RemoveAll()
    {
        // Destroys every menu and empties the dictionary. The pending unit and avatar queues are
        // not touched, so requests already queued still build menus on a later Update.
        foreach (var item in dicPopupMenuUnit)
        {
			Destroy(item.Value.gameObject);
        }

        dicPopupMenuUnit.Clear();
    }
    #endregion

    #region ETC

    //! Exist
    public bool IsExist(int hash)
    {
        return dicPopupMenuUnit.ContainsKey(hash);
    }

    //! Lookup
    private bool LookupPopupMenu(int hash, ref UnitPopupMenu popupMenu)
    {
        // On failure the ref argument is left unchanged and false is returned.
        if (IsExist(hash) == false)
        {
            return false;
        }

        popupMenu = dicPopupMenuUnit[hash];

        return true;
    }
    #endregion

    #region Game Event
    /// <summary>
    /// Returns true only when the target has a menu. The target must be non-null, because its hash
    /// code is read. Hide and Show do not change bHideAll, so menus created later still follow the
    /// global flag.
    /// </summary>
    public bool Hide(GameObject targetObject)
    {
        UnitPopupMenu rMenu = null;
        if (LookupPopupMenu(targetObject.GetHashCode(), ref rMenu))
        {
            NGUITools.SetActive(rMenu.gameObject, false);
            return true;
        }
        return false;
    }

    public bool Show(GameObject targetObject)
    {
        UnitPopupMenu rMenu = null;
        if (LookupPopupMenu(targetObject.GetHashCode(), ref rMenu))
        {
            NGUITools.SetActive(rMenu.gameObject, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Besides hiding the current menus, the flag makes menus created later start hidden, until
    /// ShowAll is called.
    /// </summary>
    public void HideAll()
    {
        bHideAll = true;

        foreach (UnitPopupMenu item in dicPopupMenuUnit.Values)
        {
            NGUITools.SetActive(item.gameObject, false);
        }
    }

    public void ShowAll()
    {
        bHideAll = false;

        foreach (UnitPopupMenu item in dicPopupMenuUnit.Values)
        {
            NGUITools.SetActive(item.gameObject, true);
        }
    }

    /// <summary>
    /// Dispatches on the target's ION_Object type: facilities go to OnClick_Unit and actors go to
    /// OnClick_Avatar. A destroyed target or any other object type ignores the click.
    /// </summary>
    private void OnClick_ClickDelegate(UnitPopupMenu rMenu)
    {
        if (rMenu.TargetObject == null)
        {
            return;
        }

        ION_Object rObject = rMenu.TargetObject.GetComponent<ION_Object>();

        if (rObject.Object_Type == SNAPSHOT_TYPE.Type_Facility)
        {
            OnClick_Unit(rMenu, rObject as GameFacility);
        }
        else if (rObject.Object_Type == SNAPSHOT_TYPE.Type_Actor)
        {
            OnClick_Avatar(rMenu, rObject as GameActor);
        }
    }

    //! Unit
    private void OnClick_Unit(UnitPopupMenu rMenu, GameFacility facility)
    {
        // A facility without a simulation unit ignores the click.
        CClientUnit pSimulUnit = facility.SimulPlacementUnit;
        if (pSimulUnit == null)
        {
            return;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ClickDelegate() : " + rMenu.TargetObject.name);

        //! Create Gaugebar
        if (rMenu.MENU_TYPE == UNIT_POPUP_MENU_TYPE.CompletBuilding)
        {
            // The gauge bar's callback does the actual completion. The popup is removed now, not
            // when the gauge fills.
            Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.building, rMenu.TargetObject, GaugeBarDel_BuildingComplete);

            //! Remove PopupMenu;
            Remove(rMenu.TargetObject);
        }
        else if (rMenu.MENU_TYPE == UNIT_POPUP_MENU_TYPE.WorkReady)
        {
            // WorkReady opens the unit's dialog and keeps the popup in place.
            UIOpenHelper.OpenDlgByUnit_Force(pSimulUnit.RoleType, rMenu.TargetObject);
        }
        else if (rMenu.MENU_TYPE == UNIT_POPUP_MENU_TYPE.WorkComplete)
        {
            CClientWork rWork = null;
            UIHelper.LookupWork(pSimulUnit, ref rWork);

            CWorkReward rWorkReward = null;
            // When the reward has an item bundle, the inventory must have room for bundle.Number
            // of bundle.ItemIndex. Otherwise an error box shows a message built from the current
            // count, the inventory maximum and 1. The popup stays, so the player can free space
            // and click again.
            if (UITableHelper.instance.WorkRewardTable.LookupData(rWork.WorkIndex, ref rWorkReward))
            {
                if (rWorkReward.ItemBundle != null)
                {
                    int curCount = 0;
                    if (!UIHelper.IsEnoughInventory(rWorkReward.ItemBundle.ItemIndex, rWorkReward.ItemBundle.Number, ref curCount))
                    {
                        MessageBoxMgr.MB_Error(UIHelper.STR(410010010u, new object[] { curCount, NGUI_Main.Instance.InventoryMaxCount, 1 }));
                        return;
                    }
                }
            }

            // The gauge type follows the unit's role; for example, a farming unit gets the
            // harvesting gauge.
            Mgr_Gaugebar.Type enumType = GetGaugebarDescriptionType(pSimulUnit.RoleType);
            Mgr_Gaugebar.instance.CreateGaugeBar(enumType, rMenu.TargetObject, GaugeBarDel_Reward);

            //! Remove PopupMenu;
            Remove(rMenu.TargetObject);
        }
        else if (rMenu.MENU_TYPE == UNIT_POPUP_MENU_TYPE.UnitUpgrade)
        {
            // The upgrade request is sent by GaugeBarDel_UnitUpgrade once the gauge ends.
            Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.UnitUpgrade, rMenu.TargetObject, GaugeBarDel_UnitUpgrade);

            //! Remove PopupMenu;
            Remove(rMenu.TargetObject);
        }
    }

    //! Avatar
    private void OnClick_Avatar(UnitPopupMenu rMenu, GameActor actor)
    {
        // Only actors whose simulation object is a CClientAvatar go on.
        CClientAvatar pSimulAvatar = actor.SimulActor as CClientAvatar;
        if (pSimulAvatar == null)
        {
            return;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ClickDelegate() : " + rMenu.TargetObject.name);

        switch (rMenu.MENU_TYPE)
        {
            case UNIT_POPUP_MENU_TYPE.AvatarUpgrade:
                // The click acts only while the avatar is still in metamorphosis, is updating, and
                // its condition time is not later than the local clock. Otherwise nothing happens
                // and the popup stays.
                if (pSimulAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS
                    && pSimulAvatar.IsUpdate == true
                    && pSimulAvatar.ConditionTime <= System.DateTime.Now)
                {
                    CDebugRule.Assert(string.Empty, pSimulAvatar.UpgradeProxy != null);

                    CUpgradeRewardTable rTable = null;
                    // A missing upgrade reward table, or a missing entry for the upgrade proxy's
                    // kind, logs an error and keeps the popup.
                    if (!CClientShareComponent.Instance.LookupTable<CUpgradeRewardTable>(TABLE_TYPE.UPGRADE_REWARD, ref rTable))
                    {
                        CDebugRule.Error();
                        return;
                    }
                    
                    CUpgradeReward rReward = null;
                    if (!rTable.LookupData(pSimulAvatar.UpgradeProxy.KindIndex, ref rReward))
                    {
                        CDebugRule.Error();
                        return;
                    }


                    // Inventory room is checked only when the reward lists at least one item, and
                    // the check is asked with that item count. For example, with 3 items the
                    // system message on failure shows the current count, the maximum and 3.
                    int itemCount = rReward.ItemList.Count;
                    if (itemCount >= 1)
                    {
                        int curCount = 0;
                        if (!UIHelper.IsEnoughInventory(itemCount, ref curCount))
                        {
                            Mgr_SystemMessage.SM(UIHelper.STR(410010010u, new object[] { curCount, NGUI_Main.Instance.InventoryMaxCount, itemCount}));
                            return;
                        }
                    }
                    
                    //! CreateGaugeBar
                    Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.AvatarUpgrade, rMenu.TargetObject, GaugeBarDel_AvatarUpgrade);

                    //! Remove PopupMenu;
                    Remove(rMenu.TargetObject);
                }
                break;
        }
    }
    #endregion

    //! 하위 Object 타입에 따라 화면의 Click Event에 따라 처리한다.
    public bool DoClick(GameObject go)
    {
        // Returns true when go has a popup, after forwarding the click to that menu. Otherwise
        // returns false so the caller can handle the click another way.
        UnitPopupMenu rPopupMenu = null;
        if (LookupPopupMenu(go.GetHashCode(), ref rPopupMenu) == true)
        {
            rPopupMenu.OnClick();
            return true;
        }

        return false;
    }

    #region Gaugebar Delegate
    //! Build Complete
    private void GaugeBarDel_BuildingComplete(GameObject targetObject, object userData)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_BuildingComplete()");

        // The target must still carry a GameFacility with a placement unit when the gauge ends.
        GameFacility rObject = targetObject.GetComponent<GameFacility>();
        rObject.SimulPlacementUnit.Complete();
    }

    //! Avatar Metamorpghosis Upgrade
    private void GaugeBarDel_AvatarUpgrade(GameObject targetObject, object userData)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_AvatarUpgrade()");

        GameActor rObject = targetObject.GetComponent<GameActor>();
        CClientAvatar rClientAvatar = rObject.SimulActor as CClientAvatar;

        // The same conditions as the click are checked again, because time passes while the gauge
        // runs. After a successful send, IsUpdate is set to false, so neither this callback nor
        // OnClick_Avatar passes these checks again until something sets it back.
        if (rClientAvatar != null && rClientAvatar.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS
            && rClientAvatar.IsUpdate == true
            && rClientAvatar.ConditionTime <= System.DateTime.Now)
        {
            if (!SimulationComponent.SendAvatarUpgrade(rClientAvatar.Self))
            {
                CDebugRule.Error();
                return;
            }

            rClientAvatar.IsUpdate = false;
        }
    }

    //! Reward
    private void GaugeBarDel_Reward(GameObject targetObject, object userData)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_Reward()");

        CClientUnit rSimulObject = UIHelper.GetSimulUnit(targetObject);
        if (rSimulObject != null)
        {
            CClientWork rWork = null;
            // The result is sent only when the unit's work is marked as a reward. If the send
            // fails, an error is logged, but the unit is still passed to AddSendDoWork.
            if (UIHelper.LookupWork(rSimulObject, ref rWork) && rWork.IsReward == true)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "SendWorkResult() : " + rWork.WorkIndex);

                if (!SimulationComponent.SendWorkResult(rWork.Self, rWork.UnitIdentity))
                {
                    CDebugRule.Error();
                }

                CSendedWorkListMgr.AddSendDoWork(rSimulObject);
            }
        }
    }

    //! UnitUpgrade
    private void GaugeBarDel_UnitUpgrade(GameObject targetObject, object userData)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_UnitUpgrade()");

        CClientUnit rSimulObject = UIHelper.GetSimulUnit(targetObject);
        if (rSimulObject != null)
        {
            // The upgrade is sent only when the unit is both upgrading and finished. A failed send
            // is logged.
            if (rSimulObject.IsUpgrade && rSimulObject.IsFinish)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "SendUnitUpgrade()");

                if (!SimulationComponent.SendUnitUpgrade(rSimulObject.Self))
                {
                    CDebugRule.Error();
                }
            }
        }
    }

    //! OverWork
    private void GaugeBarDel_OverWork(GameObject targetObject, object userData)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_OverWork()");

        GameFacility rObject = targetObject.GetComponent<GameFacility>();

        //! 테스트 화면의 경우 Simul 객체가 없다.
        if (!GUIControllerBase.IsTest)
        {
            CClientUnit rSimulFaciltiy = (CClientUnit)rObject.SimulObject;

            CDebugRule.Assert(string.Empty, rSimulFaciltiy != null);

            var iterateWork = rSimulFaciltiy.IterateObserver();
            foreach (CClientWork item in iterateWork)
            {
                if (!SimulationComponent.SendWorkErase(item.Self, item.UnitIdentity))
                {
                    CDebugRule.Error();
                }
            }
        }
    }

    #endregion

    #region Logic

    //! UnitType Work가 준비된 경우, WorkIcon은 무엇인지 반환한다.
    uint GetWorkReadyIcon(UNIT_ROLE_TYPE eUnitType)
    {
        // Maps a role to a fixed icon index. Roles not listed return 0.
        switch (eUnitType)
        {
            case UNIT_ROLE_TYPE.URT_PRODUCE:
            case UNIT_ROLE_TYPE.URT_EXCHANGE:
                return 70015;
            case UNIT_ROLE_TYPE.URT_FARMING:
                return 70014;
            case UNIT_ROLE_TYPE.URT_SKILL:
            case UNIT_ROLE_TYPE.URT_TRAINING:
            case UNIT_ROLE_TYPE.URT_RECOVERY:
                return 70013;
            default:
                return 0;
        }
    }

    //! UnitType Work가 존재하는 경우, WorkIcon은 무엇인지 반환한다.
    uint GetWorkCompleteIcon(UNIT_ROLE_TYPE eUnitType, CClientWork rWork)
    {
        // Skill, training and recovery share one fixed index. Every other role, listed or not,
        // takes its icon from the work's reward table entry. A missing entry logs an error and
        // returns 0, which the caller treats as no menu.
        switch (eUnitType)
        {
            case UNIT_ROLE_TYPE.URT_SKILL:
            case UNIT_ROLE_TYPE.URT_TRAINING:
            case UNIT_ROLE_TYPE.URT_RECOVERY:
                return 70010;
            case UNIT_ROLE_TYPE.URT_FARMING:
            case UNIT_ROLE_TYPE.URT_PRODUCE:
            case UNIT_ROLE_TYPE.URT_EXCHANGE:
            case UNIT_ROLE_TYPE.URT_CROP:
            case UNIT_ROLE_TYPE.URT_DECORATION:
            case UNIT_ROLE_TYPE.URT_PROFITS:
            case UNIT_ROLE_TYPE.URT_ENCHANT:
            case UNIT_ROLE_TYPE.URT_RECRUIT:
            case UNIT_ROLE_TYPE.URT_MASTERY:
            default:
                {
                    CWorkReward rWorkReward = null;
                    if (UITableHelper.instance.WorkRewardTable.LookupData(rWork.WorkIndex, ref rWorkReward) == false)
                    {
                        CDebugRule.Error("WorkRewardTable IconIndex Error : " + rWork.WorkIndex);
                        return 0;
                    }

                    return rWorkReward.IconIndex;
                }
        }
    }

    //! UnitType Work가 존재하는 경우, GaugebarDescription은 무엇인지 반환한다.
    Mgr_Gaugebar.Type GetGaugebarDescriptionType(UNIT_ROLE_TYPE eUnitType)
    {
        // Maps a role to a gauge bar type; any role not listed gets Normal.
        switch (eUnitType)
        {
            case UNIT_ROLE_TYPE.URT_CROP:
            case UNIT_ROLE_TYPE.URT_PRODUCE:
            case UNIT_ROLE_TYPE.URT_PROFITS:
                return Mgr_Gaugebar.Type.reward_produce;
            case UNIT_ROLE_TYPE.URT_EXCHANGE:
                return Mgr_Gaugebar.Type.ExchangeItem;
            case UNIT_ROLE_TYPE.URT_FARMING:
                return Mgr_Gaugebar.Type.harvesting;
            case UNIT_ROLE_TYPE.URT_SKILL:
            case UNIT_ROLE_TYPE.URT_TRAINING:
                return Mgr_Gaugebar.Type.reward_training;
            case UNIT_ROLE_TYPE.URT_RECOVERY:
                return Mgr_Gaugebar.Type.recovery;
            default:
                return Mgr_Gaugebar.Type.Normal;
        }
    }
    #endregion

    #region Debugging

    //! Unit 강제 체크
    public void ReCheckUnitAll()
    {
        CClientLand rLand = SimulationComponent.Land;

        // Queues only units whose scene object exists but has no menu; avatars are not checked.
        // The queued units still go through Update, where their state decides whether a menu
        // appears.
        foreach (CClientUnit itemUnit in rLand.UnitInventory.IterateContent())
        {
            GameObject targetObject = ION_ObjectManager.FindObject(itemUnit.Snapshot);
            if (targetObject != null)
            {
                if (!IsExist(targetObject.GetHashCode()))
                {
                    CreatePopupMenu(itemUnit);
                }
            }
        }
    }

    public void RemakeAll()
    {
        // All menus are destroyed first and every unit and avatar is then queued. Nothing shows
        // until Update resolves the queues, and while the land is not updating the requests are
        // ignored, so the screen is left without popups.
        RemoveAll();

        CClientLand rLand = SimulationComponent.Land;

        foreach (CClientUnit itemUnit in rLand.UnitInventory.IterateContent())
        {
            CreatePopupMenu(itemUnit);
        }

        foreach (CClientAvatar itemUnit in rLand.AvatarInventory.IterateContent())
        {
            CreatePopupMenu(itemUnit);
        }
    }
    #endregion

    #endregion
}
