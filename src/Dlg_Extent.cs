/*
 * Confirms an expansion at the current block. Show places the menu object at the expand cursor and
 * shows it, and OK hides the menu and starts an upsizing gauge bar. When that bar calls back, the
 * item index and money type from the Config go to the expand cursor and the dialog closes. Cancel
 * tells the cursor to cancel and closes at once, and every Hide turns off the game's extend mode.
 */
using System;
using ION.Rule;
using ION.Simulation;
using UnityEngine;

public class Dlg_Extent : MyUIUnit_DLG
{
    // 확장 메뉴 오브젝트 ref
    public Unit_ExtentMenu currentMenu;

	/// <summary>
	/// Payload read by the gauge callback; OK copies the dialog's UserData onto the bar, so
	/// UserData is expected to hold one of these.
	/// </summary>
	public class Config
	{
		 public uint idxItem;
		 public MONEY_TYPE eMoneyType;
	}

    protected override void Start()
    {
        base.Start();

        HideMenu();
    }

	public override void Show()
    {
        base.Show();
        GameObject targetObject = GameMain.TileMap.FindDontBlock((uint)GameMain.This.ExtensCurBlockIndex);
        SetMenu(targetObject);
    }

    public override void Hide()
    {
        base.Hide();
        if (GameMain.This != null)
        {
            GameMain.This.ExtendMode = false;
        }
    }

    void SetMenu(GameObject targetObject)
    {
        currentMenu.SetPosition();

        ShowMenu();
    }

	public void OnClick_Ok()
	{
		Vector3 posTarget = currentMenu.transform.position;

		Unit_Gaugebar curRef = Mgr_Gaugebar.instance.CreateGaugeBar( Mgr_Gaugebar.Type.upsizing, null, GaugeBarDel_OnExpand_OK );
        Vector3 posResult = curRef.transform.position;
		// Only x and y follow the menu; the bar keeps its own z.
		posResult.x = posTarget.x;
		posResult.y = posTarget.y;
		curRef.transform.position = posResult;

		curRef.UserData = UserData;

        ElpisBaseLoad.ExpandCusor.IsSending = true;

        // Only the menu is hidden; the dialog stays open until the gauge callback closes it.
        HideMenu();
    }

    public void OnClick_Cancel()
    {
        ElpisBaseLoad.ExpandCusor.OnExpand_CANCEL();

        Close();
    }

    void GaugeBarDel_OnExpand_OK(GameObject targetObject, object data)
    {
        Dlg_Extent.Config userDataConfig = data as Dlg_Extent.Config;
        
        uint idxItem = userDataConfig.idxItem;
        MONEY_TYPE eMoneyType = userDataConfig.eMoneyType;
        CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_OnExpand_OK() idxItem :  " + idxItem + "   MoneyType : " + eMoneyType);

        ElpisBaseLoad.ExpandCusor.OnExpand_OK(idxItem, eMoneyType);

        Close();
    }

    void HideMenu()
    {
        NGUITools.SetActive(currentMenu.gameObject, false);
    }

    void ShowMenu()
    {
        NGUITools.SetActive(currentMenu.gameObject, true);
    }
}
