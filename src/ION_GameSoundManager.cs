/*
 * Plays background music and one-shot sounds by instantiating sound prefabs and driving their
 * SoundScript. Music lives in one static slot per MUSIC_TYPE. PlayMusic fades out whatever is in
 * the slot and fades in a new instance that is kept across scene loads, and StopMusic fades the
 * slot out and empties it. One-shots load by path through GameMain.AssetManager, are instantiated,
 * and the spawned object is returned.
 */
using UnityEngine;

using ION.Simulation;


public class ION_GameSoundManager
{
	/// <summary>
	/// Set by the constructor, so the most recently constructed instance wins.
	/// </summary>
	static public ION_GameSoundManager This = null;
	
	public ION_GameSoundManager()
	{
		This = this;
	}
	
	public enum MUSIC_TYPE
	{
		MUSIC_AM,
		MUSIC_BG,
	}

	/// <summary>
	/// Indexed by the enum value cast to int, holding one current music object per type.
	/// </summary>
	private static GameObject[] ms_Musics = new GameObject[System.Enum.GetNames(typeof(MUSIC_TYPE)).Length];
	
	public static void	MuteBGM( bool bMute )
	{
		if( ms_Musics[(int)MUSIC_TYPE.MUSIC_BG] != null )
		{
			SoundScript	pSoundScript = ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( ms_Musics[(int)MUSIC_TYPE.MUSIC_BG] );
			
			if( pSoundScript != null )
			{
				pSoundScript.Mute	= bMute;
			}
		}
	}
	
	/// <summary>
	/// Mutes everything through the global AudioListener volume of 0 or 1, independent of the music
	/// slots.
	/// </summary>
	public static void MuteAll( bool bMute )
	{
		AudioListener.volume = ( bMute ) ? 0.0f : 1.0f;
	}
	
	public void	PlayMusic( MUSIC_TYPE eType, Object Bgm, float fFadeTime )
	{
		if( Bgm != null )
		{
			int			nType		= (int)eType;
			
			if( ms_Musics[nType] != null )
			{	// 이전 것은 멈춘다.
				StopMusic( eType, fFadeTime );
			}
			
			// Kept across scene loads so the music continues after a level change.
			ms_Musics[nType]		= Object.Instantiate( Bgm ) as GameObject;
			Object.DontDestroyOnLoad( ms_Musics[nType] );
			
			SoundScript	pSoundScript	= ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( ms_Musics[nType] );
			
			pSoundScript.PlayFadeIn( fFadeTime );
		}
	}
	
	public void	PlayMusic( MUSIC_TYPE eType, string strBgmName, float fFadeTime )
	{
		PlayMusic( eType, GameMain.AssetManager.LoadAsset( strBgmName, typeof( GameObject ) ), fFadeTime );
	}
	
	/// <summary>
	/// Moves to the object named by the current music's SoundScript.NextSound. Without a next one,
	/// the current music keeps playing, and an empty slot does nothing.
	/// </summary>
	public void	NextMusic( MUSIC_TYPE eType, float fFadeOutTime, float fFadeInTime )
	{
		int			nType		= (int)eType;
		
		if( ms_Musics[nType] != null )
		{	// 이전 것은 멈춘다.
			GameObject	pNext	= ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( ms_Musics[nType] ).NextSound;
			
			if( pNext != null )
			{
				StopMusic( eType, fFadeOutTime );
			}
			
			if( pNext != null )
			{
				PlayMusic( eType, pNext, fFadeInTime );
			}
		}
	}
	
	
	public void	StopMusic( MUSIC_TYPE eType, float fFadeTime )
	{
		int			nType		= (int)eType;
		
		if( ms_Musics[nType] != null )
		{	// 이전 것은 멈춘다.
			ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( ms_Musics[nType] ).FadeOut( fFadeTime, true );
			
			ms_Musics[nType]	= null;
		}
	}
	
	/// <summary>
	/// An empty path returns null silently; a failed load logs an error and also returns null.
	/// </summary>
	public static GameObject	PlaySoundOneshot( string dataPath, Vector3 pos )
	{
		if( dataPath.Length <= 0 )
		{
			return	null;
		}
		
		Object		pLoadOb	= GameMain.AssetManager.LoadAsset( dataPath, typeof(GameObject) );
		
		if( pLoadOb == null )
		{
			Debug.LogError( "PlaySoundOneshot Error. Sound Load Failed. : " + dataPath );
			return	null;
		}
		
		return	PlaySoundOneshot( pLoadOb, pos );
	}
	
	public static GameObject	PlaySoundOneshot( string dataPath )
	{
		return	PlaySoundOneshot( dataPath, Vector3.zero );
	}

	public static	GameObject	PlaySoundOneshot_ForUI( string dataPath )
	{
		if( dataPath.Length <= 0 )
		{
			return	null;
		}
		
		Object		pLoadOb	= GameMain.AssetManager.LoadAsset( dataPath, typeof(GameObject) );
		
		if( pLoadOb == null )
		{
			Debug.LogError( "PlaySoundOneshot_ForUI Error. Sound Load Failed. : " + dataPath );
			return	null;
		}
		
		return	PlaySoundOneshot_ForUI( pLoadOb );
	}
	
	/// <summary>
	/// UI one-shots play with JUST_FAIL at the origin, while world one-shots are first moved to
	/// pos.
	/// </summary>
	public static	GameObject	PlaySoundOneshot_ForUI( Object source )
	{
		GameObject	pObj	= Object.Instantiate( source ) as GameObject;
		
		if( pObj != null )
		{
			SoundScript	pSound	= ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( pObj );
			
			pSound.PlayOneshot( 1, SoundScript.MAX_PLAYBACKS_BEHAIVOR.JUST_FAIL, Vector3.zero );
		}
		
		return	pObj;
	}
	
	public static	GameObject	PlaySoundOneshot( Object source, Vector3 pos )
	{
		GameObject	pObj	= Object.Instantiate( source ) as GameObject;
		
		if( pObj != null )
		{
			pObj.transform.position	= pos;
			
			SoundScript	pSound	= ION.Rule.CSnapshotRule.CheckAddControl<SoundScript>( pObj );
			
			pSound.PlayOneshot( 3, pos );
		}
		
		return	pObj;
	}
}
