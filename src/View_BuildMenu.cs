/*
 * Drives a floating menu that follows a placed object and forwards its OK, cancel, rotate, sell
 * and recall buttons to delegates supplied by the caller. A caller sets the mode, target and user
 * data through SetData and assigns the delegates. Start then enables the buttons from the target's
 * GameFacility placeability and the IsSale and IsRotate flags. The static PickObject records which
 * target is under a press and is cleared on release, click or destroy. Closing acts as OK in edit
 * mode and as cancel in the other modes.
 */
using UnityEngine;

public class View_BuildMenu : MyUIUnitBase
{
    public enum BUILD_MENU_TYPE
    {
        BuyMode = 1,
        EditMode = 2,
        RebuildMode = 3,
    }
    
    // 스크립트를 가진 타겟 오브젝트
    public GameObject TargetObject
    {
        get { return FollowScript.TargetObject; }
        set { FollowScript.TargetObject = value; }
    }
    public BUILD_MENU_TYPE BuildMenuType { get; set; }
    public bool IsRotate { get; set; }
    public bool IsSale { get; set; }
    /// <summary>
    /// Looked up on every access rather than cached; TargetObject reads and writes through it, so a
    /// Base_ObjectFollowUI must sit on the same object.
    /// </summary>
    public Base_ObjectFollowUI FollowScript
    {
        get
        {
            return GetComponent<Base_ObjectFollowUI>();
        }
    }

    public delegate void BuildMenuBtnDelegate(GameObject targetObject);
    public delegate void BuildMenuBtnDelegateWithUserData(GameObject targetObject, object userData);

    public BuildMenuBtnDelegateWithUserData DelegateOk = null;
    public BuildMenuBtnDelegate             DelegateCancel = null;
    public BuildMenuBtnDelegate             DelegateRotate = null;
    public BuildMenuBtnDelegate             DelegateSell = null;
    public BuildMenuBtnDelegate             DelegateRecall = null;

    public UIButtonDisableColor Btn_OK;
    public UIButtonDisableColor Btn_Rotate;
    public UIButtonDisableColor Btn_Sell;
    public UIButtonDisableColor Btn_Recall;

    /// <summary>
    /// Static, so it is shared by every build menu; it holds the pressed target only between press
    /// and release.
    /// </summary>
    public static GameObject PickObject = null;

    protected override void Start()
    {
        base.Start();

        // Outside test mode the target must already be set through SetData and carry a
        // GameFacility, or this lookup fails.
        if (!NGUI_Main.IsTest)
        {
            GameFacility gf = TargetObject.GetComponent<GameFacility>();
            OnEvent_Enable(gf.IsPlaceable);
        }

        FollowScript.IncludeZoom = true;

		if (NGUI_Main.IsTest)
		{
			NGUITools.SetActive(Btn_Sell.gameObject, false);
		}
    }

    void OnDestroy()
    {
        PickObject = null;
    }

    public override void Init()
    {
        base.Init();
        FollowScript.IsLoaded = true;
		SetShow();
    }

    public void SetData(BUILD_MENU_TYPE eMenu,
                        GameObject targetObject, 
                        object Data)
    {
        TargetObject = targetObject;
        BuildMenuType = eMenu;
        UserData = Data;
    }

    /// <summary>
    /// OK follows the placement result passed in, sell and recall both follow IsSale, and rotate
    /// follows IsRotate, so those flags must be set before Start calls this.
    /// </summary>
    public void OnEvent_Enable(bool bEnable)
    {
        Btn_OK.SetEnable(bEnable);
        Btn_Sell.SetEnable(IsSale);
        Btn_Recall.SetEnable(IsSale);
        Btn_Rotate.SetEnable(IsRotate);
    }

    public void OnClick_Cancel()
    {
        if (DelegateCancel != null)
            DelegateCancel(TargetObject);
    }

    public void OnClick_Ok()
    {
        if (DelegateOk != null)
        {
			ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "Call DelegateOk() !!!");
			
			DelegateOk.Invoke(TargetObject, UserData);
        }
    }

    public void OnClick_Rotate()
    {
        if (DelegateRotate != null)
            DelegateRotate(TargetObject);
    }

    public void OnClick_Sell()
    {
        if (DelegateSell != null)
            DelegateSell(TargetObject);
    }

    public void OnClick_Recall()
    {
        if (DelegateRecall != null)
            DelegateRecall(TargetObject);
    }

    /// <summary>
    /// Edit mode commits through DelegateOk on close; buy and rebuild modes fall through to cancel.
    /// </summary>
    public void OnClose()
    {
        BUILD_MENU_TYPE eType = BuildMenuType;
        switch (eType)
        {
            case BUILD_MENU_TYPE.EditMode:
                OnClick_Ok();
                break;
            default:
                OnClick_Cancel();
                break;
        }
    }

    /// <summary>
    /// While pressed, PickObject holds this menu's target; releasing clears it again.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            PickObject = FollowScript.TargetObject;
        }
        else
        {
            PickObject = null;
        }
    }

    void OnClick()
    {
        PickObject = null;
    }
}
