/*
 * Plays a success or fail animation for an item upgrade and shows the target item's card when it
 * can be found. When the animation ends, it opens a message box chosen by the calling UI, and that
 * box's callback reopens the caller and closes this effect. The settings arrive nested: UserData
 * holds a Dlg_UIEffect.Config whose own UserData is this class's Config.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;
public class View_Effect_Forge : View_PrefabBase
{
    private const string strAnimationName_Success = "Item_Forge_complete";
    private const string strAnimationName_fail = "Item_Forge_fail";

    private AnimationAgent m_AniAgent;

    public Unit_IconItem_WithName m_cardItem;
    
    /// <summary>
    /// bSuccess picks the animation, idTargetItem names the upgraded item, and eUnitID selects the
    /// follow-up message box and the UI to reopen.
    /// </summary>
    public struct Config
    {
        public bool bSuccess;
        public CSimulationIdentity idTargetItem;
        public UI_UNIT_ID eUnitID;
    }

    protected override void Start()
    {
        // Guards against running setup twice.
        if (IsStarted == true)
            return;
        base.Start();

        m_AniAgent = GetComponent<AnimationAgent>();
        CDebugRule.Assert("View_Effect_Forge::Start() No have AnimationAgent", m_AniAgent != null);

        Dlg_UIEffect.Config config = (Dlg_UIEffect.Config)UserData;
        View_Effect_Forge.Config customConfig = (View_Effect_Forge.Config)config.UserData;

        // The card starts hidden and is shown only when the item is found.
        NGUITools.SetActive(m_cardItem.gameObject, false);
        CClientItem rTargetItem = UIHelper.FindItemByID(customConfig.idTargetItem);
        if (rTargetItem != null)
        {
            NGUITools.SetActive(m_cardItem.gameObject, true);
            m_cardItem.SetSimulItem(rTargetItem);
        }


        if (customConfig.bSuccess == true)
            m_AniAgent.UIAnimation_Play(strAnimationName_Success);
        else
            m_AniAgent.UIAnimation_Play(strAnimationName_fail);

        // The end handler is attached after the animation starts; it receives the name of the
        // animation that finished.
        m_AniAgent.animationEndDelegate = AnimationEnd;
    }
    
    /// <summary>
    /// Looks the item up again, so the name is empty when the item no longer exists. For the forge
    /// and enchant UIs, the chosen box calls CallBack_MBOK on this object with the item.
    /// </summary>
    void AnimationEnd( string aniName )
    {
        Dlg_UIEffect.Config config = (Dlg_UIEffect.Config)UserData;
        View_Effect_Forge.Config customConfig = (View_Effect_Forge.Config)config.UserData;

        CClientItem rTargetItem = UIHelper.FindItemByID(customConfig.idTargetItem);
        string strItemName = string.Empty;

        if (rTargetItem != null)
        {
            strItemName = UITableHelper.instance.GetItemName(rTargetItem);
        }

        switch (customConfig.eUnitID)
        {
            case UI_UNIT_ID.Dlg_Forge:
                if (aniName == strAnimationName_Success)
                {
                    // 강화 성공 / 실패 경고창
                    MessageBoxMgr.MB_OK(UIHelper.STR(400010024U, strItemName), gameObject, "CallBack_MBOK", rTargetItem);
                }
                else
                {
                    // 강화 성공 / 실패 경고창
                    MessageBoxMgr.MB_OK(UIHelper.STR(400010029U, strItemName), gameObject, "CallBack_MBOK", rTargetItem);
                }
                break;

            case UI_UNIT_ID.Dlg_EnchantUI:
                if (aniName == strAnimationName_Success)
                {

                    NGUITools.SetActive(m_cardItem.gameObject, false);
                    // 강화 성공 / 실패 경고창
                    UIOpenHelper.OpenMB_EnchantSuccess(rTargetItem, gameObject, "CallBack_MBOK");
                }
                else 
                {
                    // 강화 성공 / 실패 경고창
                    MessageBoxMgr.MB_OK(UIHelper.STR(400030003U, rTargetItem.Level), gameObject, "CallBack_MBOK", rTargetItem);
                }
                break;
            
            // The wing UI gets an item info box whose callback goes to CallBack_WingUpgrade
            // instead of CallBack_MBOK.
            case UI_UNIT_ID.Dlg_NewWingUI:
                // 강화 경고창 (날개강화 애니 실행).
                NGUITools.SetActive(m_cardItem.gameObject, false);
                UIOpenHelper.OpenMB_ItemInfo(UIHelper.CreateItemBundle(rTargetItem), gameObject, "CallBack_WingUpgrade");
                
                break;
        }
    }

    /// <summary>
    /// Closes the effect and reopens the wing UI.
    /// </summary>
    void CallBack_WingUpgrade()
    {
        Close();
        UIOpenHelper.Open_WingUI();
    }

    /// <summary>
    /// Reopens the forge with the item preset as its target, or reopens the enchant UI for the
    /// item, then closes this effect.
    /// </summary>
    void CallBack_MBOK(CClientItem rItem)
    {
        Dlg_UIEffect.Config config = (Dlg_UIEffect.Config)UserData;
        View_Effect_Forge.Config customConfig = (View_Effect_Forge.Config)config.UserData;

        switch (customConfig.eUnitID)
        {
            case UI_UNIT_ID.Dlg_Forge:
                View_Forge_Main.TargetItemID = rItem.Self;
                DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_Forge);
                break;

            case UI_UNIT_ID.Dlg_EnchantUI:
                UIOpenHelper.Open_EnchantUI(rItem);
                break;
        }

        Close();
    }
}
