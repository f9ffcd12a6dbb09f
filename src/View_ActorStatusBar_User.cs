/*
 * Status bar for a user avatar: it shows the name, nickname, level, HP, face and country flag, a
 * 3D model of the character under posHero, and an add-friend button. Init reads the avatar from
 * the View_ActorStatusBar.Config in UserData and rebuilds labels and model only when the avatar
 * identity changes. Refresh and Update look the avatar up again by the stored identity and close
 * the dialog once it is gone or no longer published. The model is created in one call and is
 * positioned and set to idle in a later Update, after all its parts have loaded.
 */
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_ActorStatusBar_User : MyUIUnit_MultiViewBase
{
	public UILabel	Text_ActorName;
	public UILabel	Text_ActorLevel;
	public UILabel	Text_UserName;
	public UISlider sliderHp;
	public UISprite spriteFace;
	public GameObject posHero;
	public GameObject BtnAddFriend;
	public GameObject objectFace;
	public UISprite spriteContry;

	
	/// <summary>
	/// True from model creation until Update finishes its setup; Clear resets it so setup never
	/// runs on a destroyed model.
	/// </summary>
	private		bool					bHeroObjectLoad = false;
	private		GameObject				heroObject;
	
	/// <summary>
	/// Identity of the avatar being shown; null means nothing is shown, and LookupAvatar then
	/// fails.
	/// </summary>
	private		CSimulationIdentity		m_idAvatar;
	
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}
	
	public override void	Init()
	{
		if (!NGUI_Main.IsTest)
		{
			View_ActorStatusBar.Config	config	= (View_ActorStatusBar.Config)UserData;
			CClientAvatar			rAvatar	= config.rAvatar;
			CDebugRule.Assert(string.Empty, rAvatar != null);
			
			// For the same avatar, the existing model and names are kept, so a repeated Init only
			// updates the face and stats.
			if (m_idAvatar == null || !rAvatar.Self.IsSame(m_idAvatar))
			{
				Clear();
				m_idAvatar = rAvatar.Self;
				Text_ActorName.text = UIHelper.GetAvatarName(rAvatar);
				Text_UserName.text = UIHelper.NickName(rAvatar);
				CreateHero(rAvatar);
			}
			SetFace(rAvatar);
			Refresh();
		}
		else
		{
			Clear();
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		
		// Skipped while m_bShowMove is false, so no lookup or stat update happens then.
		if(!m_bShowMove) return;
		
		CClientAvatar rAvatar = null;
		if(!LookupAvatar(ref rAvatar)) 
		{
			this.FindDlgThenClose();
			return;
		}
		SetHp(rAvatar);
		SetLevel(rAvatar);
		CheckAddFriendButton();
	}

	void	Clear()
	{
		UIHelper.ClearLabel(Text_ActorName);
		UIHelper.ClearLabel(Text_ActorLevel);
		UIHelper.ClearLabel(Text_UserName);
		
		// Destroy completes at frame end, but the field is nulled at once so the null assertion in
		// CreateHero holds after Clear.
		if (heroObject != null)
			Destroy(heroObject);
		heroObject = null;
		bHeroObjectLoad = false;
		m_idAvatar = null;
	}
	
	void	CreateHero(CClientAvatar rAvatar)
	{
		// Callers must Clear first; Init does that before calling here.
		CDebugRule.Assert(string.Empty, heroObject == null);	

		heroObject = GameMain.ObjectFactory.CreateVisualCharacter(rAvatar);
		
		CDebugRule.Assert(string.Empty, heroObject != null);

		// Parented under posHero only; layer, position, scale and rotation are set in Update once
		// all parts have loaded.
		heroObject.transform.parent = posHero.transform;
		bHeroObjectLoad = true;
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(!m_bShowMove) return;
		
		CClientAvatar rAvatar = null;
		if (!LookupAvatar(ref rAvatar))
		{
			Clear();
			this.FindDlgThenClose();
			return;
		}
		
		if (bHeroObjectLoad == true) 
		{
			GameActor actor = heroObject.GetComponent<GameActor>();
			
			// Polled each frame until loading ends, so the layer is set on the whole hierarchy and
			// idle plays only when every part exists.
			if (actor.AllPartsLoadEnd) 
			{
				NGUITools.SetLayer(heroObject, posHero.layer);
				
				heroObject.transform.localPosition	= Vector3.zero;
				heroObject.transform.localScale		= Vector3.one;
				heroObject.transform.localRotation	= Quaternion.identity;
				
				AnimationAgent animationAgent = heroObject.GetComponentInChildren<AnimationAgent>();
				animationAgent.Animation_Play(AniType.IDLE);
				
				bHeroObjectLoad = false;
			}
		}
	}
	
	/* USER DATA SET{ */
	private void		SetHp(CClientAvatar rAvatar)
	{
		// NGUI slider values run from 0 to 1, so the HP percent is expected in that range.
		this.sliderHp.sliderValue = rAvatar.Hp.GetPercent();
	}
	private void		SetLevel(CClientAvatar rAvatar)
	{
		Text_ActorLevel.text = string.Format("Lv. {0}", rAvatar.Level);
	}
	private void		SetFace(CClientAvatar rAvatar)
	{
		if (CFaceAtlasMgr.instance != null)
		{
			string	strUID		= UIHelper.GetUID(rAvatar);
			UIAtlas rFaceImage	= null;
			// A cached atlas for this user's UID is used directly; otherwise the image URL is
			// looked up and a new atlas is created for it.
			if (CFaceAtlasMgr.instance.LookupAtlas(strUID, out rFaceImage) == true)
			{
				spriteFace.atlas = rFaceImage;
			}
			else
			{
				string	strImageURL	= string.Empty;
				if (CFaceAtlasMgr.instance.LookUserImageUrl(rAvatar.Self, out strImageURL) == true)
				{
					CDebugRule.Log(LOG_TYPE.DEBUG, "CFaceAtlasMgr.instance.LookUserImageUrl : " + strImageURL);
					this.SetFace(rAvatar, strImageURL);
				}
			}
			// The flag goes through SetNationFlag, which applies it only if the shown avatar still
			// resolves and has the same identity.
			string	rCountryImage	= string.Empty;
			if (CFaceAtlasMgr.instance.LookUserCountry(rAvatar.Self, out rCountryImage) == true)
			{
				this.SetNationFlag(rAvatar.Self, rCountryImage);
			}
		}
	}
	/// <summary>
	/// Creates an atlas keyed by the user's UID for the URL, shows it at once, then asks the
	/// manager for the new image.
	/// </summary>
	private void SetFace(CClientAvatar rAvatar, string url)
	{
		if (CFaceAtlasMgr.instance != null)
		{
			string	strUID		= UIHelper.GetUID(rAvatar);
			UIAtlas atlas		= CFaceAtlasMgr.instance.CreateAtlas(strUID, url, true);
			spriteFace.atlas	= atlas;
			CFaceAtlasMgr.instance.RequestNewImage();
		}
	}
	/* } USER DATA SET */
	
	private void		CheckAddFriendButton()
	{
		bool bActive = false;
		
		CClientAvatar rTarget = null;
		if (LookupAvatar(ref rTarget) == true)
		{
			bActive = CanAddFriendTarget(rTarget);
		}
		
		// The button stays hidden when the shown avatar can't be resolved.
		NGUITools.SetActive(BtnAddFriend, bActive);
	}

	/* FRIEND ADD { */
	void	OnClick_AddFriend()
	{
		if (CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(802u);
			return;
		}
		
		// Thirty admitted friends is the limit; at 30 or more, an error is shown and nothing is
		// sent.
		if (UIHelper.GetAdmitFriendCount() >= 30)
		{
			MessageBoxMgr.MB_Error(803u);
			return;
		}
		
		CClientAvatar rTarget = null;
		if (!LookupAvatar(ref rTarget))		return;
		if (!CanAddFriendTarget(rTarget))	return;
		
		if (!SimulationComponent.SendFriendRequest(SimulationComponent.Hero, rTarget.Self))	
		{
			CDebugRule.Error();
		}
		
		// Recording the UID makes CanAddFriendTarget return false for this avatar, so the button
		// hides on the next Refresh.
		UISavedValue.AddFriendRequest(UIHelper.GetUID(rTarget));
	}
	/// <summary>
	/// Guest targets are never addable. When the local player is a guest this returns true, so the
	/// button still shows and OnClick_AddFriend reports the guest error instead.
	/// </summary>
	bool	CanAddFriendTarget(CClientAvatar rTarget)
	{
		if (rTarget == null)	return false;
		if (rTarget.IsGuest)	return false;
		if (CClientOption.Instance.IsGuest)	return true;
		
		bool isRequest = UISavedValue.IsExistRequestFriend(UIHelper.GetUID(rTarget));
		if (isRequest)
		{
			CDebugRule.Log(LOG_TYPE.DEBUG, "Aready request add friend!!!!");
			return false;
		}
		
		CClientLand	rLand	= CClientSimulationComponent.Instance.Land;
		CDebugRule.Assert(string.Empty, rLand != null);

		// Existing friends are matched by user ID when the target has one, otherwise by name.
		if (string.IsNullOrEmpty(rTarget.User))
		{
			if (rLand.FriendInventory.IsExistNickname(rTarget.Name))	return false;
		}
		else
		{
			if (rLand.FriendInventory.IsExistUser(rTarget.User))	return false;
		}
		return true;
	}
	
	/* } FRIEND ADD */

	bool	LookupAvatar(ref CClientAvatar rAvatar)
	{
		// An avatar that exists but is not published counts as missing.
		if(m_idAvatar!=null && CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(m_idAvatar, ref rAvatar)) 
			return rAvatar.IsPublish;
		return false;
	}
	
	public void	SetNationFlag(CSimulationIdentity idAvatar, string strCountry)
	{
		CClientAvatar rAvatar = null;
		if (LookupAvatar(ref rAvatar))
		{
			// A flag for any other avatar identity is ignored.
			if (rAvatar.Self.IsSame(idAvatar))
			{
				CDebugRule.Log(LOG_TYPE.WARNING, rAvatar.Name + "   strCountry : " + strCountry);
				spriteContry.atlas	= CFaceAtlasMgr.instance.GetNationImage(strCountry);
			}
		}
	}
}
