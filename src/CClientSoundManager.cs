/*
 * Keeps one music GameObject per MUSIC_TYPE and plays one-shot sound effects from loaded assets.
 * Playback goes through SoundScript components, attached on demand by
 * CSnapshotRule.CheckAddControl. PlayMusic first stops any track already registered for that type.
 * It then instantiates a new track that survives scene loads, fades it in and registers it.
 * StopMusic fades a track out and unregisters it. One-shot sounds are returned to the caller and
 * never enter the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ION;
using ION.Presentation;
using ION.Rule;

public class CClientSoundManager : CPresentationManager
{
	public CClientSoundManager()
	{
	}

	protected CClientOption ClientOption { 	get { return CClientOption.Instance; } }

	public override bool Connect( CClientPresentationComponent rPresentationComponent )
	{
		return base.Connect( rPresentationComponent );
	}

	public override void Disconnect()
	{
		base.Disconnect();
	}

	public bool AddSound( MUSIC_TYPE eMusicType, GameObject rObject )
	{
		CDebugRule.Assert( rObject != null );
		// Each music type can hold only one object, so a second add fails and leaves the first in
		// place.
		if( IsExistSound( eMusicType ) )
		{
			return CDebugRule.ErrorReturn( false );
		}

		m_mapSound.Add( eMusicType, rObject );
		return true;
	}

	public bool DeleteSound( MUSIC_TYPE eMusicType )
	{
		if( !IsExistSound( eMusicType ) )
		{
			return CDebugRule.ErrorReturn( false );
		}

		// The key was just found, so Remove returns true here.
		return m_mapSound.Remove( eMusicType );
	}

	public void RemoveSound()
	{
		// This only forgets the registered objects; it does not stop or destroy them.
		m_mapSound.Clear();;
	}

	public bool LookupSound( MUSIC_TYPE eMusicType, ref GameObject rObject )
	{
		if( !IsExistSound( eMusicType ) )
		{
			return false;
		}

		rObject = m_mapSound[ eMusicType ];
		return true;
	}

	protected bool IsExistSound( MUSIC_TYPE eMusicType )
	{
		return m_mapSound.ContainsKey( eMusicType ) ? true : false;
	}

	public void MuteBGM( bool bMute )
	{
		GameObject BgmObject = null;
		// If no MUSIC_BG track is registered, the call does nothing.
		if( !LookupSound( MUSIC_TYPE.MUSIC_BG, ref BgmObject ) )
		{
			return;
		}

		SoundScript pSound = CSnapshotRule.CheckAddControl<SoundScript>( BgmObject );
		CDebugRule.Assert( pSound != null );
		
		pSound.Mute = bMute;
	}

	public void MuteAll( bool bMute )
	{
		// The global listener volume silences every source at 0, and unmuting sets it to 1 rather
		// than to any earlier level.
		AudioListener.volume = bMute ? 0 : 1;
	}

	public void PlayMusic( MUSIC_TYPE eMusicType, UnityEngine.Object Bgm, float fFadeTime )
	{
		// A null asset makes the whole call a no-op, so any track already playing for that type
		// keeps playing.
		if( Bgm != null ) {

			if( IsExistSound( eMusicType ) )
			{
				// Stopping the old track first unregisters it, so the AddSound call below does not
				// fail the duplicate check.
				StopMusic( eMusicType, fFadeTime );
			}

			GameObject NewBgmObject = UnityEngine.Object.Instantiate( Bgm ) as GameObject;
			CDebugRule.Assert( NewBgmObject != null );

			// The track outlives scene changes, so it ends only through StopMusic.
			UnityEngine.Object.DontDestroyOnLoad( NewBgmObject );

			SoundScript pSound = CSnapshotRule.CheckAddControl<SoundScript>( NewBgmObject );
			CDebugRule.Assert( pSound != null );
			
			pSound.PlayFadeIn( fFadeTime );

			if( !AddSound( eMusicType, NewBgmObject ) )
			{
				CDebugRule.Error();
				return;
			}
		}
	}

	public void PlayMusic( MUSIC_TYPE eMusicType, string strBgmName, float fFadeTime )
	{
		// The asset is loaded as a GameObject; if the load yields null, the overload above does
		// nothing.
		PlayMusic( eMusicType, GameMain.AssetManager.LoadAsset( strBgmName, typeof(GameObject) ), fFadeTime );
	}
	
	public void StopMusic( MUSIC_TYPE eMusicType, float fFadeTime )
	{
		GameObject rObject = null;
		if( !LookupSound( eMusicType, ref rObject ) )
		{
			return;
		}

		// The object is unregistered straight away while its fade-out still runs, so a new track
		// of the same type can be added at once.
		CSnapshotRule.CheckAddControl<SoundScript>( rObject ).FadeOut( fFadeTime, true );
		
		if( !DeleteSound( eMusicType ) )
		{
			CDebugRule.Error();
			return;
		}
	}

	public void PlaySoundOneshot( string strPath, Vector3 v3Position  )
	{
		// An empty path returns before any asset load; a null path throws on Length.
		if( strPath.Length <= 0 )
		{
			return;
		}

		UnityEngine.Object rObject = GameMain.AssetManager.LoadAsset( strPath, typeof(GameObject) );
		CDebugRule.Assert( rObject != null );
		PlaySoundOneshot( rObject, v3Position );
	}

	public void PlaySoundOneshot( string strPath )
	{
		PlaySoundOneshot( strPath, Vector3.zero );
	}

	public GameObject PlaySoundOneshot( UnityEngine.Object rObject, Vector3 v3Position )
	{
		GameObject rGameObject = UnityEngine.Object.Instantiate( rObject ) as GameObject;

		if( rGameObject != null )
		{
			rGameObject.transform.position = v3Position;
			// World one-shots are placed at v3Position, unlike the UI variant below, which plays
			// at the origin.
			CSnapshotRule.CheckAddControl<SoundScript>( rGameObject ).PlayOneshot(3,  v3Position );
		}

		return rGameObject;
	}

	public GameObject PlaySoundOneshot_ForUI( string strPath )
	{
		if( strPath.Length <= 0 )
		{
			return null;
		}

		UnityEngine.Object rObject = GameMain.AssetManager.LoadAsset( strPath, typeof(GameObject) );
		CDebugRule.Assert( rObject != null );
		return PlaySoundOneshot_ForUI( rObject );
	}

	protected GameObject PlaySoundOneshot_ForUI( UnityEngine.Object rObject )
	{
		GameObject rGameObject = UnityEngine.Object.Instantiate( rObject ) as GameObject;
		
		if( rGameObject != null )
		{
			// UI sounds pass SoundScript.MAX_PLAYBACKS_BEHAIVOR.JUST_FAIL, and the instantiated
			// object is handed back to the caller.
			CSnapshotRule.CheckAddControl<SoundScript>( rGameObject ).PlayOneshot( 1, SoundScript.MAX_PLAYBACKS_BEHAIVOR.JUST_FAIL, Vector3.zero );
		}

		return rGameObject;
	}
	
	/// <summary>
	/// Holds the music objects currently registered, one per type.
	/// </summary>
	Dictionary<MUSIC_TYPE, GameObject> m_mapSound = new Dictionary<MUSIC_TYPE, GameObject>();
}
