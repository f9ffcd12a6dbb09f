/*
 * Base name plate bound to one actor's GameObject through a Base_ObjectFollowUI, which holds the
 * target. Work is deferred through three flags read in Update: m_bSet reruns SetData_impl to fill
 * the name and HP gauge, m_bRefreshHp redraws the HP gauge, and m_bRefreshIcon calls the
 * overridable RefreshIcon_impl. Set, Reset, Refresh, RefreshIcon and Show only raise flags, so the
 * plate changes on its next Update, and each flag is cleared once it has been acted on.
 */
using System;
using UnityEngine;

using ION.Rule;
using ION.Simulation;

public class View_NameCard : MyUIUnitBase
{
    public enum Type
    {
        Unknow = 0,
        Hero,
        User,
        NPC,
        Monster,
        Friend,
        Chat_User,
    }

	#region Field

	public UILabel TextName = null;
	public UISlider GaugeHP = null;
    public Base_ObjectFollowUI followComp = null;
    public GameObject Btn_AddFriend = null;

    /// <summary>
    /// Starts false, so name and gauge are not filled until Set or Reset is called.
    /// </summary>
    bool m_bSet = false;
    bool m_bRefreshHp = false;
    bool m_bRefreshIcon = false;

	#endregion

    #region Unity

	protected override void Start()
	{
        base.Start();
        // A new plate draws HP and icons once even if no one calls Refresh.
        m_bRefreshHp = true;
        m_bRefreshIcon = true;
	}

	protected override void Update()
	{
        base.Update();
        if (m_bSet == true)
        {
            // SetData_impl runs before RefreshHp in the same frame, so when HP is also flagged,
            // the unclamped gauge it writes is replaced by the clamped one.
            SetData_impl();
            m_bSet = false;
        }

        if (m_bRefreshHp == true)
        {
            RefreshHp();
            m_bRefreshHp = false;
        }

        if (m_bRefreshIcon == true)
        {
            RefreshIcon_impl();
            m_bRefreshIcon = false;
        }
	}

    #endregion

	public Type TargetType { get; set; }

    /// <summary>
    /// Stored on followComp, so the plate follows the same object it reads data from; followComp
    /// has to be assigned before TargetObject is used.
    /// </summary>
    public GameObject TargetObject
    {
        get
        {
            return followComp.TargetObject;
        }
        set
        {
            followComp.TargetObject = value;
        }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

	#region Protected

    public override void Refresh()
    {
        base.Refresh();

        m_bRefreshHp = true;
        m_bRefreshIcon = true;
    }

    public void RefreshIcon()
    {
        m_bRefreshIcon = true;
    }

    public virtual void RefreshIcon_impl()
    {
    }

    public override void Show()
    {
        base.Show();

        // While a Set is pending, the HP gauge is left to SetData_impl.
        if (m_bSet == false)
        {
            m_bRefreshHp = true;
        }
    }

    public void Reset()
    {
        m_bSet = true;
    }

    protected virtual void SetData_impl()
	{
        // A missing target or GameActor leaves the labels unchanged. Hero plates show the local
        // nickname, user and friend plates show a fixed string for guest avatars and the avatar's
        // nickname otherwise, and all other types use the simulation actor's nickname.
        if (TargetObject == null)
        {
            return;
        }

        GameActor actor = TargetObject.GetComponent<GameActor>();
        if (actor == null)
        {
            return;
        }

        switch (TargetType)
        {
            case Type.Hero:
            {
                TextName.text = UIHelper.GetNickName();
            }
            break;

            case Type.User:
            case Type.Friend:
            {
                CClientAvatar rAvatar = actor.SimulActor as CClientAvatar;
                if (rAvatar != null)
                {
                    if (rAvatar.IsGuest)
                    {
                        TextName.text = UIHelper.STR(410100003); // [00FF00]%s[-]님의 서브캐릭터(게스트)
                    }
                    else
                    {
                        TextName.text = UIHelper.NickName(rAvatar);
                    }
                }
                else
                {
                    TextName.text = UIHelper.NickName(actor.SimulActor);
                }
            }
            break;

            default:
            {
                TextName.text = UIHelper.NickName(actor.SimulActor);
            }
            break;
        }

        if (GaugeHP != null)
        {
            // Unlike RefreshHp, the percent is not clamped here.
            GaugeHP.sliderValue = actor.SimulActor.Hp.GetPercent();
            GaugeHP.ForceUpdate();
        }

        CheckAddFriendButton();
	}

    public virtual void RefreshHp()
    {
        if (TargetObject != null)
        {
            GameActor actor = TargetObject.GetComponent<GameActor>();

            if (actor && GaugeHP != null)
            {
                // Clamped to 0..1: for example 1.2 becomes 1.0 and -0.1 becomes 0.0.
                float fPercent = Math.Min(actor.SimulActor.Hp.GetPercent(), 1.0f);
                fPercent = Math.Max(fPercent, 0.0f); // 0% 이하이면

                GaugeHP.sliderValue = fPercent;
                GaugeHP.ForceUpdate();
            }
        }
    }

	#endregion

    #region Public

    public void Set(View_NameCard.Type targetType, GameObject TargetGameActor)
    {
        TargetType = targetType;
        TargetObject = TargetGameActor;

        m_bSet = true;
    }

    void CheckAddFriendButton()
    {
        if (Btn_AddFriend != null)
        {
            NGUITools.SetActive(Btn_AddFriend, false); // 일단 보이지 않게
        }
    }

    #endregion
}
