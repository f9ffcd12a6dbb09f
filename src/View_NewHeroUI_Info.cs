/*
 * Shows the current hero's name, rank stars and two blocks of computed stats, and opens skill and
 * PVP description popups on request. Show clears the labels, and Refresh fills them again. Init
 * calls Refresh after setting up the skill description part, and the hero is always read from
 * HeroFaceView.
 */
using UnityEngine;

public class View_NewHeroUI_Info : MyUIUnit_MultiViewBase
{
	public UILabel Text_Name;
	public UILabel Text_Description1;
	public UILabel Text_Description2;
	public RankStar rankStarMgr;
	public GameObject prefabSkillPopupMgr;
	public GameObject prefabPvpPopupMgr;
	public GameObject posPopup;
	public House_SkillDescriptionPart skillDescriptionMgr;
	private SkillPopupDescriptionMgr m_SkillPopupMgr;
	private PVPPopupDescriptionMgr m_PvpPopupMgr;
	
	protected override void Start()
	{
		if (base.IsStarted)
		{
			return;
		}
		base.Start();
		// Both popups are built once under the same posPopup and start closed. OnClick_Skill and
		// OnClick_PVPDescription reopen them beside the pressed control.
		GameObject gameObject = NGUITools.AddChild(this.posPopup, this.prefabSkillPopupMgr);
		this.m_SkillPopupMgr = gameObject.GetComponentInChildren<SkillPopupDescriptionMgr>();
		this.m_SkillPopupMgr.Close();
		gameObject = NGUITools.AddChild(this.posPopup, this.prefabPvpPopupMgr);
		this.m_PvpPopupMgr = gameObject.GetComponentInChildren<PVPPopupDescriptionMgr>();
		this.m_PvpPopupMgr.Close();
	}
	
	public override void Show()
	{
		base.Show();
		// Labels are emptied each time the view is shown, before any new hero data is written.
		this.Clear();
	}
	
	public override void Init()
	{
		base.Init();
		this.skillDescriptionMgr.Init();
		this.Refresh();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		this.SetHeroInfo();
		this.SetSkillInfo();
	}
	
	private void SetSkillInfo()
	{
		this.skillDescriptionMgr.HeroID = HeroFaceView.HeroID;
	}
	
	private void SetHeroInfo()
	{
		ION.Simulation.CClientAvatar hero = HeroFaceView.Hero;
		ION.Share.CActorText cActorText = null;
		// The hero's kind must have an actor-text entry. If it does not, a debug error is logged
		// and none of the labels below are filled.
		if (!UITableHelper.instance.ActorTextTable.LookupData(hero.KindIndex, ref cActorText))
		{
			ION.Rule.CDebugRule.Error();
			return;
		}
		this.Text_Name.text = UIHelper.STR(410090001u, new object[]
		{
			UIHelper.GetLandOwnerName(),
			UIHelper.GetAvatarName(hero)
		});
		ION.Simulation.CClientItem cClientItem = null;
		// The rank comes from the wing item's text entry when the hero has a wing item, and
		// defaults to 1 otherwise.
		if (UIHelper.GetAvatarWingItem(hero, ref cClientItem))
		{
			ION.Share.CItemText cItemText = null;
			if (!UITableHelper.instance.ItemTextTable.LookupData(cClientItem.ItemIndex, ref cItemText))
			{
				ION.Rule.CDebugRule.Error();
				return;
			}
			this.rankStarMgr.SetRank(cItemText.Rank);
		}
		else
		{
			this.rankStarMgr.SetRank(1);
		}
		// Description1 is rebuilt from empty: the grade line, two separators, then three computed
		// values and maximum HP. Every line except the last is followed by the separator.
		this.Text_Description1.text = string.Empty;
		this.Text_Description1.text += UIHelper.STR(410700001u, new object[]
		{
			UITableHelper.instance.GradeToString(hero.GradeType)
		});
		this.Text_Description1.text += "\\n";
		this.Text_Description1.text += "\\n";
		this.Text_Description1.text = this.Text_Description1.text + UIHelper.STR(400010001u, new object[]
		{
			hero.CalcTAP()
		}) + "\\n";
		this.Text_Description1.text = this.Text_Description1.text + UIHelper.STR(400010002u, new object[]
		{
			hero.CalcTMP()
		}) + "\\n";
		this.Text_Description1.text = this.Text_Description1.text + UIHelper.STR(400010003u, new object[]
		{
			hero.CalcTDP()
		}) + "\\n";
		this.Text_Description1.text = this.Text_Description1.text + UIHelper.STR(400010023u, new object[]
		{
			hero.Hp.Maximum
		});
		// Description2 lists seven computed values the same way, with no separator after the last.
		this.Text_Description2.text = string.Empty;
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010011u, new object[]
		{
			hero.CalcTAR()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010012u, new object[]
		{
			hero.CalcTER()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010013u, new object[]
		{
			hero.CalcTCR()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010014u, new object[]
		{
			hero.CalcTB()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010015u, new object[]
		{
			hero.CalcTSD()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010016u, new object[]
		{
			hero.CalcTDS()
		}) + "\\n";
		this.Text_Description2.text = this.Text_Description2.text + UIHelper.STR(400010017u, new object[]
		{
			hero.CalcTAS()
		});
	}
	
	private void Clear()
	{
		UIHelper.ClearLabel(this.Text_Name);
		UIHelper.ClearLabel(this.Text_Description1);
		UIHelper.ClearLabel(this.Text_Description2);
		this.rankStarMgr.Clear();
	}
	
	private void OnClick_PVPDescription(GameObject go)
	{
		this.m_PvpPopupMgr.SetAvatar(HeroFaceView.Hero);
		this.m_PvpPopupMgr.Open(go.transform);
	}
	
	private void OnClick_Skill(GameObject go)
	{
		House_SkillCheckIcon component = go.GetComponent<House_SkillCheckIcon>();
		ION.Simulation.CSimulationIdentity skillID = component.SkillID;
		// Icons without a skill do nothing, and a skill not found in the hero's inventory opens no
		// popup.
		if (component.SkillID == null)
		{
			return;
		}
		ION.Simulation.CClientAvatar hero = HeroFaceView.Hero;
		ION.Simulation.CClientSkill cClientSkill = null;
		if (hero.SkillInventory.LookupContent(skillID, ref cClientSkill))
		{
			this.m_SkillPopupMgr.SetSkill(hero, cClientSkill);
			this.m_SkillPopupMgr.Open(go.transform);
		}
	}
	
	private void OnUIFocusChange(bool isSelcted)
	{
		if (UICamera.currentTouch != null)
		{
			// Each popup closes unless the pressed object is that popup's own root object, so a
			// press on any other object, its children included, closes it.
			if (this.m_SkillPopupMgr.gameObject != UICamera.currentTouch.pressed)
			{
				this.m_SkillPopupMgr.Close();
			}
			if (this.m_PvpPopupMgr.gameObject != UICamera.currentTouch.pressed)
			{
				this.m_PvpPopupMgr.Close();
			}
		}
	}
}
