/*
 * Wraps an AudioSource to play BGM, effects or voices, with per-name playback limits, fades and
 * optional auto-deletion. A static registry keyed by object name holds the registered instances in
 * play order. Play unregisters this instance, enforces the channel limit by stealing or failing,
 * then plays and registers it again; OnDestroy unregisters. BGM with a gap time replays itself
 * through a looping coroutine. Fade coroutines ramp the volume between zero and the captured
 * starting volume, and one-shots destroy their object when playback ends, or hand playback to a
 * spawned child sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundScript : MonoBehaviour
{
    /// <summary>
    /// AddSound appends, so index 0 is the earliest registered instance and the last index the
    /// latest. A list whose count drops to zero is removed, so any key present has at least one
    /// entry.
    /// </summary>
    protected static Dictionary<string, List<SoundScript>> ms_Sounds = new Dictionary<string, List<SoundScript>>();

    public enum PLAYMODE
    {
        UNKNOWN = 0,
        FADE_IN,
        FADE_OUT,

        ONESHOT,
    }


    public enum SOUND_TYPE
    {
        UNKNOWN = 0,
        BGM,

        FX,
        VOICE,
    }

    public enum MAX_PLAYBACKS_BEHAIVOR
    {
        STEAL_OLDEST = 0,   // 同じ種類のサウンドが指定数以上に発生した場合、最も古いサウンドを止めて鳴らす
        STEAL_NEWEST,       // 同じ種類のサウンドが指定数以上に発生した場合、最も新しいサウンドを止めて鳴らす
        JUST_FAIL,          // 同じ種類のサウンドが指定数以上に発生した場合、単に鳴らさない
    }

    // AudioSourceコンポーネントを持つオブジェクトにこのスクリプトをアタッチすることによる、
    //  任意のサウンドタイプ、ミュートの設定と、
    //  フェードアウト再生

    private AudioSource m_Source;
    public PLAYMODE m_ePlayMode = PLAYMODE.UNKNOWN;

    private float m_fFadeSpeed;

    public GameObject[] RandomSounds;

    public SOUND_TYPE m_SoundType = SOUND_TYPE.UNKNOWN;

    // サウンドが鳴り終わってから次に鳴るまでの時間
    public float m_BgmGapTime = 0.0f;
    /// <summary>
    /// Countdown reloaded from m_BgmGapTime on each pass of UpdateGapBGM.
    /// </summary>
    private float m_fGapTime;
    public GameObject NextSound;

	/// <summary>
	/// Volume that fades ramp back to, and the base for the fade speed.
	/// </summary>
	private float m_InitVolum = 1.0f;
	/// <summary>
	/// Decides whether a finished fade-out or one-shot destroys the whole object.
	/// </summary>
	private bool m_bAutoDelete = true;

	/// <summary>
	/// Reads false and ignores writes while there is no AudioSource.
	/// </summary>
	public bool Mute
	{
		get
		{
			if (m_Source)
			{
				return m_Source.mute;
			}

			return false;
		}

		set
		{
			if (m_Source)
			{
				m_Source.mute = value;
			}
		}
	}

	// Use this for initialization
	void Awake()
	{
		m_Source = this.gameObject.GetComponent<AudioSource>();

		if (m_Source != null)
		{
			m_InitVolum = m_Source.volume;

			// BGM follows the client's BGM option, and a positive gap starts the self-restarting
			// gap loop. Every other type is stopped here, so it sounds only through an explicit
			// play call.
			if (m_SoundType == SOUND_TYPE.BGM)
			{
				Mute = !ION.CClientOption.Instance.BGM;

				if (m_BgmGapTime > 0.0f)
				{
					StartCoroutine(UpdateGapBGM());
				}
			}
			else
			{
				m_Source.Stop();
			}
		}
	}

    /// <summary>
    /// An unregistered name is ignored, and the object is destroyed only when bDestroy is set and
    /// the name was found.
    /// </summary>
    static void RemoveSound( SoundScript snd, bool bDestroy )
    {
        if (ms_Sounds.ContainsKey(snd.name))
        {
            List<SoundScript> scripts = ms_Sounds[snd.name];
            scripts.Remove(snd);
            if (scripts.Count <= 0)
                ms_Sounds.Remove(snd.name);

            if (bDestroy)
                GameObject.Destroy(snd.gameObject);            
        } 
    }

    /// <summary>
    /// Example: list [A, B, C] becomes [B, C], and A's object is destroyed when bDestroy is true.
    /// A's own OnDestroy then calls RemoveSound, which finds it already gone.
    /// </summary>
    static void RemoveOldest(string snd_name, bool bDestroy)
    {
        if (ms_Sounds.ContainsKey(snd_name))
        {
            List<SoundScript> scripts = ms_Sounds[snd_name];
            SoundScript snd = scripts[0];

            scripts.Remove(snd);
            if (scripts.Count <= 0)
                ms_Sounds.Remove(snd_name);

            if (bDestroy)
                GameObject.Destroy(snd.gameObject);
        }
    }

    /// <summary>
    /// Evicts the last entry, which is the most recently registered instance under the name.
    /// </summary>
    static void RemoveNewest(string snd_name, bool bDestroy)
    {
        if (ms_Sounds.ContainsKey(snd_name))
        {
            List<SoundScript> scripts = ms_Sounds[snd_name];
            SoundScript snd = scripts[ scripts.Count - 1 ];

            scripts.Remove(snd);
            if (scripts.Count <= 0)
                ms_Sounds.Remove(snd_name);

            if( bDestroy )
                GameObject.Destroy(snd.gameObject);
        }
    }

    /// <summary>
    /// Registers without duplicates; a new name gets a fresh one-item list.
    /// </summary>
    static void AddSound( SoundScript snd )
    {
        if (ms_Sounds.ContainsKey(snd.name))
        {
            List<SoundScript> scripts = ms_Sounds[snd.name];
            if (scripts.Contains(snd) == false)
                scripts.Add(snd);
        } else {
            List<SoundScript> scripts = new List<SoundScript>();
            scripts.Add(snd);
            ms_Sounds.Add(snd.name, scripts);
        }
    }

    static int GetCount(string snd_name)
    {
        if (ms_Sounds.ContainsKey(snd_name))
        {
            List<SoundScript> scripts = ms_Sounds[snd_name];
            return scripts.Count;
        }
        return 0;
    }

    /// <summary>
    /// When the parent object carries a SoundScript, as when this is a random-sound child, the
    /// parent is destroyed too. This instance is unregistered without a second destroy.
    /// </summary>
    void OnDestroy()
    {
        if (transform.parent != null && transform.parent.GetComponent<SoundScript>() != null)
        {
            GameObject.Destroy(transform.parent.gameObject);
        }

        RemoveSound(this, false);
    }

    /// <summary>
    /// Waits until playback has started (time above zero), then until it stops, then for the gap.
    /// It replays with Play(1) and starts a fresh copy of itself. With a limit of one, any other
    /// registered instance of the same name is destroyed first.
    /// </summary>
    private IEnumerator UpdateGapBGM()
    {
        if (m_SoundType == SOUND_TYPE.BGM)
        {
            while (m_Source.time <= 0.0f)
                yield return null;

            while (m_Source.isPlaying)
                yield return null;

            m_fGapTime = m_BgmGapTime;

            while (m_fGapTime > 0.0f)
            {
                m_fGapTime -= Time.deltaTime;
                yield return null;
            }

            Play(1);
            StartCoroutine(UpdateGapBGM());
        }
    }

    /// <summary>
    /// Set only when a pause interrupted real playback, so resuming calls Play only on sources that
    /// were playing.
    /// </summary>
    private bool m_bPauseSound = false;
    void OnApplicationPause(bool bPause)
    {
        if (m_Source)
        {
            if (bPause)
            {
                if (m_Source.isPlaying)
                {
                    m_Source.Pause();
                    m_bPauseSound = true;
                }
            }
            else
            {
                if (m_bPauseSound )
                {
                    m_bPauseSound = false;
                    m_Source.Play();
                }
            }
        }
    }

	// Use this for initialization
	void Start()
	{
		if (m_Source && m_ePlayMode != PLAYMODE.FADE_IN)
		{
			// Captured in Start, after Awake, so fades return to the volume set on the AudioSource
			// rather than to 1; a fade-in begun before Start keeps the volume read in Awake.
			m_InitVolum = m_Source.volume;
		}
	}

    /// <summary>
    /// Removing this instance first keeps it from counting against its own limit. Example:
    /// MaxChannel 2 with two others registered gives 2 &lt;= 2. STEAL_OLDEST then destroys the
    /// earliest before this plays, and JUST_FAIL destroys this object and returns false. Without a
    /// source, nothing plays and false is returned.
    /// </summary>
    private bool Play(int MaxChannel, MAX_PLAYBACKS_BEHAIVOR eBehaivor, Vector3 pos)
    {
        RemoveSound(this, false);
        int nSndCnt = GetCount(name);

        if (MaxChannel <= nSndCnt)
        {
            switch (eBehaivor)
            {
                case MAX_PLAYBACKS_BEHAIVOR.JUST_FAIL:
                    GameObject.Destroy(gameObject);
                    return false;

                case MAX_PLAYBACKS_BEHAIVOR.STEAL_NEWEST:
                    RemoveNewest(name, true);
                    break;

                case MAX_PLAYBACKS_BEHAIVOR.STEAL_OLDEST:
                    RemoveOldest(name, true);
                    break;
            }
        }

        if (m_Source)
		{
			m_Source.enabled = true;
			m_Source.Play();
            m_Source.transform.position = pos;
            AddSound( this );
			return true;
		}

		return false;
    }

	private void Play(int MaxChannel)
	{
        Play(MaxChannel, MAX_PLAYBACKS_BEHAIVOR.STEAL_OLDEST, Vector3.zero);
    }

    private void Play(int MaxChannel, Vector3 pos)
    {
        Play(MaxChannel, MAX_PLAYBACKS_BEHAIVOR.STEAL_OLDEST, pos);
    }

	/// <summary>
	/// With RandomSounds set, this object plays nothing itself. It drops its source, passes a
	/// randomly chosen entry and pos to the sound manager, and attaches the returned object under
	/// this transform. A chosen entry without an AudioSource destroys this object instead.
	/// </summary>
	public void PlayOneshot(int MaxChannel, MAX_PLAYBACKS_BEHAIVOR eBehaivor, Vector3 pos)
	{
		m_ePlayMode = PLAYMODE.ONESHOT;
		m_bAutoDelete = true;

		if (RandomSounds != null && RandomSounds.Length > 0)
		{
			// The int overload excludes the upper bound, so every index is valid.
			int nIdx = Random.Range(0, RandomSounds.Length);
			AudioSource src = RandomSounds[nIdx].GetComponent<AudioSource>();

            ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "RandomSound Play index : " + nIdx + " name :" + (src != null ? src.name : "null"));

			if (src != null)
			{
				// With m_Source cleared, Mute, OnApplicationPause and Play skip this object from
				// here on.
				m_Source = null;
                GameObject newone = ION_GameSoundManager.PlaySoundOneshot(RandomSounds[nIdx], pos);
				ION.Rule.CSnapshotRule.AttachTo(this.transform, newone.transform);

                ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, newone.name + " Attach To ---> " + this.name);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Play(MaxChannel, eBehaivor, pos);
            StartCoroutine(oneShot());
        }        
    }

    public void PlayOneshot(int MaxChannel)
    {
        PlayOneshot(MaxChannel, MAX_PLAYBACKS_BEHAIVOR.STEAL_OLDEST, Vector3.zero);       
    }

    public void PlayOneshot(int MaxChannel, Vector3 pos)
    {
        PlayOneshot(MaxChannel, MAX_PLAYBACKS_BEHAIVOR.STEAL_OLDEST, pos);
    }
	
    /// <summary>
    /// Ignored while already fading out or in one-shot mode. The volume is reset to the starting
    /// volume, so every fade takes the full time. A time of zero or less stops at once. Example: a
    /// starting volume of 0.8 over 2 seconds gives a speed of 0.4 per second.
    /// </summary>
    public void FadeOut(float fFadeTime, bool bAutoDelete)
    {
        if( m_ePlayMode == PLAYMODE.FADE_OUT ||
            m_ePlayMode == PLAYMODE.ONESHOT )
        {
            return;
        }

	    m_Source.volume = m_InitVolum;
        m_bAutoDelete   = bAutoDelete;
	    m_ePlayMode	    = PLAYMODE.FADE_OUT;

		if (fFadeTime <= 0.0f)
		{
			m_ePlayMode = PLAYMODE.UNKNOWN;
			m_Source.Stop();

			if (bAutoDelete)
			{
				Destroy(this.gameObject);
			}

			return;
		}

	    m_fFadeSpeed	= m_InitVolum / fFadeTime;

	    StartCoroutine(fadeOut());
    }

    /// <summary>
    /// Lowers the volume by speed times frame time each frame until it reads zero or below, then
    /// stops the source, clears the mode and destroys the object when auto-delete is set.
    /// </summary>
    private IEnumerator fadeOut()
    {
        while (true)
        {
			if (m_Source.volume <= 0.0f)
			{
				break;
			}

			m_Source.volume = m_Source.volume - m_fFadeSpeed * Time.deltaTime;
			yield return null;
		}

        m_Source.Stop();

        m_ePlayMode = PLAYMODE.UNKNOWN;

		if (m_bAutoDelete)
		{
			Destroy(this.gameObject);
		}
	}

    /// <summary>
    /// With a positive time, the volume starts at zero, the sound plays with a one-per-name limit
    /// and auto-delete is turned off. With zero or less, neither the volume nor the playback is
    /// touched.
    /// </summary>
    public void PlayFadeIn(float fFadeTime)
    {
        m_ePlayMode = PLAYMODE.FADE_IN;

        if (fFadeTime > 0.0f)
        {
            m_Source.volume = 0.0f;
            Play(1);
            m_bAutoDelete   = false;
            m_fFadeSpeed	= m_InitVolum / fFadeTime;
        }

	    StartCoroutine(fadeIn());
    }

    /// <summary>
    /// Start skips recapturing the starting volume while the mode is FADE_IN, so the clamp target
    /// stays fixed during the ramp.
    /// </summary>
    private IEnumerator fadeIn()
    {
        while( true )
        {
			if (m_Source.volume >= m_InitVolum)
			{
				break;
			}

			m_Source.volume = m_Source.volume + m_fFadeSpeed * Time.deltaTime;

			if (m_Source.volume >= m_InitVolum)
			{
				m_Source.volume = m_InitVolum;
			}

			yield return null;
		}

        m_ePlayMode = PLAYMODE.UNKNOWN;
	}

    /// <summary>
    /// Polls each frame until the source stops or is gone. The auto-delete flag is always true here
    /// because PlayOneshot sets it.
    /// </summary>
    IEnumerator oneShot()
    {
        while( m_Source != null && m_Source.isPlaying )
            yield return null;
        
        if( m_bAutoDelete || (m_Source == null && RandomSounds == null) )
            GameObject.Destroy(gameObject);
    }
}
