/*
 * Drives an effect through its start, loop and end animation clips and destroys it when it is
 * done. The animation event that ends the start clip cross-fades into the loop clip for FULL
 * effects and destroys the effect otherwise. The end clip's event always destroys it. ONLY_START
 * effects instead die after DestroyTime seconds. Coroutines also play a delayed one-shot sound
 * attached to the effect and restore animation speed after a pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;

public class EffectAniAgent : MonoBehaviour
{
    public enum AniType
    {
        UNKNOWN,
        START,
        LOOP,
        END,
    }

    public enum EffectActionTypes
    {
        UNKNOWN,
        ONLY_START,
        ONLY_LOOP,
        LOOP_END,
        FULL
    }

    Animation   m_Ani;

    public  AnimationClip START = null;
    public  AnimationClip LOOP = null;
    public  AnimationClip END = null;

    /// <summary>
    /// Must be set to something other than UNKNOWN when an Animation component is present; Awake
    /// logs an error otherwise.
    /// </summary>
    public EffectActionTypes EffectActionType = new EffectActionTypes();
    public float DestroyTime = 1.0f;
    public float OneShotSoundDelayTime = 0.0f;
    public GameObject OneShotSound;
    public GameObject LoopSound;

    float m_fPauseTime = 0;
    float m_fDestroyTime;

    void Awake()
    {
        m_Ani = GetComponent<Animation>();
        if(m_Ani != null)
        {
            if(EffectActionType == EffectActionTypes.UNKNOWN)
            {
                CDebugRule.Error("Effect Type UnKnown!!!! name : " + gameObject.name);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        if (EffectActionType == EffectActionTypes.ONLY_START)
        {
            StartCoroutine(CheckDestoryEffect());
        }

        

        // The one-shot sound is started for every effect type.
        StartCoroutine(oneShotSound());
    }

    IEnumerator CheckDestoryEffect()
    {
        m_fDestroyTime = DestroyTime;
        while(m_fDestroyTime > 0)
        {
            m_fDestroyTime -= Time.deltaTime;
            yield return null;
        }

        DestroyEffect();
    }

    //단발성 사운드 플레이
    IEnumerator oneShotSound()
    {
        if (OneShotSound != null)
        {
            // The public delay field itself is counted down, so the delay is used up after the
            // first play.
            while (OneShotSoundDelayTime > 0)
            {
                OneShotSoundDelayTime -= Time.deltaTime;
                yield return null;
            }

            GameObject snd = ION_GameSoundManager.PlaySoundOneshot(OneShotSound, Vector3.zero);
            Transform att = transform;
            CSnapshotRule.AttachTo(att, snd.transform);
        }
    }

    public void RewindToStartPosition()
    {
        // Only ONLY_START effects rewind. Resetting m_fDestroyTime restarts the lifetime that
        // CheckDestoryEffect is counting down.
        if (EffectActionType == EffectActionTypes.ONLY_START)
        {
            foreach (AnimationState state in m_Ani)
            {
                state.time = 0.0f;
            }
            m_fDestroyTime = DestroyTime;
        }
    }

    public void Pause(float fPauseTime)
    {
        // The countdown is shared, so calling Pause again while paused restarts the wait for every
        // running pauseUpdate.
        m_fPauseTime = fPauseTime;
        AnimationSpeed(0);
        StartCoroutine(pauseUpdate());
    }

    IEnumerator pauseUpdate()
    {
        while(m_fPauseTime > 0)
        {
            m_fPauseTime -= Time.deltaTime;
            yield return null;
        }
        AnimationSpeed(1);
    }

    void DestroyEffect()
    {
        // The effect's wrapper is removed too: the parent if it has a GameEffect, otherwise the
        // grandparent if that one has it.
        if (transform.parent != null)
        {
            if (transform.parent.GetComponent<GameEffect>() != null)
            {
                Destroy(transform.parent.gameObject);
            }
            else if (transform.parent.parent != null)
            {
                if (transform.parent.parent.GetComponent<GameEffect>() != null)
                {
                    Destroy(transform.parent.parent.gameObject);
                }
            }
        }

        Destroy(gameObject);
    }

    public bool GoLoop()
    {
        if (LOOP != null && m_Ani)
        {
            m_Ani.CrossFade(LOOP.name);
            return true;
        }
        return false;
    }

    protected void OnAniEvent_START_Finish(AnimationEvent evt)
    {
        // A FULL effect without a LOOP clip or an Animation is destroyed instead of looping.
        if (EffectActionType == EffectActionTypes.FULL)
        {
            if (GoLoop())
                return;
        }

        DestroyEffect();
    }

    protected void OnAniEvent_END_Finish(AnimationEvent evt)
    {
        DestroyEffect();
    }

    void AnimationSpeed(float fSpeed)
    {
        foreach (AnimationState state in m_Ani)
        {
            state.speed = fSpeed;
        }
    }
}
