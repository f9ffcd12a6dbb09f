/*
 * Field hunting screen that combines the hero face list with the field list. Init and Refresh pass
 * through to both lists, and both Hide methods pass to the face list. OnDoubleCheck_FieldItem runs
 * CanEnterField for the selected hero and then queues a two-button message box whose right button
 * names DoGotoField. DoGotoField checks again before entering the dungeon and closing the dialog.
 */
using UnityEngine;

using ION.Simulation;
using ION.Share;
using ION.Rule;

/// <summary>
/// 현장 사냥
/// </summary>
public class View_Field_Hunt : MyUIUnit_MultiViewBase, IHeroFaceView
{
	private bool m_bCreate;

	/// <summary>
	/// Must be set through FaceListMgr before Start, which calls into it.
	/// </summary>
	private HeroFaceView m_FaceListMgr;
    public  FieldListView m_FieldListMgr;

    public MyUIUnitBase ParentDlg;

    // Init과 Refresh()사이에 (초기화용 설정 데이터)
    public HeroFaceView FaceListMgr
    {
        set { m_FaceListMgr = value; }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    protected override void Start()
    {
        base.Start();

        if (!ParentDlg)
        {
            ParentDlg = FindParentDlg(gameObject);
        }

        CDebugRule.Assert(string.Empty, ParentDlg != null);

        // On this screen, heroes in health condition that are not working show the HP gauge.
        m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Hp);
    }

    public override void Show()
	{
		base.Show();

		m_bCreate = false;
	}

	public override void Init()
	{
		base.Init();

		if (!m_bCreate)
		{
			m_bCreate = true;
		}

		m_FaceListMgr.Init();
        m_FieldListMgr.Init();
	}
	
    /// <summary>
    /// 갱신!
    /// </summary>
	public override void Refresh()
	{
		base.Refresh();

        CDebugRule.Log(LOG_TYPE.DEBUG, Time.fixedTime.ToString() + "  ============> View_Field_Hunt::Refresh()");

        m_FaceListMgr.Refresh();
        m_FieldListMgr.Refresh();
	}

	// 사라짐
	public override void Hide()
	{
		base.Hide();

		m_FaceListMgr.Hide();
	}

	public override void Hide_Move()
	{
		base.Hide_Move();

		m_FaceListMgr.Hide();
	}

    /// <summary>
    /// 필드 이동 요청
    /// </summary>
    private void OnDoubleCheck_FieldItem(GameObject go)
    {
        FieldListItem fieldListItem = go.GetComponent<FieldListItem>();
        uint idxArea = fieldListItem.AreaIndex;

        // 영웅과 지역을 체크한다!
        if (HeroFaceView.HeroID == null || idxArea == 0)
        {
            return;
        }

        // CanEnterField shows its own message box for most failures.
        if (CanEnterField(HeroFaceView.HeroID, idxArea) == false)
        {
            return;
        }

        string strFieldName = fieldListItem.Text_FieldName.text;

        // The right button's handler is named DoGotoField; the left button only gets a title.
        View_MB_TwoButton.Config oConfig = new View_MB_TwoButton.Config();
        oConfig.message = UIHelper.STR(410040005, strFieldName);
        oConfig.Event_Target = base.gameObject;
        oConfig.Event_FunctionName_Right = "DoGotoField";
        oConfig.strButtonTitle_Right = UIHelper.STR(410040003);
        oConfig.strButtonTitle_Left = UIHelper.STR(510000014);

        // The area and hero are captured now in UserData rather than read again when the box is
        // confirmed.
        View_Field_Hunt.RecieveData data = new View_Field_Hunt.RecieveData();
        data.idxArea = idxArea;
        data.idTarget = HeroFaceView.HeroID;

        oConfig.UserData = data;

        // 버튼 소리만....
        Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, oConfig, "Sound/FX/UI/Click");
    }

	private void OpenAreaChannel(View_Field_Hunt.RecieveData recvData)
	{
		View_AreaChannel.InputConfig inputData = new View_AreaChannel.InputConfig();
		inputData.idxArea = recvData.idxArea;
		inputData.idHero = recvData.idTarget;
		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_AreaChannel, inputData);
		this.FindDlgThenClose();
	}


    /// <summary>
    /// 필드에 들어갑니다.
    /// </summary>
    /// <param name="recvData"></param>
    private void DoGotoField(View_Field_Hunt.RecieveData recvData)
    {
        // 입력 받은 지역 인덱스와 영웅 ID
        uint idxArea = recvData.idxArea;
        CSimulationIdentity myHeroID = recvData.idTarget;

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_GotoField() : HeroUD : " + myHeroID + " AreaIndex " + idxArea);

        // The checks run again at confirm time, because money, energy or the hero's state may have
        // changed while the box was open. In test mode the hero never enters.
        if (myHeroID != null && idxArea != 0)
        {
            //회의에서 던젼 들어갈 땐 TownPage쪽 사운드를 사용하기로 했으므로 해당 사운드를 선 재생 해 줍니다.
            if(NGUI_Main.IsTest == false && CanEnterField(myHeroID, idxArea))
            {
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Join_Field");
                GUIController_TownPage.This.DoGotoDungeon(idxArea, myHeroID, false);
                FindDlgThenClose();
            }
		}
    }

    /// <summary>
    /// Returns true only when all of these hold: the hero exists, it passes IsCantWork_Avatar, the
    /// area has cost data, gem, gold, item and energy all suffice, energy would not drop to exactly
    /// zero, and the hero's behavior is wander. Checks run in that order, and the first failure
    /// returns false, usually after showing a message box.
    /// </summary>
    private bool CanEnterField(CSimulationIdentity idTarget, uint idxArea)
    {
		CClientLand land = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);

        CClientAvatar CurrentAvatar = null;
        if (land.AvatarInventory.LookupContent<CClientAvatar>(idTarget, out CurrentAvatar) == false)
        {
            return false;
        }
        
        // 영웅이 놀고 있는지?
        if (UIHelper.IsCantWork_Avatar(CurrentAvatar, true, true) == false)
        {
            return false;
        }

		AREA_SORT_TYPE areaType = AREA_SORT_TYPE.RST_UNKNOWN;
		int nEnergy = 0;
        int nCost_Gold = 0;
		int nCost_Gem = 0;
        ION.Rule.CItemBundle itemBundle = null;

		// Fills the area type and the energy, gold, gem and item costs for the area. A failed
		// lookup is reported through CDebugRule.ErrorReturn.
		if (!UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref areaType, ref nEnergy, ref nCost_Gold, ref nCost_Gem, ref itemBundle))
		{
			return CDebugRule.ErrorReturn(false);
		}

		// Gem and gold shortages both show the same MB_NoEnoughGold box.
		if (!land.Money.IsEnoughGem(nCost_Gem))
		{
			MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
			return false;
		}
		
		// 정상인지 체크
        if (!land.Money.IsEnoughGold(nCost_Gold))
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
            return false;
        }

        // 아이템이 충분하냐?
        if (itemBundle != null && itemBundle.ItemIndex != 0)
        {
            if (!land.ItemInventory.IsEnoughItem(itemBundle))
            {
				MessageBoxMgr.MB_Error(UIHelper.STR(100039, UITableHelper.instance.GetItemName(itemBundle)));
				return false;
            }
        }

		// 지금 그 곳에 들어갈 수 있을 정도로 에너지가 울어나 있는가?
		if (land.Ep.IsEnoughPoint(nEnergy) == false)
		{
            MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterFiled);
			return false;
		}

        // Entry is refused when it would spend the last energy. Example: with 10 energy and a cost
        // of 10, 10 − 10 = 0 shows string 410010033 instead.
        if ((land.Ep.Current - nEnergy) == 0)
        {
            MessageBoxMgr.MB_NoEnoughEnergy(UIHelper.STR(410010033), View_MB_Shortcut.CALL_TYPE.EnterFiled);
            return false;
        }

        // Only a hero whose behavior is wander can enter; any other hero gets error message 703.
        if (CurrentAvatar.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_WANDER)
        {
            MessageBoxMgr.MB_Error(703u);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 이벤트 전송! 좌우 스위치 부분으로
    /// </summary>
    public class RecieveData
    {
        /// <summary>
        /// Area index and hero ID carried in the message box config's UserData into DoGotoField and
        /// OpenAreaChannel.
        /// </summary>
        public uint idxArea;
        public CSimulationIdentity idTarget;
    }
}
