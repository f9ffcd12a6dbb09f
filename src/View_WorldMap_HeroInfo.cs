/*
 * Shows the selected hero's 3D model, name, level and work state in a sliding panel, with the camp
 * and arena buttons shown only on the map view. The first Show after a Hide builds the hero and
 * plays the opening tween. The model is created at once but is only positioned and set idle in
 * Update, once all its parts have loaded. Stepping to another hero rebuilds the panel and notifies
 * eventObject through eventFunction.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;
using ION.Share;

public class View_WorldMap_HeroInfo : MonoBehaviour 
{
    public GameObject posHero;
    public UILabel textName;
    public UILabel textLv;

    public GameObject btn_FieldCamp;
    public GameObject btn_Arena;

    public TweenPosition Opener;
    public WorldMap_HeroWorkState heroWorkState;

    public GameObject eventObject;
    public string eventFunction;

    bool m_bShow = false;
    bool bHeroObjectLoad = false;
    GameObject heroObject = null;

    public void Show(UI_UNIT_ID eType)
    {
        switch (eType)
        {
            case UI_UNIT_ID.View_WorldMap_Map:
                NGUITools.SetActive(btn_FieldCamp, true);
                NGUITools.SetActive(btn_Arena, true);
                break;
            default:
                NGUITools.SetActive(btn_FieldCamp, false);
                NGUITools.SetActive(btn_Arena, false);
                break;
        }

        // Later Show calls only switch the buttons; the hero is rebuilt only after Hide resets
        // m_bShow.
        if (m_bShow)
            return;

        m_bShow = true;

        Init();
    }

    public void Hide()
    {
        Opener.ResetForce();
        m_bShow = false;
    }

    void Init()
    {
        SetHero();

        // Resetting first makes the open tween replay from its start.
        Opener.Reset();
        Opener.Play(true);
    }

    void SetHero()
    {
        // Test mode builds no hero.
        if (NGUI_Main.IsTest)
            return;
        
        CClientAvatar rAvatar = HeroFaceView.Hero;
        if (null == rAvatar)
        {
            CDebugRule.Error();
            return;
        }
            
        // The previous model is destroyed before a new one takes its place.
        ClearHero();
        CreateHero(rAvatar);

        SetDescription(rAvatar);
        
        if (null != heroWorkState)
        {    
            heroWorkState.SetData(rAvatar);
        }
    }

    void Update()
    {
        // Polls every frame until the model finishes loading; only then are the layer, transform
        // and idle animation applied, and only once.
        if (bHeroObjectLoad)
        {
            GameActor rActor = heroObject.GetComponent<GameActor>();
            if (rActor.AllPartsLoadEnd)
            {
                NGUITools.SetLayer(heroObject, posHero.layer);
                heroObject.transform.localPosition = Vector3.zero;
                heroObject.transform.localScale = Vector3.one;
                heroObject.transform.localRotation = Quaternion.identity;

                AnimationAgent ani = heroObject.GetComponentInChildren<AnimationAgent>();
                ani.Animation_Play(AniType.IDLE);

                bHeroObjectLoad = false;
            }
        }
    }

    void CreateHero(CClientAvatar rAvatar)
    {
        heroObject = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
        // Parented now, but the local transform is reset only when loading ends in Update.
        heroObject.transform.parent = posHero.transform;
        bHeroObjectLoad = true;
    }

    void ClearHero()
    {
        if (null != heroObject)
        {
            Destroy(heroObject);
        }
        heroObject = null;
    }

    void SetDescription(CClientAvatar rAvatar)
    {
        textName.text = UIHelper.GetAvatarName(rAvatar);
        // Level 12 shows "Lv. 12".
        textLv.text = string.Format("Lv. {0}", rAvatar.Level);
    }

	void OnClick_Left()
	{
        // The panel refreshes and the listener is told only when HeroFaceView reports that the
        // selection changed.
        if (HeroFaceView.OnClick_Left())
	    {
            SetHero();
            if (eventObject != null && !string.IsNullOrEmpty(eventFunction))
            { 
                eventObject.SendMessage(eventFunction, null, SendMessageOptions.DontRequireReceiver);
            }
	    }
	}
	
	void OnClick_Right()
	{
        if (HeroFaceView.OnClick_Right())
	    {
            SetHero();
            if (eventObject != null && !string.IsNullOrEmpty(eventFunction))
            { 
                eventObject.SendMessage(eventFunction, null, SendMessageOptions.DontRequireReceiver);
            }
	    }
	}
}
