/*
 * Plays a recruitment card effect for one hero. Show spawns the effect prefab under posEffect,
 * reads the hero identity from UserData, and builds that hero's model under a marker child found
 * inside the effect. Update polls each frame until the model's parts finish loading, then fits it
 * to the marker, plays idle, starts the effect's UI animation and a sound. When that animation
 * ends, the dialog closes and opens hero info for the same identity. Hide destroys both spawned
 * objects and refreshes the inventory.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class Dlg_RecruitCardEffect : Dlg_HaveHeroUI_Background
{
	private const string animationName = "card_gamble_random";

	public GameObject prefabEffect;

	public GameObject posEffect;

	/// <summary>
	/// Set by CreateHero and cleared by Update once the loaded model is set up, so that setup runs
	/// once per created hero.
	/// </summary>
	private bool bHeroObjectLoad;

	private GameObject heroObject;

	private CSimulationIdentity m_idHero;

	private AnimationAgent aniAgent;

	private GameObject effectObj;

	private GameObject posHero;

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void Show()
	{
		base.Show();
		CreateEffect(prefabEffect);
		m_idHero = (CSimulationIdentity)UserData;
		CClientLand rLand = SimulationComponent.Land;
		CClientAvatar rAvatar = null;
		// An identity missing from the avatar inventory closes the dialog at once, and no hero
		// model is built.
		if ((rLand.AvatarInventory.LookupContent(m_idHero, out rAvatar)))
		{
			CreateHero(rAvatar);
		}
		else
		{
			Close();
		}
	}

	public override void Hide()
	{
		base.Hide();
		Clear();
		DlgMgr.instance.RefreshInventory();
	}

	protected override void Update()
	{
		base.Update();
		if (bHeroObjectLoad)
		{
			var actor = heroObject.GetComponent<GameActor>();
			if (actor.AllPartsLoadEnd)
			{
				NGUITools.SetLayer(heroObject, posHero.layer);
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one;
				heroObject.transform.localRotation = Quaternion.identity;

				// Ani_Idle
				var aniAgent = heroObject.GetComponentInChildren<AnimationAgent>();
				aniAgent.Animation_Play(AniType.IDLE);

				bHeroObjectLoad = false;

				Start_Ani();

				ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/RandomChoice");
			}
		}
	}

	private void CreateEffect(GameObject prefabEffect)
	{
		// Destroys any earlier hero and effect first, so a repeated Show does not stack effects.
		Clear();

		effectObj = NGUITools.AddChild_PrefabBase(posEffect, prefabEffect);

		aniAgent = effectObj.GetComponent<AnimationAgent>();

		if (aniAgent != null)
		{
			// AnimationEnd is the only path that closes the dialog and opens hero info after the
			// effect.
			aniAgent.animationEndDelegate = AnimationEnd;
		}

		CCustomID customID = effectObj.GetComponentInChildren<CCustomID>();
		CDebugRule.Assert(string.Empty, customID != null);

		//append models
		posHero = customID.gameObject;
	} //private void CreateEffect( GameObject prefabEffect )

	private void Start_Ani()
	{
		string aniName = animationName;
		aniAgent.UIAnimation_Play(aniName);
		CDebugRule.Log(LOG_TYPE.DEBUG, "Start_Ani() : " + aniName);
	}

	private void Clear()
	{
		if (heroObject != null)
		{
			Destroy(heroObject);
		}

		if (effectObj != null)
		{
			Destroy(effectObj);
			effectObj = null;
		}
	}

	private void AnimationEnd(string aniName)
	{
		// An end callback that arrives after the dialog was hidden is ignored, so it neither
		// closes nor opens hero info a second time.
		if (IsShow == false)
		{
			return;
		}

		Close();
		UIOpenHelper.OpneHeroSelect_Info(m_idHero);
	}

	private void CreateHero(CClientAvatar rAvatar)
	{
		heroObject = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
		CDebugRule.Assert(string.Empty, heroObject != null);

		// Only the parent is set here; local position, scale and rotation are reset in Update
		// after all parts have loaded.
		heroObject.transform.parent = posHero.transform;

		bHeroObjectLoad = true;
	}
} //public class Dlg_RecruitCardEffect : Dlg_HaveHeroUI_Background
