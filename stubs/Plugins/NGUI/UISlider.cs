// NGUI replacement: UISlider, a value from 0 to 1 shown by a foreground scaled (or filled) to it, and set by dragging.
using UnityEngine;

/// <summary>
/// A slider or progress bar: the foreground shows sliderValue; changes are told to the event receiver.
/// </summary>
public class UISlider : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// The slider whose change message is being sent.
    /// </summary>
    static public UISlider current;

    public Transform foreground;
    public Transform thumb;
    public Direction direction = Direction.Horizontal;

    /// <summary>
    /// The foreground's size at a value of 1; taken from the foreground's scale when left at zero.
    /// </summary>
    public Vector2 fullSize = Vector2.zero;

    [HideInInspector]
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    /// <summary>
    /// Sent to the event receiver with this object when a drag on the slider ends.
    /// </summary>
    public string functionName_Release = "OnSliderRelease";

    [SerializeField] float rawValue = 1f;

    UIFilledSprite mFGFilled;
    UIWidget mFGWidget;
    bool mInitDone = false;

    public float sliderValue
    {
        get { return rawValue; }
        set { Set(value, false); }
    }

    void Init()
    {
        mInitDone = true;

        if (foreground != null)
        {
            mFGWidget = foreground.GetComponent<UIWidget>();
            mFGFilled = mFGWidget as UIFilledSprite;

            if (fullSize == Vector2.zero)
            {
                Vector3 scale = foreground.localScale;
                fullSize = new Vector2(scale.x, scale.y);
            }
        }
    }

    void Start()
    {
        if (!mInitDone) Init();
        Set(rawValue, true);
    }

    /// <summary>
    /// Shows the value and tells the receiver again, even when it did not change.
    /// </summary>
    public void ForceUpdate()
    {
        Set(rawValue, true);
    }

    void Set(float input, bool force)
    {
        if (!mInitDone) Init();

        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;

        float prev = rawValue;
        rawValue = val;

        if (!force && prev == val) return;

        Vector3 scale = new Vector3(fullSize.x, fullSize.y, 1f);
        if (direction == Direction.Horizontal) scale.x *= val;
        else scale.y *= val;

        if (mFGFilled != null)
        {
            mFGFilled.fillAmount = val;
        }
        else if (foreground != null)
        {
            foreground.localScale = scale;

            if (mFGWidget != null)
            {
                mFGWidget.enabled = val > 0.001f;
                mFGWidget.MarkAsChanged();
            }
        }

        if (thumb != null)
        {
            Vector3 pos = thumb.localPosition;
            if (direction == Direction.Horizontal) pos.x = scale.x;
            else pos.y = scale.y;
            thumb.localPosition = pos;
        }

        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            current = this;
            eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
            current = null;
        }
    }

    /// <summary>
    /// A drag moves the value by the dragged distance over the full size.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;

        float length = (direction == Direction.Horizontal) ? fullSize.x : fullSize.y;
        float move = (direction == Direction.Horizontal) ? delta.x : delta.y;
        if (length == 0f) return;

        Set(rawValue + move / length, false);
    }

    void OnPress(bool pressed)
    {
        if (pressed || !enabled) return;

        if (eventReceiver != null && !string.IsNullOrEmpty(functionName_Release))
        {
            current = this;
            eventReceiver.SendMessage(functionName_Release, gameObject, SendMessageOptions.DontRequireReceiver);
            current = null;
        }
    }
}
