// NGUI replacement: UIButtonScale, grows its target on hover and press by a scale tween, and names the sound its
// click plays (sound is not played by the stand-in).
using UnityEngine;

/// <summary>
/// Scales the target while the pointer is over the button or presses it; a click plays the button's sound.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    [HideInInspector]
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    /// <summary>
    /// Whether a click plays a sound.
    /// </summary>
    public bool IsSound = true;

    /// <summary>
    /// The sound a click plays.
    /// </summary>
    public string soundPath = "Sound/FX/UI/Click";

    /// <summary>
    /// Set while the button's action is refused: a click plays the error sound instead.
    /// </summary>
    public bool IsErrorSound = false;
    public string errorSoundPath = "Sound/FX/UI/Beep";

    Vector3 mScale;
    bool mStarted = false;
    bool mHighlighted = false;

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null) tweenTarget = transform;
            mScale = tweenTarget.localScale;
        }
    }

    void OnEnable()
    {
        if (mStarted && mHighlighted) OnHover(UICamera.hoveredObject == gameObject);
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = tweenTarget.GetComponent<TweenScale>();

            if (tc != null)
            {
                tc.scale = mScale;
                tc.enabled = false;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (!mStarted) Start();

        TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
            (UICamera.hoveredObject == gameObject ? Vector3.Scale(mScale, hover) : mScale));
    }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        if (!mStarted) Start();

        TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale);
        mHighlighted = isOver;
    }

    void OnClick()
    {
        if (enabled && IsSound) ForceSound();
    }

    /// <summary>
    /// Plays the button's click sound (the error sound while IsErrorSound is set).
    /// </summary>
    public void ForceSound()
    {
        NGUITools.PlaySound(IsErrorSound ? errorSoundPath : soundPath);
    }
}
