/*
 * Message box dialog whose UserData must be an MBConfig; its MB_Type picks the view prefab from
 * Views. Show sets PrefabView from that table before Dlg_PrefabBase.Show instantiates it. SetShow
 * closes the background dialog when the config does not use the white background. Escape is
 * honoured only when the config allows it, and the view reacts before the base escape runs.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class Dlg_MessageBox : Dlg_PrefabBase
{
    [System.Serializable]
    public class ViewGroup
    {
        public View_MessageBox.MB_Type MBType;
        public GameObject prefabView;
    }

    public ViewGroup [] Views = new ViewGroup[0];
    
    public override void SetShow()
    {
        base.SetShow();

        MBConfig eventConfig = (MBConfig)UserData;
        if (false == eventConfig.UseWhiteBG())
        {
            Debug.Log("CloseBackground()");
            DlgMgr.instance.CloseBackground();
        }
    }

    public override void Show()
    {
        MBConfig eventConfig = (MBConfig)UserData;

        PrefabView = null;
        // With no view for this type, an error is logged and base.Show is skipped, so no view is
        // created.
        if (!LookupView(eventConfig.GetMBType(), ref PrefabView))
        {
            CDebugRule.Error();
            return;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, eventConfig.Message);
        base.Show();
    }

    public View_MessageBox.MB_Type GetMBType()
    {
        MBConfig eventConfig = (MBConfig)UserData;
        return eventConfig.GetMBType();
    }

    private bool LookupView(View_MessageBox.MB_Type type, ref GameObject rPrefab)
    {
        // Array.Find returns the first entry of that type, so a later duplicate in Views is never
        // used.
        ViewGroup findView = System.Array.Find(Views, delegate(ViewGroup view) { return view.MBType == type; });
        if (findView != null)
        {
            rPrefab = findView.prefabView;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Closes the box when the avatar is gone or no longer dead.
    /// </summary>
    private void Refresh_RevivalType2(CSimulationIdentity idAvatar)
    {
        CClientAvatar hero = null;
        if (!CClientSimulationComponent.Instance.ActorManager.LookupActor(idAvatar, ref hero))
        {
            Close();
            return;
        }

        if (hero.ConditionType != CONDITION_TYPE.CONDITION_DEATH)
            Close();
    }

    private void OnClick_RevivalTypeType2(CSimulationIdentity idAvatar)
    {
        CClientAvatar hero = null;
        if (CClientSimulationComponent.Instance.ActorManager.LookupActor(idAvatar, ref hero))
        {
            if (hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
            {
                int nPrice = 0;
                // PriceHelp fills the price. The help request is sent only when land gold covers
                // it and the player's own avatar exists.
                hero.PriceHelp(ref nPrice);


                CClientLand land = CClientSimulationComponent.Instance.Land;

                if (land.Money.IsEnoughGold(nPrice))  //돈체크
                {
                    CClientAvatar myAvatar = CClientSimulationComponent.Instance.Hero;
                    if (myAvatar != null)
                        CClientSimulationComponent.Instance.SendAvatarHelp(myAvatar.Self, hero.Self, 0, nPrice);
                }
                else
                {
                    // Too little gold shows message 410010012 and sends nothing.
                    Mgr_SystemMessage.SM(410010012);
                    return;
                }
            }
        }
    }

    private void OnClick_Return()
    {
        // Opens an OK/Cancel box with string 200021, whose answer goes to CB_ReturnToTown on the
        // callback object; this box closes right away.
        MessageBoxMgr.MB_OkCancel(UIHelper.STR(uint.Parse("200021")), Mgr_CallBack.This.gameObject, "CB_ReturnToTown");

        Close();
    }

    public override void Escape()
    {
        MBConfig curEventConfig = (MBConfig)UserData;
        if (curEventConfig.IsCanEscape())
        {
            if (TargetView != null)
            {
                TargetView.Escape();
            }
            base.Escape();
        }
    }
}
