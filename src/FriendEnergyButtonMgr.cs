/*
 * Shows either the hero button group or the friend button group, with one child inside the group
 * chosen by the button type. Npc hides both groups. SetType stores the type first, so
 * IsCanSendKakaoMessage reflects it at once. That property is true only for Normal.
 */
using UnityEngine;

public class FriendEnergyButtonMgr : MonoBehaviour {

    public enum KAKAO_BUTTON_TYPE
    {
        /// <summary>
        /// The values start at 1, so the field's default of 0 matches no member and
        /// IsCanSendKakaoMessage is false until SetType runs.
        /// </summary>
        Normal = 1,
        Cant,
        Already,
        Hero_On,
        Hero_Off,
        Npc,
    }

    public GameObject HeroButton;
    public GameObject HeroButton_On;
    public GameObject HeroButton_Off;

    public GameObject FriendButton;
    public GameObject FriendButton_Normal;
    public GameObject FriendButton_Cant;
    public GameObject FriendButton_Already;

    private KAKAO_BUTTON_TYPE m_eKaKaoButtonType;
    public bool IsCanSendKakaoMessage { get { return (m_eKaKaoButtonType == KAKAO_BUTTON_TYPE.Normal); } }
	
    // Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// This toggles the whole manager object, not a single group.
    /// </summary>
    public void SetShow(bool bShow)
    {
        NGUITools.SetActive(this.gameObject, bShow);
    }

    public void SetType(KAKAO_BUTTON_TYPE eBtnType)
    {
        m_eKaKaoButtonType = eBtnType;

        if (eBtnType == KAKAO_BUTTON_TYPE.Npc)
        {
            NGUITools.SetActive(HeroButton, false);
            NGUITools.SetActive(FriendButton, false);
        }
        else if(eBtnType == KAKAO_BUTTON_TYPE.Hero_On || eBtnType == KAKAO_BUTTON_TYPE.Hero_Off)
        {
            // Both hero types show the hero group with only the child matching the type shown.
            NGUITools.SetActive(HeroButton, true);
            NGUITools.SetActive(FriendButton, false);

            // The hero children are not null-checked, unlike the friend children.
            NGUITools.SetActive(HeroButton_On, eBtnType == KAKAO_BUTTON_TYPE.Hero_On);
            NGUITools.SetActive(HeroButton_Off, eBtnType == KAKAO_BUTTON_TYPE.Hero_Off);
        }
        else
        {
            // The friend group itself is activated here.
            NGUITools.SetActive(HeroButton, false);
            NGUITools.SetActive(FriendButton, true);

            // All flags start false and the switch sets at most one of them, so at most one friend
            // child stays active.
            bool isShowNormal = false, isShowCant = false, isShowAlready = false;
            switch(eBtnType)
            {
                case KAKAO_BUTTON_TYPE.Normal:
                    isShowNormal = true;
                    break;
                case KAKAO_BUTTON_TYPE.Cant:
                    isShowCant = true;
                    break;
                case KAKAO_BUTTON_TYPE.Already:
                    isShowAlready = true;
                    break;
            }

            // An unassigned friend child is skipped.
            if (FriendButton_Normal != null)
                SetButtonAlpha(FriendButton_Normal, isShowNormal);

            if (FriendButton_Cant != null)
                SetButtonAlpha(FriendButton_Cant, isShowCant);

            if (FriendButton_Already != null)
                SetButtonAlpha(FriendButton_Already, isShowAlready);
        }
    }

    /// <summary>
    /// This sets the object's active state and touches no alpha value.
    /// </summary>
    private void SetButtonAlpha(GameObject sprite, bool bShow)
    {
        NGUITools.SetActive(sprite, bShow);
    }

}
