/*
 * Spawns a character model under posHero and, once it has finished loading, moves it to the UI
 * layer, resets its local transform and plays aniType. SetNpc and SetHero record KindIndex, then
 * either turn the kind into a figure index through table lookups or pass a client avatar straight
 * on. CreateHero destroys any earlier model, creates the new one under posHero and raises
 * bHeroObjectLoad. Update then polls the model every frame until it reports loaded, and finishes
 * the placement once.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;

public class HeroModel_KindIndex : MonoBehaviour
{
	public GameObject	posHero;
	GameObject			heroObject;
	public GameObject	EmptyHero;

	bool				bHeroObjectLoad = false;

	public ION.Rule.AniType			aniType = ION.Rule.AniType.TALK;

	public uint KindIndex
	{
		get; set;
    }

	// Update is called once per frame
	void Update () 
	{
		// The flag is raised only by CreateHero and cleared here or by Clear, so the placement
		// below runs once for each created model.
		if ( bHeroObjectLoad )
		{
			// A model with a GameActor reports completion through AllPartsLoadEnd. Any other model
			// must carry a LoadEnd component instead.
			GameActor	actor = heroObject.GetComponent<GameActor>();
			if ( actor != null )
			{
				if ( actor.AllPartsLoadEnd )
				{
					bHeroObjectLoad = false;
				}
			}
			else 
			{
				LoadEnd		loadEnd = heroObject.GetComponent<LoadEnd>();
				CDebugRule.Assert("", loadEnd != null);
				if ( loadEnd.IsLoadEnd )
				{
					bHeroObjectLoad = false;
				}
			}

			// This waits until loading has ended, so that child parts already attached are moved
			// to the UI layer along with the root.
			if ( bHeroObjectLoad == false )
			{
				NGUITools.SetLayer(heroObject, NGUI_Main.Layer);

				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one;
				heroObject.transform.localRotation = Quaternion.identity;

				AnimationAgent	ani = heroObject.GetComponentInChildren<AnimationAgent>();
				ani.Animation_Play(aniType);
			}
		}
	}

	public void SetNpc(uint idxKind)
	{
		this.KindIndex = idxKind;
		uint nFigure = UITableHelper.instance.GetFigureIndex_Mob(idxKind);
		CDebugRule.Assert("idxFigure error!!! SetNpc() KindIndex : " + idxKind, nFigure != 0);
		// A zero figure index counts as a failed lookup. Nothing is created and any previous model
		// stays in place.
		if ( nFigure != 0 )
		{
			CreateHero(nFigure);
		}
	}

	public void SetHero(uint idxKind)
	{
		this.KindIndex = idxKind;
		uint nFigure = UITableHelper.instance.GetFigureIndex( idxKind );
		CDebugRule.Assert("idxFigure error!!! SetHero() KindIndex : " + idxKind, nFigure != 0);
		if ( nFigure != 0 )
		{
			CreateHero(nFigure);
		}
	}

	/// <summary>
	/// KindIndex comes from the caller here, not from the avatar as in the overload below.
	/// </summary>
	public void SetHero( uint idxKind, CClientAvatar rAvatar)
	{
		this.KindIndex = idxKind;
		CreateHero(rAvatar);
	}

	public void SetHero( CClientAvatar rAvatar )
	{
		this.KindIndex = rAvatar.KindIndex;
		CreateHero(rAvatar);
	}

	void CreateHero(CClientAvatar rAvatar)
	{
		Clear();

		CDebugRule.Assert("", heroObject == null);
		heroObject	= GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
		CDebugRule.Assert("", heroObject != null);
		heroObject.transform.parent = posHero.transform;

		bHeroObjectLoad = true;
	}

	public void CreateHero(uint idxFigure)
	{
		Clear();

		// In test mode a copy of the EmptyHero prefab is used and the figure index is ignored.
		if ( NGUI_Main.IsTest == true )
		{
			heroObject = (GameObject)(Instantiate(EmptyHero));
			CDebugRule.Assert("", heroObject != null);
		}
		else 
		{
			heroObject	= GameMain.ObjectFactory.CreateVisualCharacter(idxFigure);
			CDebugRule.Assert("", heroObject != null);
		}
		heroObject.transform.parent = posHero.transform;

		bHeroObjectLoad = true;	
	}

	public void Clear()
	{
		// Clear destroys the model and stops polling, but it leaves the heroObject reference
		// assigned.
		if (heroObject != null)
		{
			Destroy(heroObject);
		}
		bHeroObjectLoad = false;
	}
}
