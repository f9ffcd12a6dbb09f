/*
 * Shows a hero's greeting. Init sets a talk line chosen for town or friend pages, replays the talk
 * animation, fills the name, plays a gendered voice, and registers the hero with the select dialog
 * for its Hide-time mission talk. Refresh only updates the work-state group.
 */
using UnityEngine;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class View_Hero_Talk : MyUIUnit_MultiViewBase
{
    public UILabel Text_HeroName;
    public UILabel Text_HeroTalk;
    public HeroWorkState GroupHeroWorkState;

    Dlg_HeroMain m_parentDlg = null;

    protected override void Start()
    {
        base.Start();

        m_parentDlg = (FindParentDlg(transform.parent.gameObject)) as Dlg_HeroMain;
    }
    
    public override void Show()
    {
        base.Show();
        
        // Labels are emptied on every show. Init refills them.
        Clear();
    }

    public override void Init()
    {
        base.Init();
        
        ChangeTalk();

        CClientAvatar targetHero = m_parentDlg.TargetHero;
        if (targetHero == null)
            return;

        CActorText actor = null;
        if (UITableHelper.instance.ActorTextTable.LookupData(targetHero.KindIndex, ref actor) == false)
        {
            CDebugRule.Error();
            return;
        }
        // Uses the land owner's name, where the mission views use the player's nickname.
        Text_HeroName.text = UIHelper.STR(410090001, UIHelper.GetLandOwnerName(), actor.Name);

        if( targetHero.GenderType == GENDER_TYPE.GENDER_MALE )
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Male/Voice_Event_Male");
        }else
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Female/Voice_Event_Female");
        }
        
        // The select dialog performs this avatar's talk action when it hides.
        m_parentDlg.dlgHeroSelect.TalkMissionAvatar = targetHero;

        // work state
        SetWorkState(targetHero);
    }

    public override void Refresh()
    {
        base.Refresh();

        CClientAvatar targetHero = m_parentDlg.TargetHero;
        SetWorkState(targetHero);
    }
    private void SetWorkState(CClientAvatar rActor)
    {
        // The work-state group shows only when UIHelper reports the hero able to work.
        bool bCanWork = UIHelper.IsCantWork_Avatar(rActor) == false;
        NGUITools.SetActive(GroupHeroWorkState.gameObject, bCanWork);
        if (bCanWork)
        {
            GroupHeroWorkState.SetData(rActor);
        }
    }
    private void Clear()
    {
        Text_HeroTalk.text = string.Empty;
        Text_HeroName.text = string.Empty;
    }
    private void ChangeTalk()
    {
        // Test mode reads the talk text of actor index 9. In the game, a missing target hero
        // returns before any text or animation.
        const uint iDefTableIdx = 9;
        uint nActorIndex = iDefTableIdx;

        if (NGUI_Main.IsTest == false)
        {
            CClientAvatar avatar = m_parentDlg.TargetHero;
            if (avatar == null)
                return;

            nActorIndex = avatar.KindIndex;
        }

        if (NGUI_Main.Instance.PageController.IsTown())
        {
            Text_HeroTalk.text = UIHelper.GetHeroTalk(nActorIndex);
        }
        else
        {
            Text_HeroTalk.text = UIHelper.GetFriendTalk(nActorIndex);
        }
        m_parentDlg.HeroAni_Talk();
    }

    void OnClick_Talk()
    {
        // Switches the parent dialog to its Info view.
        m_parentDlg.OpenViewbyType(Dlg_HeroMain.ENUM_OPEN_TYPE.Info);
    }
}
