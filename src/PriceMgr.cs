/*
 * Shows a money bundle by passing it, the gem and gold sprite objects and their labels to
 * UIHelper.SetMoney.
 */
using UnityEngine;

public class PriceMgr : MonoBehaviour
{
	public UISprite spriteGem;
	public UISprite spriteGold;
	
	public UILabel	textGem;
	public UILabel	textGold;

	public bool IsLockColor = true;

	public void SetData(ION.Rule.CMoneyBundle moneyData)
	{
		UIHelper.SetMoney(	moneyData,
											spriteGem.gameObject,
											spriteGold.gameObject,
											textGem,
											textGold,
											true);

	}

}
