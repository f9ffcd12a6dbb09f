/*
 * Shows the player's heroes in six slots. Show resets edit mode and the selection, reads an
 * optional HeroSelectConfig from UserData, then rebuilds the slots. Each avatar in the land's
 * inventory gets a visual character and a filled description; each remaining slot gets a shadow
 * placeholder. Every spawned model raises a load flag, and Update polls those flags until each
 * model reports loaded, then places it and starts a talk animation. Clicks open the hero dialog or
 * the recruit menu, or, in edit mode, start a two-step delete. On Hide, a TalkMissionAvatar set by
 * another view makes the mission inventory perform its talk.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;

public class Dlg_HeroSelect : MyUIUnit_DLG
{
    /// <summary>
    /// Passed in through UserData. Show casts UserData straight to this type, so any other non-null
    /// object there throws.
    /// </summary>
    public class HeroSelectConfig
    {
        public Dlg_HeroMain.ENUM_OPEN_TYPE eType;
        public CSimulationIdentity idHero;
        public CSimulationIdentity idMission;
    }

    /// <summary>
    /// The position, description, model and flag arrays are all sized to this, so slot indexes run
    /// 0 to 5.
    /// </summary>
    private const int MAX_HERO_COUNT = 6;
    public GameObject[] arrayHeroPos = new GameObject[MAX_HERO_COUNT];
    public HeroDescription[] arrayHeroDescription = new HeroDescription[MAX_HERO_COUNT];
    public GameObject uiPart;

    /// <summary>
    /// While true, the delete buttons show, hero clicks are ignored, and Close leaves edit mode
    /// instead of closing.
    /// </summary>
    private bool m_bEditMode;
    public GameObject ObjButtonEdit;
    public UILabel Text_Title;

    /// <summary>
    /// Hidden by HideObjectWhenFriendTown whenever the current page is not the town.
    /// </summary>
    public GameObject[] FriendTownHideObjects = new GameObject[0];

    public MoveOutConponent HeroPage1;
    public MoveOutConponent HeroPage2;

    protected CClientSimulationComponent SimulationComponent
    {
        get
        {
            return CClientSimulationComponent.Instance;
        }
    }

    public CClientAvatar TalkMissionAvatar
    {
        set;
        get;
    }

    /// <summary>
    /// Spawned model per slot, and whether that slot still waits for its model to finish loading.
    /// m_bCheckLoading turns the Update poll on and off.
    /// </summary>
    GameObject[] m_arrayHeroObjects = new GameObject[MAX_HERO_COUNT];
    bool[] m_arrayHeroLoadFlag = new bool[MAX_HERO_COUNT];
    bool m_bCheckLoading = false;

    public override void Show()
    {
        base.Show();

        // Selection goes back to slot 0 on every show, before any config is read.
        m_selectedIndex = 0;
        
        int currentPage = UIHelper.GetCurrentSelectedHeroPage();
        
        OpenHeroPage(currentPage);

        SetEditMode(false);
        // The config fields are reset before UserData is read, so a show without UserData keeps no
        // open type, target or mission from the previous show.
        ClearSelectHero();

        if (UserData != null)
        {
            HeroSelectConfig config = (HeroSelectConfig)UserData;
            
            m_OpenType = config.eType;
            m_selectedTargetID = config.idHero;
            m_idMission = config.idMission;
        }
        
        ClearHeroes();
        CreateHeroes();

        SetEditMode(false);

        HideObjectWhenFriendTown();
    }

    /// <summary>
    /// Zero-based slot index, taken from a button ID minus one. GetCurrentHeroObject and
    /// HeroAni_Talk use it.
    /// </summary>
    int m_selectedIndex;
    CClientAvatar m_targetHero;

    Dlg_HeroMain.ENUM_OPEN_TYPE m_OpenType = Dlg_HeroMain.ENUM_OPEN_TYPE.None;
    CSimulationIdentity m_selectedTargetID = null;
    CSimulationIdentity m_idMission = null; // 수행하려는 미션 ID

    /// <summary>
    /// Rebuilding destroys every model and spawns new ones, so loading and the talk animations
    /// start over.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        ClearHeroes();
        CreateHeroes();
    }

    protected override void Update()
    {
        base.Update();

        // Stays idle until CreateHeroes queues models.
        if (m_bCheckLoading == false)
            return;

        // Set when at least one slot finished this frame, so the all-done check below runs only
        // then.
        bool bListend = false;
        for (int i = 0; i < MAX_HERO_COUNT; ++i)
        {
            if (m_arrayHeroLoadFlag[i])
            {
                GameObject go = m_arrayHeroObjects[i];
                GameObject posObj = arrayHeroPos[i];
                
                // Characters built with a GameActor are ready once all their parts have loaded.
                // Placeholders have no GameActor and report through LoadEnd instead.
                GameActor actor = go.GetComponent<GameActor>();
                if (actor != null)
                {
                    if (actor.AllPartsLoadEnd)
                    {
                        // The slot's layer goes onto the model and its children. Assigning
                        // transform.parent in CreateHero keeps the world placement, so the local
                        // transform is reset here to put the model at the slot's origin with unit
                        // scale.
                        NGUITools.SetLayer(go, posObj.layer);

                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;
                        go.transform.localRotation = Quaternion.identity;

                        AnimationAgent aniAgent = go.GetComponentInChildren<AnimationAgent>();
                        CClientAvatar Avatar = null;
                        // Uses the avatar-specific talk clip when the slot index maps into the
                        // inventory. Otherwise, as in test mode or for placeholder slots, it plays
                        // plain TALK.
                        if (LookupAvatar(i, ref Avatar))
                        {
                            aniAgent.Animation_Play(UIHelper.GetAvatarAniType(Avatar, ION.Rule.AniType.TALK));
                        }
                        else
                        {
                            aniAgent.Animation_Play( AniType.TALK );
                        }

                        // Clearing the flag keeps the model from being repositioned and
                        // re-animated on later frames.
                        m_arrayHeroLoadFlag[i] = false;
                        bListend = true;
                    }
                }
                else
                {
                    LoadEnd loadEnd = go.GetComponent<LoadEnd>();
                    CDebugRule.Assert(string.Empty, loadEnd != null);

                    if (loadEnd.IsLoadEnd)
                    {
                        NGUITools.SetLayer(go, posObj.layer);

                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;
                        go.transform.localRotation = Quaternion.identity;

                        AnimationAgent aniAgent = go.GetComponentInChildren<AnimationAgent>();
                        aniAgent.Animation_Play(AniType.TALK);

                        m_arrayHeroLoadFlag[i] = false;
                        bListend = true;
                    }
                }
            }
        }

        if (bListend)
        {
            // Despite its name, this ORs the flags, so it ends true while any slot is still
            // loading. Polling stops only when it stays false.
            bool bAllFinished = false;

            for (int i = 0; i < MAX_HERO_COUNT; ++i )
            {
                bAllFinished |= m_arrayHeroLoadFlag[i];
            }

            if (bAllFinished == false)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "Dlg_HeroSelect : All Hero finish loading!!!!!!!!!");
                m_bCheckLoading = false;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Models are destroyed first, so a later Show always spawns fresh ones.
        ClearHeroes();

        // TalkMissionAvatar is set by View_Hero_Talk.Init. Two talk calls are made, one by kind
        // index and then one by avatar identity and kind. If either fails, an error is logged and
        // the rest is skipped.
        if (TalkMissionAvatar != null)
        {
            CClientLand objLand = SimulationComponent.Land;
            uint kind_index = this.TalkMissionAvatar.KindIndex;
            if (objLand.MissionInventory.PerformAvatarTalk(kind_index) == false)
            {
                CDebugRule.Error();
                return;
            }
            if (objLand.MissionInventory.PerformAvatarTalk(TalkMissionAvatar.Self, kind_index) == false)
            {
                CDebugRule.Error();
                return;
            }
        }
    }


    void ClearHeroes()
    {
        for (int i = 0; i < MAX_HERO_COUNT; ++i)
        {
            ClearHero(i);
        }
    }

    /// <summary>
    /// Avatars fill slots in inventory order starting at 0, each with a visible, filled
    /// description. The slots left up to six get a hidden description and a placeholder. In test
    /// mode all six slots are placeholders.
    /// </summary>
    void CreateHeroes()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientLand objLand = SimulationComponent.Land;

            int i = 0;
            foreach (CClientAvatar avatar in objLand.AvatarInventory.IterateContent())
            {
                HeroDescription heroText = arrayHeroDescription[i];
                NGUITools.SetActive(heroText.gameObject, true);
                heroText.SetData(avatar);

                CreateHero(i++, avatar);
            }
            for (; i < MAX_HERO_COUNT; ++i)
            {
                HeroDescription heroText = arrayHeroDescription[i];
                NGUITools.SetActive(heroText.gameObject, false);

                CreateEmptyHero(i);
            }
        }
        else
        {
            for (int i = 0; i < MAX_HERO_COUNT; ++i)
            {
                CreateEmptyHero(i);
            }
        }

        // Every slot now has its load flag set, so Update starts polling.
        m_bCheckLoading = true;
    }

    void CreateHero(int nIndex, CClientAvatar rAvatar)
    {
        // Destroys any model already in the slot before replacing it.
        ClearHero(nIndex);

        GameObject obj_HeroBody = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
        CDebugRule.Assert(string.Empty, obj_HeroBody != null);

        // Parenting to the slot anchor is what lets Update reset the local transform to the slot's
        // origin.
        obj_HeroBody.transform.parent = arrayHeroPos[nIndex].transform;

        m_arrayHeroObjects[nIndex] = obj_HeroBody;
        m_arrayHeroLoadFlag[nIndex] = true;
    }


    /// <summary>
    /// Loads the shadow prefab and instantiates a copy, tracked and load-flagged like a real
    /// character.
    /// </summary>
    void CreateEmptyHero(int nIndex)
    {
        ClearHero(nIndex);

        GameObject emptyHeroObj = GameMain.AssetManager.LoadAsset("Characters/Hero/char_shadow",
            typeof(GameObject)) as GameObject;

        GameObject obj_HeroBody = (GameObject)Instantiate(emptyHeroObj);
        CDebugRule.Assert(string.Empty, obj_HeroBody != null);

        obj_HeroBody.transform.parent = arrayHeroPos[nIndex].transform;

        m_arrayHeroObjects[nIndex] = obj_HeroBody;
        m_arrayHeroLoadFlag[nIndex] = true;
    }

    void ClearHero(int nIndex)
    {
        // The array entry is not nulled. Unity's overloaded null check reports a destroyed object
        // as null once destruction completes.
        if (m_arrayHeroObjects[nIndex] != null)
        {
            Destroy(m_arrayHeroObjects[nIndex]);
        }

        // Clearing the flag stops Update from touching a slot whose model is gone.
        m_arrayHeroLoadFlag[nIndex] = false;
    }


    /////////////////////////////////////////////////////////////////
    /// 버튼
    /////////////////////////////////////////////////////////////////

    void OnClick_Close()
    {
        // In edit mode the first Close only leaves edit mode, and a second one closes the dialog.
        if (m_bEditMode)
        {
            SetEditMode(false);
            return;
        }
        
        Close();
    }

    void OnClick_Edit()
    {
        SetEditMode(true);
    }

    /// <summary>
    /// Button IDs are one-based slot numbers, and 0 trips the assert. For example, ID 3 gives index
    /// 2. With two avatars, Count 2 &gt; 2 is false, so the click goes to the recruit menu instead
    /// of a hero.
    /// </summary>
    void OnClick_Hero(GameObject go)
    {
        if (m_bEditMode)
            return;

        UIButtonDataMessage comp = go.GetComponent<UIButtonDataMessage>();
        CDebugRule.Assert(string.Empty, comp != null && comp.ID != 0);

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_Hero() index : " + comp.ID);

        m_selectedIndex = comp.ID - 1;


        if (NGUI_Main.IsTest == false)
        {
            CClientLand objLand = SimulationComponent.Land;

            CAvatarIterator aItor = objLand.AvatarInventory.Iterator();

            if (aItor.AvatarList.Count > m_selectedIndex)
            {
                m_targetHero = aItor.AvatarList[m_selectedIndex];

                // The chosen hero is published through HeroFaceView.HeroID before Dlg_NewHeroUI
                // opens.
                HeroFaceView.HeroID = m_targetHero.Self;

                DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_NewHeroUI);
            }
            else
            {
                OnClick_Recruit();
            }
        }
        else
        {
            DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_NewHeroUI);
        }
    }

    /// <summary>
    /// Works only in edit mode. A filled slot opens the first confirm box, passing the avatar's
    /// identity and naming DeleteHero_Confirm as a string, so renaming that method breaks the link.
    /// An empty slot does nothing. Test mode passes identity 0.
    /// </summary>
    void OnClick_Delete(GameObject go)
    {
        if (m_bEditMode == false)
            return;

        UIButtonDataMessage comp = go.GetComponent<UIButtonDataMessage>();
        CDebugRule.Assert(string.Empty, comp != null && comp.ID != 0);

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_Hero() index : " + comp.ID);

        int idx = comp.ID - 1;


        if (NGUI_Main.IsTest == false)
        {
            CClientLand objLand = SimulationComponent.Land;

            CAvatarIterator aItor = objLand.AvatarInventory.Iterator();
            if (aItor.AvatarList.Count > idx)
            {
                CClientAvatar kAvatar = aItor.AvatarList[idx];
                MessageBoxMgr.MB_OkCancel(UIHelper.STR(410080001), this.gameObject, "DeleteHero_Confirm", kAvatar.Self);
            }
        }
        else
        {
            MessageBoxMgr.MB_OkCancel(UIHelper.STR(410080001), this.gameObject, "DeleteHero_Confirm", new CSimulationIdentity(0));
        }
    }

    /// <summary>
    /// Does nothing outside the town. Coming from OnClick_Hero, edit mode is already off, so
    /// OnClick_Close really closes the dialog before the recruit menu opens.
    /// </summary>
    void OnClick_Recruit()
    {
        if (NGUI_Main.Instance.PageController.IsTown())
        {
            OnClick_Close();
            UIOpenHelper.OpenRecruitMenu();
        }
    }

    void DeleteHero_Confirm(CSimulationIdentity idHero)
    {
        // Second, reversed confirm box, which passes the same identity on to DoDeleteHero, again
        // named by string.
        MessageBoxMgr.MB_OkCancel_Reverse(UIHelper.STR(410080002), this.gameObject, "DoDeleteHero", idHero);
    }
    /// <summary>
    /// In test mode it only logs. Otherwise it finds the recruit facility's scene object and
    /// focuses the command view on it when a controller exists. It then hands that object, which
    /// may be null if either lookup fails, and the hero to the town page, and closes.
    /// </summary>
    void DoDeleteHero(CSimulationIdentity idHero)
    {
        if (NGUI_Main.IsTest)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "DoDeleteHero()");
            return;
        }

        GameObject go = null;
        CClientUnit rUnit = null;
        if (SimulationComponent.Land.LookupUnit(UNIT_ROLE_TYPE.URT_RECRUIT, ref rUnit))
        {
            go = ION_ObjectManager.FindObject(rUnit.Snapshot);
            if (go != null)
            {
                GameFacility go_facility = go.GetComponent<GameFacility>();
                if (ElpisCommandController.ElpisCommandControl != null)
                {
                    ElpisCommandController.ElpisCommandControl.FocusFacility(go_facility);
                }
            }
        }

        GUIController_TownPage ctrl = GUIController_TownPage.This;
        ctrl.DoDeleteAvatar(go, idHero);

        Close();
    }


    /////////////////////////////////////////////////////////////////
    /// 지역 함수
    /////////////////////////////////////////////////////////////////
    public void HeroAni_Talk()
    {
        // Called by View_Hero_Talk.ChangeTalk. It replays the talk clip on the selected slot's
        // model and does nothing when the slot has no model or no AnimationAgent.
        GameObject go = GetCurrentHeroObject();
        if (go != null)
        {
            AnimationAgent _aniAgent = go.GetComponentInChildren<AnimationAgent>();
            if (_aniAgent != null)
            {
                CClientAvatar Avatar = null;
                if (LookupAvatar(m_selectedIndex, ref Avatar))
                {
                    _aniAgent.Animation_Play(UIHelper.GetAvatarAniType(Avatar, ION.Rule.AniType.TALK));
                }
                else
                {
                    _aniAgent.Animation_Play(AniType.TALK);
                }
            }
        }
    }

    /// <summary>
    /// Leaves edit mode, then hides the main UI part and all six descriptions.
    /// </summary>
    void HideUIPart()
    {
        SetEditMode(false);

        NGUITools.SetActive(uiPart, false);
        foreach (HeroDescription heroTexts in arrayHeroDescription)
        {
            NGUITools.SetActive(heroTexts.gameObject, false);
        }
    }

    void ShowUIPart()
    {
        NGUITools.SetActive(uiPart, true);

        // Re-shows one description per avatar in the inventory, or all of them in test mode.
        int nTotalSize = arrayHeroDescription.Length;
        if (NGUI_Main.IsTest == false)
        {
            nTotalSize = SimulationComponent.Land.AvatarInventory.SizeContent();
        }
        
        for (int i = 0; i < nTotalSize; ++i)
        {
            HeroDescription heroText = arrayHeroDescription[i];
            NGUITools.SetActive(heroText.gameObject, true);
        }
        
        SetEditMode(false);

        HideObjectWhenFriendTown();
    }

    void HideObjectWhenFriendTown()
    {
        // Only non-town pages hide these objects, and nothing here shows them again.
        if (NGUI_Main.Instance.PageController.IsTown() == false)
        {
            foreach (GameObject go in FriendTownHideObjects)
            {
                NGUITools.SetActive(go, false);
            }
        }
    }

    /// <summary>
    /// Maps a slot to an avatar by its position in the iterator's AvatarList. Returns false in test
    /// mode or when the index is at least Count, and then leaves rAvatar unchanged.
    /// </summary>
    bool LookupAvatar(int nIndex, ref CClientAvatar rAvatar)
    {
        if (NGUI_Main.IsTest)
            return false;

        CAvatarIterator aItor = SimulationComponent.Land.AvatarInventory.Iterator();
        if (aItor.AvatarList.Count > nIndex)
        {
            rAvatar = aItor.AvatarList[nIndex];
            return true;
        }
        return false;
    }

    void ClearSelectHero()
    {
        m_OpenType = Dlg_HeroMain.ENUM_OPEN_TYPE.None;
        m_selectedTargetID = null;
        m_idMission = null;
    }


    /// <summary>
    /// Edit mode hides the Edit button and switches the title string. Delete buttons are toggled
    /// only on the first N descriptions, where N is the inventory size (all six in test mode).
    /// </summary>
    void SetEditMode(bool bEditMode)
    {
        m_bEditMode = bEditMode;

        NGUITools.SetActive(ObjButtonEdit, !bEditMode);

        if (bEditMode)
        {
            Text_Title.text = UIHelper.STR(410090006);
        }
        else
        {
            Text_Title.text = UIHelper.STR(410090005);
        }

        int nTotalSize = arrayHeroDescription.Length;
        if (NGUI_Main.IsTest == false)
        {
            nTotalSize = SimulationComponent.Land.AvatarInventory.SizeContent();
        }
        for (int i = 0; i < nTotalSize; ++i)
        {
            HeroDescription heroText = arrayHeroDescription[i];
            heroText.SetEditMode(bEditMode);
        }
    }

    /// <summary>
    /// May return null, or a destroyed object, for a slot that has been cleared.
    /// </summary>
    public GameObject GetCurrentHeroObject()
    {
        return m_arrayHeroObjects[m_selectedIndex];
    }

    void OnClick_OpenPage1()
    {
        OpenHeroPage(1);
    }

    void OnClick_OpenPage2()
    {
        OpenHeroPage(2);
    }

    /// <summary>
    /// Both pages move out first. Page 1 or 2 then moves back in, and any other number leaves both
    /// out.
    /// </summary>
    void OpenHeroPage(int nPage)
    {
        HeroPage1.MoveOut();
        HeroPage2.MoveOut();

        switch (nPage)
        {
            case 1:
                HeroPage1.MoveOn();
                break;
            case 2:
                HeroPage2.MoveOn();
                break;
        }
    }
}
