// NGUI replacement: UITweener, the base of the tweens: it moves a factor from 0 to 1 (or back) over duration seconds,
// frame by frame in Update, has the tween apply it, and calls the finish callbacks at the end.
using UnityEngine;

/// <summary>
/// A tween: Update advances it by the frame time; at the end onFinished and the receiver's callWhenFinished are called.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    /// <summary>
    /// The tween that is finishing, while its callbacks run.
    /// </summary>
    static public UITweener current;

    public OnFinished onFinished;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;

    /// <summary>
    /// Lets the users pick among several tweens on one object.
    /// </summary>
    public int tweenGroup = 0;

    [HideInInspector]
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted = false;
    float mStartTime = 0f;
    float mTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1f;
    float mFactor = 0f;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    /// <summary>
    /// How far the tween is, from 0 to 1.
    /// </summary>
    public float tweenFactor
    {
        get { return mFactor; }
    }

    void Start()
    {
        Update();
    }

    void Update()
    {
        float delta = Time.deltaTime;
        mTime += delta;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = mTime + delay;
            // The frame that starts the tween shows its first value.
            delta = 0f;
        }

        if (mTime < mStartTime) return;

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);

            UITweener prev = current;
            current = this;
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            current = prev;

            // The tween stops unless a callback started it again.
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the tween at the factor, eased by the method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }

        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// Runs the tween forward (toward to) or in reverse (back to from) from where it is.
    /// </summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    /// <summary>
    /// Puts the tween back to its start (from, or to when it runs in reverse); the delay counts again.
    /// </summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Puts the tween back to its start and stops it.
    /// </summary>
    public void ResetForce()
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        Reset();
        enabled = false;
    }

    /// <summary>
    /// Applies the eased factor to the target.
    /// </summary>
    abstract protected void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Starts a tween of type T on the object (added when it has none) over duration seconds, from the start.
    /// </summary>
    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();

        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}
