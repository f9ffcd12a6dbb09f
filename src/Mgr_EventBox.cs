/*
 * Shows queued UI units (dialogs, message boxes, popups) one at a time. The static queues are
 * filled by the AddQueue_* helpers, and Update opens the next entry only while CurrentBoxID is
 * Unknown. MyUIUnitBase.Hide resets CurrentBoxID when the shown box hides, which lets the next
 * entry open. Entries flagged to wait for revival sit in a second queue until the hero is no
 * longer dead in a dungeon, then move one per frame into the main queue.
 */
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class Mgr_EventBox : MyUIUnitBase
{
    /// <summary>
    /// Per-entry settings: the unit to open, the data handed to it, whether and which sound plays,
    /// and whether it should yield to other waiting entries.
    /// </summary>
    public class Config
    {
        public UI_UNIT_ID idUnit;
        public object UserData;
        public bool bSound = true;
        public string strSound = null;
        public bool bLastPopup = false;
    }
    /// <summary>
    /// Both queues are static, so they are shared by every Mgr_EventBox instance and survive scene
    /// objects being recreated.
    /// </summary>
    static List<Config> queueEventBox = new List<Config>();
    static List<Config> queueWaitReviveBox = new List<Config>();
    public static UI_UNIT_ID CurrentBoxID = UI_UNIT_ID.Unknown;

    public static bool IsEmptyQueue { get { return queueEventBox.Count == 0; } }
    /// <summary>
    /// A box counts as open while one is shown or any entry is still queued; entries in the revival
    /// queue are not counted.
    /// </summary>
    public static bool IsOpenedEventBox() { return (CurrentBoxID != UI_UNIT_ID.Unknown || !IsEmptyQueue); }
    /// <summary>
    /// One-shot sound override: the next AddQueue_Sound call takes it and resets it to empty.
    /// </summary>
    public static string mb_sound_for_addqueue = string.Empty;
	
    protected override void Update()
    {
        base.Update();

        if (NGUI_Main.Instance == null)
            return;

        if (queueWaitReviveBox.Count > 0 && !UIHelper.IsHeroDieWhenDungeon())
        {
            Config config = queueWaitReviveBox[0];
            queueWaitReviveBox.RemoveAt(0);
            AddQueue(config);
        }

        if (queueEventBox.Count > 0 && UI_UNIT_ID.Unknown == CurrentBoxID)
        {
            Config config = queueEventBox[0];

            queueEventBox.RemoveAt(0);

            // A last-popup entry that reaches the front while others wait is moved to the back
            // with its flag cleared, so it yields only once and opens the next time it is reached.
            if (config.bLastPopup && false == Mgr_EventBox.IsEmptyQueue)
            {
                config.bLastPopup = false;
                queueEventBox.Add(config);
                return;
            }

            //미션에 대해 MessageBox가 try되고 있고, 현 BG가 overlay인 경우에는 MessageBox 대신 BG와 함께 SystemMessage가 보이거나 SystemMessage로 대신 알림.
            if (MessageBoxToSM(config))
            {
                //아직 더 남은 큐가 존재하면. BG를 그대로 두고 큐를 계속 팝시킨다.
                if (IsEmptyQueue)
                {
                    // The background is closed only when nothing else is queued, so it stays up
                    // for the following entries.
                    DlgMgr.instance.CloseBackground();
                }

                return;
            }

            if (config.bSound && !NGUI_Main.IsTest)
            {
                switch (config.idUnit)
                {
                    case UI_UNIT_ID.Dlg_Popup:
                        break;

                    default:
                        {
                            // Mission message boxes always play the mission-complete sound,
                            // ignoring strSound; other units play strSound or fall back to the
                            // alert sound, and Dlg_Popup plays nothing here.
                            if (IsMissionDlg(config))
                            {
                                ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Mission_Complete");
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(config.strSound))
                                    ION_GameSoundManager.PlaySoundOneshot(config.strSound);
                                else
                                    ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Alerts");
                            }
                        }
                        break;
                }
            }

            if (null != NGUI_Main.Instance.PageController)
            {
                NGUI_Main.Instance.PageController.CloseUnitWithCamera();
            }

            if (config.idUnit == UI_UNIT_ID.Dlg_Popup)
            {
                if (Dlg_Popup.IsNeedClearAll(config.UserData as Dlg_Popup.Config))
                {
                    DlgMgr.instance.OpenMainDlg();
                }
            }

            MyUIUnitBase Unit = DlgMgr.instance.OpenUnit(config.idUnit, config.UserData);

            if (null != Unit)
            {
                // CurrentBoxID is set only when OpenUnit returns a unit; if opening fails, the
                // next frame moves on to the next entry.
                CurrentBoxID = Unit.UnitID;
            }
        }
    }

    public static void ClearQueueWaitRevival()
    {
        queueWaitReviveBox.Clear();
    }

    static void AddQueueWaitRevival(Config data)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "AddQueueWaitRevival() : " + data.idUnit);
        queueWaitReviveBox.Add(data);
    }

    static void AddQueue(Config data)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "Mgr_EventBox::AddQueue() : " + data.idUnit);
        queueEventBox.Add(data);
    }

    public static Config AddQueue_NoSound(UI_UNIT_ID idUnit, object userData)
    {
        return AddQueue_NoSound(idUnit, userData, false);
    }

    /// <summary>
    /// Returns the created config so the caller can still change fields such as bLastPopup before
    /// Update takes the entry.
    /// </summary>
    public static Config AddQueue_NoSound(UI_UNIT_ID idUnit, object userData, bool bWaitRevival)
    {
        Config config = new Config();
        config.idUnit = idUnit;
        config.UserData = userData;
		config.bSound = false;

        if (bWaitRevival)
        {
            AddQueueWaitRevival(config);
        }
        else
        {
            AddQueue(config);
        }

        return config;
    }

    public static Config AddQueue_Sound(UI_UNIT_ID idUnit, object userData, string strSound)
    {
        return AddQueue_Sound(idUnit, userData, strSound, false);
    }

    public static Config AddQueue_Sound(UI_UNIT_ID idUnit, object userData, string strSound, bool bWaitRevival)
    {
        Config config = new Config();
        config.idUnit = idUnit;
        config.UserData = userData;
        config.bSound = true;

        if (!string.IsNullOrEmpty(mb_sound_for_addqueue))
        {
            config.strSound = mb_sound_for_addqueue;
            mb_sound_for_addqueue = string.Empty; //지정했던 사운드는 넘겼으면 초기화 시켜줌
        }
        else
        {
            config.strSound = strSound;
        }

        if (bWaitRevival)
        {
            AddQueueWaitRevival(config);
        }
        else
        {
            AddQueue(config);
        }

        return config;
    }

    /// <summary>
    /// Closes the background and the current box; CurrentBoxID itself is reset when that unit's
    /// Hide runs.
    /// </summary>
    public static void CloseEventBox()
    {
        if (IsOpenedEventBox())
        {
            DlgMgr.instance.CloseBackground();
            DlgMgr.instance.CloseUnit(CurrentBoxID);
        }
    }

    public static void ClearEventBox()
    {
        queueEventBox.Clear();
        queueWaitReviveBox.Clear();
        Mgr_EventBox.CloseEventBox();
    }

    /// <summary>
    /// Returns true only when the current box was found and told to escape, which lets callers know
    /// the back action was used up.
    /// </summary>
    public static bool EscapeEventBox()
    {
        if (IsOpenedEventBox())
        {
            MyUIUnitBase Unit = null;
            if (DlgMgr.instance.LookupUnit(CurrentBoxID, ref Unit))
            {
                Unit.Escape();
                return true;
            }
        }
        return false;
    }

    bool IsMissionDlg(Config config)
    {
        if (config.idUnit == UI_UNIT_ID.Dlg_MessageBox)
        {
            MBConfig Config = config.UserData as MBConfig;
            return Config.IsMission();
        }

        return false;
    }

    /// <summary>
    /// Returns true when a mission message box was shown as a system message instead, which happens
    /// while the hero select or hero effect dialog is open.
    /// </summary>
    bool MessageBoxToSM(Config config)
    {
        //미션 MessageBox가 BG가 오버레이인 다른 dlg와 함께 오픈되고 있을 경우
        if (IsMissionDlg(config))
        {
            if (DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_HeroSelect) ||
                DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_HeroEffect))
            {
                MBConfig Config = config.UserData as MBConfig;
                Mgr_SystemMessage.SM(Config.Message);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Appends matching entries from both queues to the caller's list and returns true whenever the
    /// list is non-empty afterwards, including entries it already held.
    /// </summary>
    public static bool LookupQueueConfig(UI_UNIT_ID idUI, ref List<Config> listDlg)
    {
        foreach(Config config in queueEventBox)
        {
            if (config.idUnit == idUI)
            {
                listDlg.Add(config);
            }
        }
        foreach (Config config in queueWaitReviveBox)
        {
            if (config.idUnit == idUI)
            {
                listDlg.Add(config);
            }
        }

        return 0 != listDlg.Count;
    }
}
