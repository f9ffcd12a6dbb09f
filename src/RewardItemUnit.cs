/*
 * Reward icons share one base type whose two SetData overloads do nothing, so each subclass
 * overrides the one that matches its data: items take a bundle, and points take an integer amount.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;
using ION.Share;

//////////////////////////////////////////////////////////////////////////
//
// Class
public class	RewardItemUnit_Base : MonoBehaviour
{
	public	virtual void	SetData(CItemBundle itemBundle)	{}
	public	virtual void	SetData(int point)	{}
}

//	Item
public class	RewardItemUnit_Item : RewardItemUnit_Base
{
	public	UILabel			Text_ItemName;
	public	Unit_IconItem_WithName	Icon;

    private const string NameColor = "{0} [FFFF00] x {1}[-]";
	//
	public	override void	SetData(CItemBundle itemBundle)
	{
        if (Icon != null)
        {
            Icon.ItemIndex = itemBundle.ItemIndex;
        }

		if(Text_ItemName!=null)
		{
			Text_ItemName.text = UITableHelper.instance.GetItemName(itemBundle.ItemIndex);
			// A single item shows just its name. A larger count is appended after the name, for
			// example "x 3" inside an NGUI color tag.
			if(itemBundle.Number > 1)
			{
                Text_ItemName.text = string.Format(NameColor, Text_ItemName.text, itemBundle.Number);
			}
		}
	}
}

//	Point ( like Gold , Experience )
public class	RewardItemUnit_Point : RewardItemUnit_Base
{
	public	UILabel			Text_Point;
	
	//
	public	override void	SetData(int point)
	{
		// For example, 150 becomes "+150".
		Text_Point.text = string.Format("+{0}", point);
	}
}
