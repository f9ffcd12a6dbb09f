/*
 * Shows a recruit confirmation panel: it spawns a preview character under posHero, waits for it to
 * load, plays an intro UI animation, and then reveals the description and buttons. The Config
 * passed as UserData picks the mode. Normal previews a kind and recruits it through the town page.
 * Random previews a rolled kind wearing a wing item and sends an avatar recruit to the simulation.
 * Show reads the config and starts creation, Update polls until every part has loaded, the
 * animation-end callback shows UIPart, and Hide destroys the preview. In Random mode,
 * m_bRightClose records whether a close path already handled the result; if none did, Hide sends
 * the confirmation itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class View_RecruitConfirm : View_PrefabBase
{
    /// <summary>
    /// The values are used as indices into animation_select, so their order matters: Normal plays
    /// "card_select" and Random plays "card_gamble".
    /// </summary>
    public enum OPEN_DLG_TYPE
    {
        Normal,
        Random
    }
    public class Config
    {
        public View_RecruitConfirm.OPEN_DLG_TYPE eOpenType;
        public uint idxKind;
        public GameObject recruitFacilityObject;
    }
    /// <summary>
    /// Used when eOpenType is Random; the wing item is both worn by the preview and sent with the
    /// recruit request.
    /// </summary>
    public class Config_RadomAvatar : View_RecruitConfirm.Config
    {
        public CItemBundle rWingItem;
        public CAvatarAbilityData rAvatarData;
    }
    public View_TownInfoBar townInfo;
    public GameObject posHero;
    public AnimationAgent aniAgent;
    public GameObject UIPart;
    public Recruit_AvatarDescription avatarDescription;
    /// <summary>
    /// Reset on every Show and set to true just before Close on the paths that have already sent or
    /// started a recruit, so that Hide does not send the random confirmation a second time.
    /// </summary>
    private bool m_bRightClose;
    private View_RecruitConfirm.OPEN_DLG_TYPE OpenType
    {
        get;
        set;
    }
    /// <summary>
    /// Read from UserData on every access, so UserData must stay a Config for as long as the panel
    /// is in use.
    /// </summary>
    private uint TargetKindIndex
    {
        get
        {
            return ((View_RecruitConfirm.Config)this.UserData).idxKind;
        }
    }
    private GameObject RecruitFacility
    {
        get
        {
            return ((View_RecruitConfirm.Config)this.UserData).recruitFacilityObject;
        }
    }
    /// <summary>
    /// Null in Normal mode. In Random mode, UserData must be a Config_RadomAvatar or the cast
    /// throws InvalidCastException.
    /// </summary>
    private CItemBundle WingItem
    {
        get
        {
            if (this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Random)
            {
                return ((View_RecruitConfirm.Config_RadomAvatar)this.UserData).rWingItem;
            }
            return null;
        }
    }
    protected CClientSimulationComponent SimulationComponent
    {
        get
        {
            return CClientSimulationComponent.Instance;
        }
    }
    /// <summary>
    /// Set by CreateHero and cleared by Update once the actor reports every part loaded, so the
    /// placement code runs once per created hero.
    /// </summary>
    private bool bHeroObjectLoad;
    private GameObject heroObject;
    private string[] animation_select = new string[]
    {
        "card_select",
        "card_gamble"
    };
    protected override void Start()
    {
        if (this.IsStarted)
        {
            return;
        }
        base.Start();
        // The IsStarted guard keeps this subscription from being added again on a repeated Start.
        this.aniAgent.animationEndDelegate = new AnimationAgent.AnimationEndDelegate(this.AnimationEnd);
    }
    public override void Show()
    {
        base.Show();
        this.m_bRightClose = false;
        this.OpenType = ((View_RecruitConfirm.Config)this.UserData).eOpenType;
        // Hidden until the intro animation ends; AnimationEnd turns it back on.
        NGUITools.SetActive(this.UIPart, false);
        if (this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Normal)
        {
            View_RecruitConfirm.Config config = (View_RecruitConfirm.Config)this.UserData;
            // A null item bundle makes CreateHero build the plain character without extra items.
            this.CreateHero(config.idxKind, null);
        }
        else
        {
            View_RecruitConfirm.Config_RadomAvatar config_RadomAvatar = (View_RecruitConfirm.Config_RadomAvatar)this.UserData;
            this.CreateHero(config_RadomAvatar.idxKind, config_RadomAvatar.rWingItem);
        }
        this.townInfo.Refresh();
    }
    public override void Hide()
    {
        // Runs only if the panel was actually shown. Closing a Random panel by any route other
        // than Confirm or DoRecruitAvatar still sends the recruit request.
        if (this.IsShow && this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Random && !this.m_bRightClose)
        {
            this.DoRandomHeroConfirm();
        }
        base.Hide();
        // Destroys the preview after the base hide, so each Show builds a fresh one.
        this.Clear();
    }
    protected override void Update()
    {
        base.Update();
        if (this.bHeroObjectLoad)
        {
            // Polled every frame while the flag is set, because the character's parts load over
            // several frames.
            GameActor component = this.heroObject.GetComponent<GameActor>();
            if (component.AllPartsLoadEnd)
            {
                // Moves the whole hierarchy onto posHero's layer and resets its local transform,
                // so the model sits exactly at the anchor with unit scale.
                NGUITools.SetLayer(this.heroObject, this.posHero.layer);
                this.heroObject.transform.localPosition = Vector3.zero;
                this.heroObject.transform.localScale = Vector3.one;
                this.heroObject.transform.localRotation = Quaternion.identity;
                AnimationAgent componentInChildren = this.heroObject.GetComponentInChildren<AnimationAgent>();
                componentInChildren.Animation_Play(AniType.IDLE);
                this.bHeroObjectLoad = false;
                // The intro animation starts only once the model is ready, and its end event
                // reveals UIPart through AnimationEnd.
                this.Start_Ani();
                if (this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Random)
                {
                    ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/RandomChoice");
                }
            }
        }
    }
    private void Start_Ani()
    {
        string text = this.animation_select[(int)this.OpenType];
        this.aniAgent.UIAnimation_Play(text);
        CDebugRule.Log(LOG_TYPE.DEBUG, "Start_Ani() : " + text);
    }
    private void Clear()
    {
        if (this.heroObject != null)
        {
            UnityEngine.Object.Destroy(this.heroObject);
        }
    }
    private void AnimationEnd(string aniName)
    {
        // Ignores an animation that finishes after the panel has already been hidden.
        if (!this.IsShow)
        {
            return;
        }
        NGUITools.SetActive(this.UIPart, true);
        // WingItem is null in Normal mode, so the description gets the kind alone.
        this.avatarDescription.SetData(this.TargetKindIndex, this.WingItem);
    }
    private void OnClick_Close()
    {
        base.Close();
    }
    private void OnClick_Confirm()
    {
        // The confirm button is meant only for Random mode; the assertion flags any other use.
        CDebugRule.Assert(string.Empty, this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Random);
        this.DoRandomHeroConfirm();
        // Set after sending and before Close, because Close leads to Hide, which would otherwise
        // send the same request again.
        this.m_bRightClose = true;
        base.Close();
    }
    private void DoRandomHeroConfirm()
    {
        // Sends the kind together with the wing item's index and level. A refused send is only
        // logged.
        if (!this.SimulationComponent.SendAvatarRecruit(this.TargetKindIndex, this.WingItem.ItemIndex, this.WingItem.Level))
        {
            CDebugRule.Error();
            return;
        }
    }
    /// <summary>
    /// In Random mode this checks the gem price and shows a price box whose OK button calls
    /// DoRecruitAvatar, leaving the panel open. In Normal mode it checks the kind's gold or gem
    /// price and UIHelper.CanRecruit, then starts the recruit through the town page; it closes the
    /// panel both on success and on shortage.
    /// </summary>
    private void OnClick_Recruit()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "View_RecruitConfirm::OnClick_Recruit()");
        if (this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Random)
        {
            CRecruitUnit cRecruitUnit = null;
            // Key 0 is the same kind index that DoRecruitAvatar passes to DoRecruit for a random
            // recruit.
            if (!UITableHelper.instance.RecruitUnitTable.LookupData(0u, ref cRecruitUnit))
            {
                CDebugRule.Error();
                return;
            }
            CClientLand land = this.SimulationComponent.Land;
            MONEY_TYPE mONEY_TYPE = cRecruitUnit.MoneyType;
            if (mONEY_TYPE != MONEY_TYPE.MONEY_GEM)
            {
                CDebugRule.Error();
                return;
            }
            if (!land.Money.IsEnoughGem(cRecruitUnit.Gem))
            {
                MessageBoxMgr.MB_Error(410010018u);
            }
            else
            {
                // The message box calls DoRecruitAvatar on this game object by name when the
                // player accepts.
                MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(200026u), base.gameObject, "DoRecruitAvatar", 0, cRecruitUnit.Gem, true);
            }
            return;
        }
        else
        {
            CRecruitUnit cRecruitUnit2 = null;
            if (!this.LookupRecruitText(out cRecruitUnit2))
            {
                CDebugRule.Error();
                return;
            }
            CClientLand land2 = this.SimulationComponent.Land;
            switch (cRecruitUnit2.MoneyType)
            {
                case MONEY_TYPE.MONEY_GOLD:
                    if (!land2.Money.IsEnoughGold(cRecruitUnit2.Gold))
                    {
                        // The panel is closed before the shortage message box opens.
                        base.Close();
                        MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.Recruit);
                        return;
                    }
                    break;
                case MONEY_TYPE.MONEY_GEM:
                    if (!land2.Money.IsEnoughGem(cRecruitUnit2.Gem))
                    {
                        base.Close();
                        MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.Recruit);
                        return;
                    }
                    break;
                default:
                    CDebugRule.Error();
                    return;
            }
            // When recruiting is not allowed, the panel just closes without a message here.
            if (!UIHelper.CanRecruit())
            {
                base.Close();
                return;
            }
            GUIController_TownPage this2 = GUIController_TownPage.This;
            this2.DoRecruit(this.TargetKindIndex, this.RecruitFacility);
            base.Close();
            return;
        }
    }
    /// <summary>
    /// Called by name from the price box. It repeats the table lookup and the gem check before
    /// recruiting kind 0 at the same facility, then closes with m_bRightClose set so Hide does not
    /// also call SendAvatarRecruit.
    /// </summary>
    private void DoRecruitAvatar()
    {
        CRecruitUnit cRecruitUnit = null;
        if (!UITableHelper.instance.RecruitUnitTable.LookupData(0u, ref cRecruitUnit))
        {
            CDebugRule.Error();
            return;
        }
        if (NGUI_Main.IsTest)
        {
            base.Close();
            // When NGUI_Main.IsTest is set, the panel closes and is reopened with fixed sample
            // data instead of spending gems.
            UIOpenHelper.Open_RecruitConfirm(null, 9u, new CAvatarAbilityData(), new CItemBundle(17021u, 0, 1));
            return;
        }
        CClientLand land = this.SimulationComponent.Land;
        MONEY_TYPE mONEY_TYPE = cRecruitUnit.MoneyType;
        if (mONEY_TYPE != MONEY_TYPE.MONEY_GEM)
        {
            CDebugRule.Error();
            return;
        }
        if (!land.Money.IsEnoughGem(cRecruitUnit.Gem))
        {
            MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.RadomRecruit);
            return;
        }
        this.m_bRightClose = true;
        GUIController_TownPage this2 = GUIController_TownPage.This;
        this2.DoRecruit(0u, this.RecruitFacility);
        base.Close();
    }
    /// <summary>
    /// Random mode looks up key 0 and Normal mode looks up the target kind. When the lookup fails,
    /// it logs the target kind, returns false and leaves rRecruitUnit null.
    /// </summary>
    private bool LookupRecruitText(out CRecruitUnit rRecruitUnit)
    {
        uint idx = 0u;
        rRecruitUnit = null;
        if (this.OpenType == View_RecruitConfirm.OPEN_DLG_TYPE.Normal)
        {
            idx = this.TargetKindIndex;
        }
        if (!UITableHelper.instance.RecruitUnitTable.LookupData(idx, ref rRecruitUnit))
        {
            CDebugRule.Error("No found RecruitUnitTable!!! [Kind Index : " + this.TargetKindIndex + "]");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Prefers the recruit-specific figure index and falls back to the general figure when that
    /// index is 0. When a bundle is given, its item index is passed so the preview wears it. The
    /// object is parented to posHero, and Update finishes the placement once loading completes.
    /// </summary>
    private void CreateHero(uint idxKind, CItemBundle itemBundle)
    {
        uint num = UITableHelper.instance.GetRecruitFigureIndex(idxKind);
        if (num == 0u)
        {
            num = UITableHelper.instance.GetFigureIndex(idxKind);
        }
        if (itemBundle != null)
        {
            List<uint> list = new List<uint>();
            list.Add(itemBundle.ItemIndex);
            this.heroObject = GameMain.ObjectFactory.CreateVisualCharacter(num, list);
        }
        else
        {
            this.heroObject = GameMain.ObjectFactory.CreateVisualCharacter(num);
        }
        CDebugRule.Assert(string.Empty, this.heroObject != null);
        this.heroObject.transform.parent = this.posHero.transform;
        this.bHeroObjectLoad = true;
    }
}
