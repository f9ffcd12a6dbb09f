/*
 * Popup shown for an avatar upgrade. Start unwraps the kind index from the popup config's user
 * data, builds a single body text and plays a sound. The text lists the kind's upgrade text, one
 * line for each reward item, and the kind's skill when one is set.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Popup_AvatarUpgrade : View_PrefabBase
{
	public UILabel Text_Body;
	private uint m_CurrentKindIndex;

	protected override void Start()
	{
		if (IsStarted == true)			return;

		base.Start();

		Dlg_Popup.Config config = (Dlg_Popup.Config)UserData;
		m_CurrentKindIndex = (uint)config.UserData;

		SetData(m_CurrentKindIndex);

		ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Mission_Complete");
	}

	private void SetData(uint idxKind)
	{
		string strText = string.Empty;

		CActorText rActorText = null;
		// A missing actor text is not treated as an error: the text starts empty and the skill
		// line below is skipped.
		if ( UITableHelper.instance.ActorTextTable.LookupData(idxKind, ref rActorText) )
		{
			strText = rActorText.Upgrade;
			// These literals are a backslash followed by n, two characters, not a newline
			// character.
			strText += "\\n";
		}

		CUpgradeRewardTable rUpgradeRewardTable = null;
		if (CClientShareComponent.Instance.LookupTable<CUpgradeRewardTable>(TABLE_TYPE.UPGRADE_REWARD, ref rUpgradeRewardTable) == false)
		{
			CDebugRule.Error();
			// If the reward table or the row is missing, the method returns before Text_Body is
			// written, so the label keeps its previous text.
			return;
		}

		CUpgradeReward rUpgradeReward = null;
		if (rUpgradeRewardTable.LookupData(idxKind, ref rUpgradeReward) == false)
		{
			CDebugRule.Error();
			return;
		}

		if (rUpgradeReward.ItemList.Count > 0)
		{
			strText += "\\n";
		}

		foreach ( CItemBundle _itemBundle in rUpgradeReward.ItemList )
		{
			strText += UIHelper.STR(100027, UITableHelper.instance.GetItemName(_itemBundle));
			strText += "\\n";
		}

		if ( rActorText != null && rActorText.Skill != 0 )
		{
			strText += "\\n";
			strText += UIHelper.STR(400020005, UITableHelper.instance.GetSkillName(rActorText.Skill));
		}

		Text_Body.text = strText;
	}

	private void Clear()
	{
		UIHelper.ClearLabel(Text_Body);
	}

	private void OnClick_Close()
	{
		Close();
	}

	private void OnFinish_OpenAni()
	{
	}
}
