/*
 * Dialog that plays a random-box opening effect. UserData must hold a Config subclass that matches
 * its type: Config_Gacha for One and Roulette, Config_Wing for Wing_Roulette. Show spawns the
 * effect prefab under posEffect and hooks its animation end. For the roulette types, the end hides
 * the card and opens an item-info box whose CB_Close callback closes the dialog. For One, it
 * enables the close button. Close requests are ignored until the animation has ended.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;

public class Dlg_RandomBoxEffect : MyUIUnit_DLG
{
	/// <summary>
	/// UserData is cast to this base, then downcast with as according to eRoulettType.
	/// </summary>
	public class Config
	{
		public Type eRoulettType;
	}

	public class Config_Gacha : Config
	{
		public uint idxGacha;
		public CItemBundle itemBundle;
	}

	public class Config_Wing : Config
	{
		public ION.Simulation.CClientItem rItem;
		public bool bPremium;
	}

	public enum Type
	{
		One,
		Roulette,
		Wing_Roulette,
	}

	public GameObject prefabEffect_One;
	public GameObject prefabEffect_Roulette;

	public GameObject posEffect;

	public UIButtonMessage BtnMessage_Close;

	GameObject m_currentEffect;

    CItemBundle m_ItemBundle;

	bool m_bCanClose = false;

	public override void SetShow()
	{
		base.SetShow();

		Config rConfig = (Config)UserData;

 		if( rConfig.eRoulettType != Type.Wing_Roulette )
		{
			// Any type other than Wing_Roulette requires UserData to be a Config_Gacha.
			Config_Gacha rConfigGacha = rConfig as Config_Gacha;
			Dlg_Tutorial.CheckTutorial_GachaItemOpen( rConfigGacha.idxGacha );
		}
	}

	public override void Show()
	{
		base.Show();

		m_bCanClose = false;

		CreateEffect();
	}

	public override void Hide()
	{
		if( IsShow )
		{
			DlgMgr.instance.RefreshMainDlg();
		}

		base.Hide();
	}

	void CreateEffect()
	{
		ClearEffect();

		Config rConfig = (Config)UserData;

		// Wing_Roulette also uses the roulette prefab, and its Unit_RandomBoxEffect component must
		// be a Unit_RandomBoxEffect_Roulette for the wing SetItem to be reached.
		if( rConfig.eRoulettType == Type.One )
		{
			m_currentEffect = NGUITools.AddChild( posEffect, prefabEffect_One );
		}
		else
		{
			m_currentEffect = NGUITools.AddChild( posEffect, prefabEffect_Roulette );
		}

		AnimationAgent rEffectAgent = m_currentEffect.GetComponent<AnimationAgent>();
		rEffectAgent.animationEndDelegate = new AnimationAgent.AnimationEndDelegate( AnimationEnd );

		Unit_RandomBoxEffect rUnitEffect = m_currentEffect.GetComponent<Unit_RandomBoxEffect>();
		if( rConfig.eRoulettType != Type.Wing_Roulette )
		{
			Config_Gacha rConfigGacha = rConfig as Config_Gacha;
			rUnitEffect.SetItem( rConfigGacha.idxGacha, rConfigGacha.itemBundle );
		}
		else
		{
			Config_Wing rConfigWing = rConfig as Config_Wing;
			Unit_RandomBoxEffect_Roulette rUnitWing = rUnitEffect as Unit_RandomBoxEffect_Roulette;
			rUnitWing.SetItem( rConfigWing.rItem, rConfigWing.bPremium );
		}
	}

	void AnimationEnd( string strAnimation )
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, "AnimationEnd() name : " + strAnimation );

		// Set before the switch so that the CB_Close call from the item-info box passes the guard
		// in OnClick_Close.
		m_bCanClose = true;

		Config rConfig = (Config)UserData;

		switch( rConfig.eRoulettType )
		{
		case Type.Roulette:
			{
				Unit_RandomBoxEffect rItemUnitEffect = m_currentEffect.GetComponent<Unit_RandomBoxEffect>();

				rItemUnitEffect.HideCard();

				Config_Gacha rConfigGacha = rConfig as Config_Gacha;
				UIOpenHelper.OpenMB_ItemInfo( rConfigGacha.itemBundle, gameObject, "CB_Close" );

				// The close button stays disabled while the item-info box is open, leaving
				// CB_Close as the way to close.
				BtnMessage_Close.enabled = false;
			} break;
		case Type.Wing_Roulette:
			{
				Unit_RandomBoxEffect rItemUnitEffect = m_currentEffect.GetComponent<Unit_RandomBoxEffect>();

				rItemUnitEffect.HideCard();

				Config_Wing rConfigWing = rConfig as Config_Wing;

				CItemBundle rItemBundle = UIHelper.CreateItemBundle( rConfigWing.rItem );
				UIOpenHelper.OpenMB_ItemInfo( rItemBundle, gameObject, "CB_Close" );

				BtnMessage_Close.enabled = false;
			} break;
		default:
			BtnMessage_Close.enabled = true;
			break;
		}
	}

	void ClearEffect()
	{
		if( m_currentEffect != null )
		{
			GameObject.Destroy( m_currentEffect );

			m_currentEffect = null;
		}
	}


	/// <summary>
	/// Refreshes the dialog manager and inventory and closes the message box before the base close
	/// runs.
	/// </summary>
	public override void Close()
	{
		DlgMgr.instance.Refresh();
		DlgMgr.instance.RefreshInventory();
		DlgMgr.instance.CloseUnit( UI_UNIT_ID.Dlg_MessageBox );

		base.Close();
	}

	/// <summary>
	/// Clicks that arrive before AnimationEnd are dropped.
	/// </summary>
	void OnClick_Close()
	{
		if( m_bCanClose == false )
		{
			return;
		}

		Close();
	}

	void CB_Close()
	{
		OnClick_Close();
	}
}
