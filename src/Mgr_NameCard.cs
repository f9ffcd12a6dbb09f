/*
 * Keeps the floating name plates shown over game actors: one plate for the hero, one for a monster
 * picked as action target, one for the current target, and two lists of plates for other players'
 * avatars, split into friends and other users. Every plate is built by
 * CreateNameCard_NormalNamecard. It picks a prefab by plate type and by whether the area is a
 * player-kill area, parents the plate under ParentNameCard and binds it to the actor's GameObject.
 * Simulation identities are first turned into GameObjects through
 * CSnapshotRule.LookUpGameActorObject, because plates are matched by the object they follow.
 * Refresh and RefreshIcon only set flags that plates act on in their next Update, while RefreshHp
 * redraws the gauge at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ION.Rule;
using ION.Simulation;

public class Mgr_NameCard : MyUIUnitBase
{
    #region Singleton

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so instance is null before this component's Start has
    /// run and after it is destroyed.
    /// </summary>
    protected static Mgr_NameCard s_instance = null;

    #endregion

    #region Field

    /// <summary>
    /// Every plate is added as a child of this object through NGUITools.AddChild.
    /// </summary>
    public GameObject ParentNameCard = null;

    /// <summary>
    /// Prefabs used outside player-kill areas; the Monster prefab is also the fallback for every
    /// other type, such as NPC, Unknow or Chat_User.
    /// </summary>
    public GameObject PrefabNameCard_Hero = null;
    public GameObject PrefabNameCard_Friend = null;
    public GameObject PrefabNameCard_User = null;
    public GameObject PrefabNameCard_Monster = null;

    /// <summary>
    /// Used when the area's IsPlayerKill is true: the hero gets PvP_Hero, and other actors get
    /// MyTeam or EnemyTeam by team index.
    /// </summary>
    public GameObject PrefabNameCard_PvP_Hero = null;
    public GameObject PrefabNameCard_PvP_MyTeam = null;
    public GameObject PrefabNameCard_PvP_Target = null;
    public GameObject PrefabNameCard_PvP_EnemyTeam = null;

    /// <summary>
    /// Single-slot plates: a new target replaces the plate in its slot instead of adding one, and a
    /// slot is null when nothing is shown.
    /// </summary>
    private View_NameCard m_HeroNameCard = null;
    private View_NameCard m_ActionTargetNameCard = null;
    private View_NameCard m_CurrentTargetNameCard = null;

    /// <summary>
    /// Making a friend plate destroys any user plate for the same object. The user path checks only
    /// its own list, so callers such as CheckAttachActor and Refresh_UserNameCard skip friends
    /// themselves.
    /// </summary>
    private ArrayList FriendNameCards = new ArrayList();
    private ArrayList UserNameCards = new ArrayList();

    #endregion

    public static Mgr_NameCard instance
    {
        get { return s_instance; }
    }

    public bool IsExistHeroNameCard
    {
        get { return m_HeroNameCard != null; }
    }

    protected override void Start()
    {
        base.Start();
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    /// <summary>
    /// Rebuilds friend plates from scratch: all of them are destroyed, then one is made for each
    /// admitted friend in the avatar-sorted list whose actor object exists in the scene.
    /// </summary>
    public void Refresh_FriendNameCard()
    {
        Clear_FriendNameCard();

        // In test mode the list stays empty after clearing.
        if (NGUI_Main.IsTest)
        {
            return;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CFriendIterator rIterator = rLand.FriendInventory.Iterator(FRIEND_SORT_TYPE.FST_AVATAR);
        foreach (CClientFriend rFriend in rIterator.FriendList)
        {
            CreateNameCard_Friend(rFriend);
        }
    }

    private void Clear_FriendNameCard()
    {
        // Unity defers Destroy to the end of the frame, but the list is cleared at once, so later
        // lookups never find the old plates.
        foreach (View_NameCard rNameCard in FriendNameCards)
        {
            GameObject.Destroy(rNameCard.gameObject);
        }

        FriendNameCards.Clear();
    }

    private void RemoveFriendNameCard(GameObject targetObject)
    {
        // Only player actors are searched; any other actor type returns without scanning.
        GameActor.ActorType eType = UIHelper.GetGameActorType(targetObject);
        if (eType != GameActor.ActorType.Type_Player)
        {
            return;
        }

        foreach (View_NameCard rNameCard in FriendNameCards)
        {
            if (rNameCard.TargetObject == targetObject)
            {
                // The break right after Remove must stay, because ArrayList's enumerator throws if
                // the foreach goes on over a changed list.
                FriendNameCards.Remove(rNameCard);
                if (rNameCard != null)
                {
                    GameObject.Destroy(rNameCard.gameObject);
                }
                break;
            }
        }
    }

    private bool IsExistFriendNameCard(GameObject targetObject)
    {
        foreach (View_NameCard rNameCard in FriendNameCards)
        {
            if (rNameCard.TargetObject == targetObject)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Public entry that accepts only friends in the FS_ADMIT state whose actor object can be
    /// found; the lookup fills rFriendObject through its ref argument.
    /// </summary>
    public void CreateNameCard_Friend(CClientFriend rFriend)
    {
        GameObject rFriendObject = null;
        if (rFriend.StateType == FRIEND_STATE_TYPE.FS_ADMIT
            && CSnapshotRule.LookUpGameActorObject(rFriend.TargetIdentity, ref rFriendObject))
        {
            CreateNameCard_Friend(rFriendObject);
        }
    }

    private void CreateNameCard_Friend(GameObject rFriendObject)
    {
        // A friend plate that already follows this object is kept, and a user plate for it is
        // destroyed so the player does not carry two plates.
        if (IsExistFriendNameCard(rFriendObject))
        {
            return;
        }

        if (IsExistUserNameCard(rFriendObject))
        {
            RemoveUserNameCard(rFriendObject);
        }

        View_NameCard rNameCard = null;
        // A fresh null slot makes the single-slot checks do nothing. The slot stays null in test
        // mode or when no prefab fits, and then nothing is added.
        CreateNameCard_NormalNamecard(View_NameCard.Type.Friend, rFriendObject, ref rNameCard);
        if (rNameCard != null)
        {
            FriendNameCards.Add(rNameCard);
        }
    }

    public void CheckAttachActor(CSimulationIdentity idActor)
    {
        // 사람 액터가 등록되었을때만 검사한다.
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        // Only friend inventory membership decides the list; the identity's actor type is not
        // checked here.
        if (rLand.FriendInventory.IsExistFriend(idActor))
        {
            GameObject rFriendObject = null;
            if (CSnapshotRule.LookUpGameActorObject(idActor, ref rFriendObject))
            {
                CreateNameCard_Friend(rFriendObject);
            }
        }
        else
        {
            CreateNameCard_User(idActor);
        }
    }

    /// <summary>
    /// Tries the friend list, then the user list, then the target slots through Remove. Nothing
    /// happens when the actor object can no longer be looked up, and the hero plate is never
    /// removed by any of these paths.
    /// </summary>
    public void DetachActor(CSimulationIdentity idActor)
    {
        GameObject actorObject = null;
        if (CSnapshotRule.LookUpGameActorObject(idActor, ref actorObject))
        {
            if (IsExistFriendNameCard(actorObject))
            {
                RemoveFriendNameCard(actorObject);
            }
            else if (IsExistUserNameCard(actorObject))
            {
                RemoveUserNameCard(actorObject);
            }
            else
            {
                Remove(actorObject);
            }
        }
    }

    /// <summary>
    /// Creates or replaces the plate held in rNameCard. It returns early if that plate already
    /// follows targetObject, otherwise it destroys the old plate first. The caller's slot is only
    /// reassigned when a new plate is created or no prefab fits, so in test mode it keeps pointing
    /// at the destroyed plate.
    /// </summary>
    private void CreateNameCard_NormalNamecard(View_NameCard.Type eType, GameObject targetObject, ref View_NameCard rNameCard)
    {
        // The same target already in this slot keeps its existing plate, so repeated calls do not
        // rebuild it.
        if (IsTargetNameCard(targetObject, rNameCard) == true) return;
        if (rNameCard != null)
        {
            GameObject.Destroy(rNameCard.gameObject);
        }

        if (NGUI_Main.IsTest)
        {
            return;
        }

        GameObject rPrefab = null;

        CClientArea rArea = CClientSimulationComponent.Instance.Area;
        // A missing area counts as non-PvP, so the normal prefab set is used.
        if (rArea == null || rArea.IsPlayerKill == false)
        {
            switch (eType)
            {
                case View_NameCard.Type.Hero: rPrefab = PrefabNameCard_Hero; break;
                case View_NameCard.Type.Friend: rPrefab = PrefabNameCard_Friend; break;
                case View_NameCard.Type.User: rPrefab = PrefabNameCard_User; break;
                default: rPrefab = PrefabNameCard_Monster; break;
            }
        }
        else
        {
            if (eType == View_NameCard.Type.Hero)
            {
                rPrefab = PrefabNameCard_PvP_Hero;
            }
            else
            {
                // PvP

                CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
                CDebugRule.Assert("CreateNameCard_NormalNamecard() : rHero == null", (rHero != null));

                GameActor actor = targetObject.GetComponent<GameActor>();
                CDebugRule.Assert("CreateNameCard_NormalNamecard() : Actor == null", (actor != null));

                // An actor without a simulation actor leaves rPrefab null, and no plate is made.
                if (actor.SimulActor != null)
                {
                    // Team index 0 counts as no team, so a hero on team 0 sees everyone as an
                    // enemy. Example: hero team 2 with actor team 2 gives MyTeam, and actor team 1
                    // gives EnemyTeam.
                    if (rHero.TeamIndex == 0 || rHero.TeamIndex != actor.SimulActor.TeamIndex)
                    {
                        rPrefab = PrefabNameCard_PvP_EnemyTeam;
                    }
                    else if (rHero.TeamIndex != 0 && rHero.TeamIndex == actor.SimulActor.TeamIndex)
                    {
                        rPrefab = PrefabNameCard_PvP_MyTeam;
                    }
                }
            }
        }

        // The old plate was already destroyed above, so the slot is cleared here so that callers
        // see null rather than a dead plate.
        if (rPrefab == null)
        {
            rNameCard = null;
            return;
        }
        GameObject rGameObject = NGUITools.AddChild(ParentNameCard, rPrefab);
        if (!NGUI_Main.IsTest)
        {
            Vector3 vPos = rGameObject.transform.localPosition;
            vPos.x -= 2000.0f;
            if (eType == View_NameCard.Type.Hero)
            {
                Base_ObjectFollowUI comp = rGameObject.GetComponent<Base_ObjectFollowUI>();
                CDebugRule.Assert(string.Empty, comp);
                // Only the hero plate ignores the target's Z position while following.
                comp.IncludeZPosition = false;
            }

            rGameObject.transform.localPosition = vPos;
        }

        // Set only stores type and target; the name and gauges are filled on the plate's next
        // Update.
        rNameCard = rGameObject.GetComponent<View_NameCard>();
        rNameCard.Set(eType, targetObject);
    }

    private void CreateNameCard_CurrentTargetNamecard(View_NameCard.Type eType, GameObject targetObject)
    {
        CreateNameCard_NormalNamecard(eType, targetObject, ref m_CurrentTargetNameCard);
    }

    private void CreateNameCard_ActionTargetNamecard(View_NameCard.Type eType, GameObject targetObject)
    {
        // Only monster plates can take the action-target slot; other types are ignored.
        if (eType != View_NameCard.Type.Monster) return;

        CreateNameCard_NormalNamecard(eType, targetObject, ref m_ActionTargetNameCard);
    }

    public void CreateNameCard_Hero(GameObject targetObject)
    {
		CreateNameCard_NormalNamecard(View_NameCard.Type.Hero, targetObject, ref m_HeroNameCard);
    }

    /// <summary>
    /// The action-target and current-target slots are independent, so the same monster can have a
    /// plate in each.
    /// </summary>
    public void CreateNameCard_Mob(GameObject targetObject, bool bActionTarget)
    {
        if (bActionTarget)
        {
            CreateNameCard_ActionTargetNamecard(View_NameCard.Type.Monster, targetObject);
        }
        else
        {
            CreateNameCard_CurrentTargetNamecard(View_NameCard.Type.Monster, targetObject);
        }
    }

    /// <summary>
    /// Receives the plate's own GameObject, not the actor's, and removes whatever plate follows
    /// that plate's target.
    /// </summary>
    private void OnTimeOver(GameObject uiObject)
    {
        View_NameCard script = uiObject.GetComponent<View_NameCard>();
        Remove(script.TargetObject);
    }

    /// <summary>
    /// Returns after the first slot that matches, so a target held in both slots loses only its
    /// action-target plate per call. When neither slot matches, both the friend and the user lists
    /// are tried; the hero plate is never removed here.
    /// </summary>
    public void Remove(GameObject target)
    {
        if (IsTargetNameCard(target, m_ActionTargetNameCard))
        {
            GameObject.Destroy(m_ActionTargetNameCard.gameObject);
            m_ActionTargetNameCard = null;

            return;
        }

        if (IsTargetNameCard(target, m_CurrentTargetNameCard))
        {
            GameObject.Destroy(m_CurrentTargetNameCard.gameObject);
            m_CurrentTargetNameCard = null;

            return;
        }

        RemoveFriendNameCard(target);
        RemoveUserNameCard(target);
    }

    /// <summary>
    /// Searches in a fixed order: hero, action target, current target, friends, users. The first
    /// plate that follows target wins.
    /// </summary>
    private bool LookupNameCard(GameObject target, ref View_NameCard rNameCard)
    {
        if (IsTargetNameCard(target, m_HeroNameCard))
        {
            rNameCard = m_HeroNameCard;
            return true;
        }
        if (IsTargetNameCard(target, m_ActionTargetNameCard))
        {
            rNameCard = m_ActionTargetNameCard;
            return true;
        }
        if (IsTargetNameCard(target, m_CurrentTargetNameCard))
        {
            rNameCard = m_CurrentTargetNameCard;
            return true;
        }
        if (LookupFriendNameCard(target, ref rNameCard))
        {
            return true;
        }
        if (LookupUserNameCard(target, ref rNameCard))
        {
            return true;
        }
        return false;
    }

    private bool LookupFriendNameCard(GameObject target, ref View_NameCard rNameCard)
    {
        // Non-player actors return false without scanning the list.
        GameActor.ActorType eType = UIHelper.GetGameActorType(target);
        if (eType != GameActor.ActorType.Type_Player)
        {
            return false;
        }

        foreach (View_NameCard rFriend in FriendNameCards)
        {
            if (rFriend.TargetObject == target)
            {
                rNameCard = rFriend;
                return true;
            }
        }
        return false;
    }

    private bool LookupUserNameCard(GameObject target, ref View_NameCard rNameCard)
    {
        GameActor.ActorType eType = UIHelper.GetGameActorType(target);
        if (eType != GameActor.ActorType.Type_Player)
        {
            return false;
        }

        foreach (View_NameCard rActor in UserNameCards)
        {
            if (rActor.TargetObject == target)
            {
                rNameCard = rActor;
                return true;
            }
        }
        return false;
    }

    public void Remove_ActionTarget()
    {
        if (m_ActionTargetNameCard != null)
        {
            GameObject.Destroy(m_ActionTargetNameCard.gameObject);
            m_ActionTargetNameCard = null;
        }
    }

    public void Remove_CurrentTarget()
    {
        if (m_CurrentTargetNameCard != null)
        {
            GameObject.Destroy(m_CurrentTargetNameCard.gameObject);
            m_CurrentTargetNameCard = null;
        }
    }

    /// <summary>
    /// The identity overload looks only at the two target slots, never at the friend, user or hero
    /// plates.
    /// </summary>
    public void Remove(CSimulationIdentity idTarget)
    {
        if (IsTargetNameCard(idTarget, m_ActionTargetNameCard))
        {
            GameObject.Destroy(m_ActionTargetNameCard.gameObject);
            m_ActionTargetNameCard = null;

            return;
        }

        if (IsTargetNameCard(idTarget, m_CurrentTargetNameCard))
        {
            GameObject.Destroy(m_CurrentTargetNameCard.gameObject);
            m_CurrentTargetNameCard = null;

            return;
        }
    }

    /// <summary>
    /// Compares the identity with SimulActor.Self of the actor the plate follows; a plate with no
    /// target object never matches.
    /// </summary>
    private bool IsTargetNameCard(CSimulationIdentity idTarget, View_NameCard nameCard)
    {
        if (nameCard != null && nameCard.TargetObject != null)
        {
            GameActor rActor = nameCard.TargetObject.GetComponent<GameActor>();
            if (idTarget == rActor.SimulActor.Self)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A null plate never matches, even when target is null.
    /// </summary>
    private bool IsTargetNameCard(GameObject target, View_NameCard nameCard)
    {
        return (nameCard != null && nameCard.TargetObject == target);
    }

    /// <summary>
    /// Flags every plate, user plates included, to redraw HP and icons on its next Update.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (m_HeroNameCard != null)
        {
            m_HeroNameCard.Refresh();
        }

        if (m_ActionTargetNameCard != null)
        {
            m_ActionTargetNameCard.Refresh();
        }

        if (m_CurrentTargetNameCard != null)
        {
            m_CurrentTargetNameCard.Refresh();
        }

        foreach (View_NameCard rNameCard in FriendNameCards)
        {
            rNameCard.Refresh();
        }

        foreach (View_NameCard rNameCard in UserNameCards)
        {
            rNameCard.Refresh();
        }
    }

    /// <summary>
    /// Refreshes only the one plate found for this avatar; nothing happens when its object or plate
    /// is missing.
    /// </summary>
    public void Refresh(CSimulationIdentity idAvatar)
    {
        GameObject rFormalTarget = null;
        if (!CSnapshotRule.LookUpGameActorObject(idAvatar, ref rFormalTarget))
        {
            return;
        }

        View_NameCard rNameCard = null;
        if (LookupNameCard(rFormalTarget, ref rNameCard))
        {
            rNameCard.Refresh();
        }
    }

    /// <summary>
    /// Unlike Refresh, the plate's RefreshHp redraws the gauge immediately; failed lookups are only
    /// logged at debug level.
    /// </summary>
    public void RefreshHp(CClientActor rAvatar)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "RefreshHp : " + rAvatar.Name);

        GameObject rFormalTarget = null;
        if (!CSnapshotRule.LookUpGameActorObject(rAvatar.Self, ref rFormalTarget))
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "Error LookUpGameActorObject : " + rAvatar.Name);
            return;
        }

        View_NameCard rNameCard = null;
        bool bRes = LookupNameCard(rFormalTarget, ref rNameCard);
        if (bRes)
        {
            rNameCard.RefreshHp();
        }
        else
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "Error LookupNameCard : " + rAvatar.Name);
        }
    }

    /// <summary>
    /// Only flags the icons; the plate rebuilds them on its next Update.
    /// </summary>
    public void RefreshIcon(CClientActor rAvatar)
    {
        GameObject rFormalTarget = null;
        if (!CSnapshotRule.LookUpGameActorObject(rAvatar.Self, ref rFormalTarget))
        {
            return;
        }

        View_NameCard rNameCard = null;
        if (LookupNameCard(rFormalTarget, ref rNameCard))
        {
            rNameCard.RefreshIcon();
        }
    }

    /// <summary>
    /// Makes each plate rerun SetData_impl on its next Update, rereading name and HP. User plates
    /// are not included in this loop.
    /// </summary>
    public void Reset()
    {
        if (m_HeroNameCard != null)
        {
            m_HeroNameCard.Reset();
        }

        if (m_ActionTargetNameCard != null)
        {
            m_ActionTargetNameCard.Reset();
        }

        if (m_CurrentTargetNameCard != null)
        {
            m_CurrentTargetNameCard.Reset();
        }

        foreach (View_NameCard rNameCard in FriendNameCards)
        {
            rNameCard.Reset();
        }
    }




    # region User

    /// <summary>
    /// Rebuilds user plates from the full actor list. Only avatars other than the hero that exist
    /// in the scene and have no friend or user plate get one.
    /// </summary>
    public void Refresh_UserNameCard()
    {
        Clear_UserNameCard();

        if (NGUI_Main.IsTest)
        {
            return;
        }

        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;

        // 엘리베이터 버그때문에 일단 액터리스트를 돌면서 확인한다.
        CActorIterator rIterator = CClientSimulationComponent.Instance.ActorManager.Iterator();
        GameObject targetObject = null;
        foreach (CClientActor rActor in rIterator.ActorList)
        {
            if (rActor.Self.Type != SOB_TYPE.AVATAR)
            {
                continue;
            }
            if (rHero.Self.IsSame(rActor.Self))
            {
                continue;
            }
            if (!CSnapshotRule.LookUpGameActorObject(rActor.Self, ref targetObject))
            {
                continue;
            }
            if (IsExistFriendNameCard(targetObject))
            {
                continue;
            }
            // The list is empty after clearing, but this check still stops a second plate when one
            // object is reached twice in the loop.
            if (IsExistUserNameCard(targetObject))
            {
                continue;
            }

            CreateNameCard_User(rActor.Self);
        }
    }

    private void Clear_UserNameCard()
    {
        foreach (View_NameCard rNameCard in UserNameCards)
        {
            GameObject.Destroy(rNameCard.gameObject);
        }

        UserNameCards.Clear();
    }

    private void RemoveUserNameCard(GameObject targetObject)
    {
        // Same rules as RemoveFriendNameCard: only player actors are searched, and the loop breaks
        // right after Remove.
        GameActor.ActorType eType = UIHelper.GetGameActorType(targetObject);
        if (eType != GameActor.ActorType.Type_Player)
        {
            return;
        }

        foreach (View_NameCard rNameCard in UserNameCards)
        {
            if (rNameCard.TargetObject == targetObject)
            {
                UserNameCards.Remove(rNameCard);
                GameObject.Destroy(rNameCard.gameObject);
                break;
            }
        }
    }

    private bool IsExistUserNameCard(GameObject targetObject)
    {
        foreach (View_NameCard rNameCard in UserNameCards)
        {
            if (rNameCard.TargetObject == targetObject)
            {
                return true;
            }
        }
        return false;
    }

    public void CreateNameCard_User(CSimulationIdentity idActor)
    {
        GameObject rUserObject = null;
        // No plate is made when the identity has no GameObject in the scene.
        if (CSnapshotRule.LookUpGameActorObject(idActor, ref rUserObject))
        {
            CreateNameCard_User(rUserObject);
        }
    }

    private void CreateNameCard_User(GameObject rUserObject)
    {
        if (IsExistUserNameCard(rUserObject))
        {
            return;
        }

        View_NameCard rNameCard = null;
        CreateNameCard_NormalNamecard(View_NameCard.Type.User, rUserObject, ref rNameCard);
        if (rNameCard != null)
        {
            UserNameCards.Add(rNameCard);
        }
    }

    #endregion
}
