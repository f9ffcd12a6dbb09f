/*
 * Dialog for changing a hero's class. Show reads the hero identity from UserData, finds its
 * upgrade series, and fills gridHero with one radio-style entry per kind in that series, selecting
 * the first. Selecting an entry stores its kind and rewrites the description labels.
 * OnClick_ClassUp then rechecks research, level, energy, the per-session count, condition and
 * behaviour before sending the change. Start must run before Show because Show refreshes the money
 * bar that Start finds, and Hide destroys the entries.
 */
using UnityEngine;
using System.Collections;
using ION.Simulation;
using ION.Rule;
using ION.Share;

public class Dlg_ClassUp : MyUIUnit_DLG
{
	public UIGrid	gridHero;
	public GameObject	prefabHeroClassUp;
	public UIDragObject SampleDragObject;
	public CSetButtonDescription	buttonDescription;
	public UILabel Text_Description1;
	public UILabel Text_Description2;
	
	public int testKinIndex;
	
	private uint	m_idxKind;
	private CSimulationIdentity TargetHeroID;
	private uint	m_targetKindIndex;
	private View_TownInfoBar m_LandMoneyText;
	
	private ArrayList m_ClassUpHeros = new ArrayList();

	
	protected override void Start ()
	{
		base.Start ();
		m_LandMoneyText = this.GetComponentInChildren<View_TownInfoBar>();
		CDebugRule.Assert(string.Empty, m_LandMoneyText != null);
		m_LandMoneyText.Clear();
	}
	
	
	public override void Show()
	{
		base.Show();
		
		m_LandMoneyText.Refresh();

		TargetHeroID = (CSimulationIdentity)UserData;
		CClientLand Land = CClientSimulationComponent.Instance.Land;
		
		CClientAvatar avatar;
		if (!(Land.AvatarInventory.LookupContent(TargetHeroID, out avatar)))
		{
			CDebugRule.Error();
			return;
		}
		m_idxKind = avatar.KindIndex;

		// Kinds with no upgrade entry fall back to series 100 instead of aborting.
		uint idxSeries = 100;
		CAvatarUpgrade AvatarUpgrade = null;
		if (UITableHelper.instance.AvatarUpgradeTable.LookupData(m_idxKind, ref AvatarUpgrade))
		{
			idxSeries = AvatarUpgrade.SeriesIndex;
		}
		
		
		// Entries from the previous Show are removed before new ones are added, so repeated Shows
		// never stack duplicates.
		Clear();
		
		
		CSeriesDataTable SeriesDataTable = null;
		if (!CClientShareComponent.Instance.LookupTable(TABLE_TYPE.SERIES_DATA, ref SeriesDataTable))
		{
			CDebugRule.Error();
			return;
		}
		
		CSeriesData SeriesData = null;
		if (!SeriesDataTable.LookupData(idxSeries, ref SeriesData))
		{
			CDebugRule.Error("idxSeries : " + idxSeries);
			return;
		}
		
		
		foreach (uint kind in SeriesData.KindList)
		{
			GameObject obj = NGUITools.AddChild(gridHero.gameObject, prefabHeroClassUp);
			Vector3 tempPos = obj.transform.localPosition;
			// Each new entry is moved 2000 units left of its spawn position, and the grid
			// reposition requested below then lays the entries out.
			tempPos.x -= 2000;
			obj.transform.localPosition = tempPos;
			
			UICheckbox uic = obj.GetComponent<UICheckbox>();
			// Sharing gridHero as the radio root keeps at most one entry checked, and each check
			// sends OnSelect_Hero to this dialog.
			uic.radioButtonRoot = gridHero.transform;
			uic.eventReceiver = gameObject;
			uic.activeMessage = "OnSelect_Hero";
			uic.startsChecked = false;

			HeroModel_KindIndex model = obj.transform.GetComponent<HeroModel_KindIndex>();
			model.SetHero(kind, avatar);
			
			UIDragObject drag = obj.AddComponent<UIDragObject>();
			drag.Copy(SampleDragObject);

			this.m_ClassUpHeros.Add(model);
		}
		
		// With an empty series nothing is preselected and the grid is not repositioned.
		if (m_ClassUpHeros.Count > 0)
		{
			HeroModel_KindIndex model = m_ClassUpHeros[0] as HeroModel_KindIndex;
			UICheckbox uic = model.GetComponent<UICheckbox>();
			uic.startsChecked = true;
			
			gridHero.repositionNow = true;
		}
		
		buttonDescription.SetClassUp(m_idxKind);
	}
	public override void Hide()
	{
		base.Hide();
		Clear();
	}
	void Clear()
	{
		foreach (HeroModel_KindIndex _hero in m_ClassUpHeros)
		{
			Transform _ob = _hero.transform;
			DestroyImmediate(_ob.gameObject);
		}
		m_ClassUpHeros.Clear();
	}
	
	private void SetDescription(uint idxKind)
	{
		CActorText actorText = null;
		if (!UITableHelper.instance.ActorTextTable.LookupData(idxKind, ref actorText))
		{
			CDebugRule.Error();
			return;
		}
		
		string text1 = UIHelper.STR(400020003, actorText.Name);
		Text_Description1.text = text1;
			
		string text2 = UIHelper.STR(400020005, new object[]{actorText.Name, actorText.Skill});
		Text_Description2.text = text2;
	}
	
	
	
	private void OnClick_Close()
	{
		Close();
	}
	
	
	/// <summary>
	/// Called for both check and uncheck, but only a newly checked entry updates the stored target
	/// kind and the labels.
	/// </summary>
	private void OnSelect_Hero(bool bSelected) 
	{			
		if (!bSelected)
			return;
		
		HeroModel_KindIndex model = UICheckbox.current.GetComponent<HeroModel_KindIndex>();
		m_targetKindIndex = model.KindIndex;
		
		SetDescription(this.m_targetKindIndex);
	}
	
	private void OnClick_ClassUp()
	{
		
		// The hero is looked up again instead of reusing the one from Show, so the checks below
		// see its current level, energy and behaviour.
		TargetHeroID = (CSimulationIdentity)UserData;
		CClientLand Land = CClientSimulationComponent.Instance.Land;
		
		CClientAvatar avatar;
		if (Land.AvatarInventory.LookupContent(TargetHeroID, out avatar))
		{
			CAvatarUpgrade _data = null;
			if (!UITableHelper.instance.AvatarUpgradeTable.LookupData(avatar.KindIndex, ref _data))
			{
				// 해금 연구가 완료되지 않음.
				MessageBoxMgr.MB_Error(400020001);
				Close();
				return;
			}

            if (_data.Level > avatar.Level)
            {
                // 레벨이 부족함.
                string msg = UIHelper.STR(400020002, _data.Level);
                MessageBoxMgr.MB_Error(msg);
                Close();
                return;

            }

			if (!Land.Ep.IsEnoughPoint(_data.Ep))
			{
				// 정기 부족
				MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.AvatarUpgrade);

				Close();
				return;
			}

            if (UIHelper.GetCurrentClassupCount() >= 3)
            {
                // 세션당 전직 제한 (3명)
                MessageBoxMgr.MB_Error(400020006);
                Close();
                return;
            }

			CDebugRule.Log(LOG_TYPE.DEBUG, "Send Avatar Upgrade : " + avatar.KindIndex + " ==> " + m_targetKindIndex);

			// Every failure above closes the dialog after its message, while the condition and
			// behaviour failures from here on leave it open.
			if (avatar.ConditionType != CONDITION_TYPE.CONDITION_HEALTH)
			{
				MessageBoxMgr.MB_Error(410010019);
				return;
			}

			switch (avatar.BehaviorType)
			{
			case BEHAVIOR_TYPE.BEHAVIOR_WANDER:
            {
                int idxSeat = 0;
                // Only a wandering hero is sent, and only after LookupSeat yields a seat index,
                // which goes with the change request.
                if (!Land.AvatarInventory.LookupSeat(ref idxSeat))
                {
                    CDebugRule.Error();
                    return;
                }

				if (!CClientSimulationComponent.Instance.SendAvatarChange(avatar.Self, m_targetKindIndex, idxSeat))
				{
					CDebugRule.Error();
					return;
				}
            }
				break;

			case BEHAVIOR_TYPE.BEHAVIOR_STANDBY:
            case BEHAVIOR_TYPE.BEHAVIOR_CHANGING:
            case BEHAVIOR_TYPE.BEHAVIOR_LEARNING:
			case BEHAVIOR_TYPE.BEHAVIOR_TRAINING:
            case BEHAVIOR_TYPE.BEHAVIOR_HUNTING:
				MessageBoxMgr.MB_Error(410010019);
				return;

			default:
				CDebugRule.Error();
				return;
			}
		}
		
		// Reached after a successful send, or when the hero is no longer in the avatar inventory.
		Close();
	}
}
