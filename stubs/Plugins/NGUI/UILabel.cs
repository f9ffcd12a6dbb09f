// NGUI replacement: UILabel, a widget that holds and lays out a line or block of text (measured, not drawn).
using UnityEngine;

/// <summary>
/// A text widget: its text is wrapped to lineWidth and measured with its font.
/// </summary>
public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mMaxLineWidth = 0;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;

    bool mShouldBeProcessed = true;
    string mProcessedText = null;
    Vector2 mSize = Vector2.zero;

    public UIFont font
    {
        get { return mFont; }
        set
        {
            if (mFont != value)
            {
                mFont = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The text as it was given (colour symbols included).
    /// </summary>
    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The widest a line may be, in pixels; 0 lets lines run on.
    /// </summary>
    public int lineWidth
    {
        get { return mMaxLineWidth; }
        set
        {
            if (mMaxLineWidth != value)
            {
                mMaxLineWidth = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The most lines shown; 0 means no limit.
    /// </summary>
    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set
        {
            if (mMaxLineCount != value)
            {
                mMaxLineCount = Mathf.Max(value, 0);
                MarkAsChanged();
            }
        }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set
        {
            if (mEffectStyle != value)
            {
                mEffectStyle = value;
                mChanged = true;
            }
        }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set
        {
            if (mEffectColor != value)
            {
                mEffectColor = value;
                if (mEffectStyle != Effect.None) mChanged = true;
            }
        }
    }

    /// <summary>
    /// The laid-out text's size in units of the local scale (the scale is the font's line height in pixels).
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mSize;
        }
    }

    /// <summary>
    /// The laid-out text's size in pixels.
    /// </summary>
    public Vector2 processedSize
    {
        get
        {
            Vector3 scale = cachedTransform.localScale;
            return Vector2.Scale(relativeSize, new Vector2(scale.x, scale.y));
        }
    }

    public override void MarkAsChanged()
    {
        mShouldBeProcessed = true;
        base.MarkAsChanged();
    }

    void ProcessText()
    {
        mShouldBeProcessed = false;
        mChanged = true;

        UIFont printer = mFont;
        while (printer != null && printer.replacement != null) printer = printer.replacement;

        if (printer == null)
        {
            mProcessedText = mText;
            mSize = Vector2.one;
            return;
        }

        float scale = Mathf.Abs(cachedTransform.localScale.x);
        float width = (mMaxLineWidth > 0 && scale > 0f) ? mMaxLineWidth / scale : 0f;

        mProcessedText = printer.WrapText(mText, width, mMaxLineCount != 1, mEncoding, mMaxLineCount);
        mSize = !string.IsNullOrEmpty(mProcessedText) ? printer.CalculatePrintedSize(mProcessedText, mEncoding) : Vector2.one;
    }

    /// <summary>
    /// Sets the scale to the font's line height, so one unit of relativeSize is one line.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (mFont != null)
        {
            float pixelSize = mFont.size;
            Transform t = cachedTransform;
            t.localScale = new Vector3(pixelSize, pixelSize, 1f);

            Vector3 pos = t.localPosition;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            t.localPosition = pos;
            MarkAsChanged();
        }
        else base.MakePixelPerfect();
    }
}
