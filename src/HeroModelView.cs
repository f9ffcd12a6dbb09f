/*
 * Shows a model of the selected hero under PositionHero. Assigning HeroID sets a refresh flag.
 * Update then calls Refresh, which destroys any old model and asks the object factory for a new
 * one. Parts load over later frames, so Update polls the actor until all parts are loaded, then
 * resets the model's layer and transform and plays the hero's idle animation.
 */
using UnityEngine;

using ION.Simulation;
using ION.Rule;

public class HeroModelView : MonoBehaviour
{
    public Transform PositionHero;
    GameObject m_HeroObject = null;
    /// <summary>
    /// True from model creation until its parts finish loading or Hide is called. While it is true,
    /// Update checks the actor every frame.
    /// </summary>
    bool bHeroObjectLoad = false;

    private bool m_bRefresh = false;
    private CSimulationIdentity m_idHero;
    public CSimulationIdentity HeroID
    {
        set
        {
            // Null is ignored. Assigning the same hero still rebuilds the model.
            if (value == null)
			{
				return;
			}

            if (m_idHero == null || !m_idHero.IsSame(value))
            {
                m_idHero = value;
            }

            m_bRefresh = true;
        }

        get { return m_idHero; }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    void Start()
    {
        if (PositionHero == null)
        {
            // Without an assigned anchor, the model is parented to this object.
            PositionHero = gameObject.transform;
        }

        if (m_bRefresh)
        {
            Refresh();
        }
    }

    void Update()
    {
        if (m_bRefresh)
        {
            Refresh();
        }

        if (bHeroObjectLoad)
        {
            GameActor actor = m_HeroObject.GetComponent<GameActor>();

            if (actor.AllPartsLoadEnd)
            {
                // The layer and local transform are set once loading ends, so the model takes the
                // anchor's layer and sits at its origin at unit scale with no rotation.
                NGUITools.SetLayer(m_HeroObject, PositionHero.gameObject.layer);
                m_HeroObject.transform.localPosition = Vector3.zero;
                m_HeroObject.transform.localScale = Vector3.one;
                m_HeroObject.transform.localRotation = Quaternion.identity;
                AnimationAgent animationAgent = m_HeroObject.GetComponentInChildren<AnimationAgent>();

                CClientLand land = SimulationComponent.Land;
                CClientAvatar currentAvatar = null;

                // If the hero left the inventory while the model was loading, an error is logged
                // and the load flag stays set, so this check repeats next frame.
                if (land.AvatarInventory.LookupContent<CClientAvatar>(m_idHero, out currentAvatar) == false)
                {
                    CDebugRule.Error();
                    return;
                }

                animationAgent.Animation_Play(UIHelper.GetAvatarAniType(currentAvatar, AniType.IDLE));
                bHeroObjectLoad = false;
            }
        }
    }

    private void Refresh()
    {
        CClientLand land = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);

        CClientAvatar avatarInfo;
        if (land.AvatarInventory.LookupContent<CClientAvatar>(m_idHero, out avatarInfo))
        {
            CreateHero(avatarInfo);
        }

        // Cleared even when the hero is not found, in which case the previous model is left in
        // place.
        m_bRefresh = false;
    }

    private void CreateHero(CClientAvatar rAvatar)
    {
        Clear();

        m_HeroObject =  GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);

        CDebugRule.Assert(string.Empty, m_HeroObject != null);

        m_HeroObject.transform.parent = PositionHero;
        bHeroObjectLoad = true;
    }

    private void Clear()
    {
        if (m_HeroObject != null)
        {
            Destroy(m_HeroObject);
            m_HeroObject = null;
        }
    }

    public void Hide()
    {
        Clear();
        // Clearing the flag stops Update from polling an actor on the model that was just
        // destroyed.
        bHeroObjectLoad = false;
    }
}
