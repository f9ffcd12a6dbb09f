// NGUI replacement: UIButtonColor, tints its target widget on hover and press, by a colour tween.
using UnityEngine;

/// <summary>
/// Changes the target's colour while the pointer is over the button or presses it.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    /// <summary>
    /// The object whose widget is tinted (this object when not set).
    /// </summary>
    [HideInInspector]
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;
    public float duration = 0.2f;

    protected Color mColor;
    protected bool mStarted = false;
    protected bool mHighlighted = false;

    /// <summary>
    /// The target's own colour, the one it has when neither hovered nor pressed.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            if (!mStarted)
            {
                mStarted = true;
                Init();
            }
            return mColor;
        }
        set { mColor = value; }
    }

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
    }

    protected virtual void OnEnable()
    {
        if (mStarted && mHighlighted) OnHover(UICamera.hoveredObject == gameObject);
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenColor tc = tweenTarget.GetComponent<TweenColor>();

            if (tc != null)
            {
                tc.color = mColor;
                tc.enabled = false;
            }
        }
    }

    protected void Init()
    {
        if (tweenTarget == null) tweenTarget = gameObject;

        UIWidget widget = tweenTarget.GetComponentInChildren<UIWidget>();
        mColor = (widget != null) ? widget.color : Color.white;
    }

    public virtual void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (!mStarted) Start();

        TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (UICamera.hoveredObject == gameObject ? hover : mColor));
    }

    public virtual void OnHover(bool isOver)
    {
        if (!enabled) return;
        if (!mStarted) Start();

        TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
        mHighlighted = isOver;
    }
}
