/*
 * Shows one day slot of a daily bonus strip. On Start it writes the day label and builds one
 * reward icon from the daily reward table. SetDaily later restyles the slot by comparing its own
 * dayIndex with the current day, switching on one of three background groups and choosing the
 * label color. The reward shown is the first nonzero of gold and gem, or else the item bundle, and
 * each is drawn by instancing a prefab under posIcon.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;

public class DailyBonus_Day : MonoBehaviour
{
	public UILabel textDay;
	public UILabel textItemName;
	/// <summary>
	/// Day this slot stands for, set in the inspector; it is both the reward table key and the
	/// value compared in SetDaily.
	/// </summary>
	public int dayIndex;
	public GameObject posIcon;

	public GameObject[] objNoneBG = new GameObject[0];
	public GameObject[] objAlreadyBG = new GameObject[0];
	public GameObject[] objCheck = new GameObject[0];

	public GameObject prefabGold;
	public GameObject prefabGem;
	public GameObject prefabItem;

	private Color colorNormal = new Color(244f/255f, 144f/255f, 144f/255f);
	private Color colorSelect = new Color(90f/255f, 78f/255f, 70f/255f);

	//=========================

	public enum State
	{
		None,
		Already,
		Now,
	};

	private const uint goldIndex = 411000003;
	private const uint gemIndex = 411000004;

	void Start()
	{
		textDay.text = UIHelper.STR(411000002, dayIndex);
		SetReward(dayIndex);
	}

	public void SetDaily(uint idxDaily)
	{
		State eState = new State();
		// Example: dayIndex 3 gives Already when idxDaily is 5, Now when it is 3 and None when it
		// is 2. The int and uint operands are compared as long, so a negative dayIndex counts as
		// Already.
		if ( dayIndex < idxDaily )		eState = State.Already;
		else if ( dayIndex == idxDaily )		eState = State.Now;
		else									eState = State.None;

		// Each branch hides the other two groups before showing its own, so a slot moved between
		// states does not keep an earlier background switched on.
		switch ( eState )
		{
			case State.None:
			{
				textDay.color = colorNormal;

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, true);
				}
			}
			break;

			case State.Already:
			{
				textDay.color = colorNormal;
				
				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, true);
				}
			}
			break;

			case State.Now:
			{
				textDay.color = colorSelect;

				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, true);
				}

			}
			break;
		}
	}

	//======================================
	public void SetReward(int dayIndex)
	{
		CDailyRewardTable dialyRewardTable = null;
		if ( CClientShareComponent.Instance.LookupTable<CDailyRewardTable>(TABLE_TYPE.DAILY_REWARD, ref dialyRewardTable) == false )
		{
			CDebugRule.Error();
			return;
		}

		CDailyReward dialyReward = null;
		if ( dialyRewardTable.LookupData((uint)dayIndex, ref dialyReward) == false )
		{
			CDebugRule.Error("DailyRewardTable Error : dayIndex : " + dayIndex);
			return;
		}

		// Gold wins over gem and gem over the item bundle, so a row with both gold and gem shows
		// only the gold icon and text.
		if ( dialyReward.Gold != 0 )
		{
			SetRewardItem_Gold(dialyReward.Gold);
		}
		else if ( dialyReward.Gem != 0 )
		{
			SetRewardItem_Gem(dialyReward.Gem);
		}
		else
		{
			CItemBundle itemBundle = dialyReward.ItemBundle;
			if (itemBundle != null)
			{
				SetRewardItem_Item(itemBundle);
			}
		}
	}

	private void SetRewardItem_Gold(int nGold)
	{
		NGUITools.AddChild(posIcon, prefabGold);
		textItemName.text = UIHelper.STR(goldIndex, nGold);
	}
	private void SetRewardItem_Gem(int nGem)
	{
		NGUITools.AddChild(posIcon, prefabGem);
		textItemName.text = UIHelper.STR(gemIndex, nGem);
	}
	private void SetRewardItem_Item(CItemBundle itemBundle)
	{
		GameObject itemObject = NGUITools.AddChild(posIcon, prefabItem);
		Unit_IconItem iconItem = itemObject.GetComponent<Unit_IconItem>();

		iconItem.SetItem(itemBundle.ItemIndex);

		textItemName.text =  UITableHelper.instance.GetItemName(itemBundle);
	}
}
