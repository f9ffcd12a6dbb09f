/*
 * Fills a product bonus panel. It finds the product by its string id in the product data returned
 * for the currency, shows the product's item icon and a description that includes its item name,
 * and places each reward bundle into the reward icon at the same position.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;

public class ProductBonusPart : MonoBehaviour
{
	public UILabel textDescription;
	public Unit_IconItem_WithName Product;
	public Unit_IconItem_WithName[] RewardIcon = new Unit_IconItem_WithName[0];

	public void SetData_Item(string strProduct, CProductReward rProductReward)
	{
		CProductData rProductData = null;
		CURRENCY_TYPE eCurrencyType = CURRENCY_TYPE.USD;
		if (UITableHelper.instance.LookupProductData(ref eCurrencyType, ref rProductData) == false)
		{
			CDebugRule.Error();
			return;
		}

		CProductItem rProductItem = null;
		if (rProductData.LookupData(strProduct, ref rProductItem) == false)
		{
			CDebugRule.Error();
			return;
		}

		Product.SetItem(rProductItem.ItemIndex);

		textDescription.text = UIHelper.STR(400051005, UITableHelper.instance.GetItemName(rProductItem.ItemIndex));

		// Reward i goes into RewardIcon[i], so the array must be at least as long as the reward
		// list.
		for (int i = 0; i < rProductReward.ItemList.Count; i++)
		{
			RewardIcon[i].SetBundleItem(rProductReward.ItemList[i]);
		}
	}
}
