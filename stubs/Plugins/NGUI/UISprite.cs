// NGUI replacement: UISprite, a widget that shows one sprite of an atlas (looked up, not drawn).
using UnityEngine;

/// <summary>
/// A widget showing the sprite of its atlas named spriteName.
/// </summary>
public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] Type mType = Type.Simple;
    [SerializeField] float mFillAmount = 1.0f;

    protected UIAtlas.Sprite mSprite;
    bool mSpriteSet = false;

    /// <summary>
    /// How the sprite fills the widget.
    /// </summary>
    public virtual Type type
    {
        get { return mType; }
        set
        {
            if (mType != value)
            {
                mType = value;
                MarkAsChanged();
            }
        }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                mSpriteSet = false;
                mSprite = null;
                MarkAsChanged();
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                mSpriteSet = false;
                mSprite = null;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The atlas sprite that spriteName names, or null when the atlas has none.
    /// </summary>
    public UIAtlas.Sprite sprite
    {
        get
        {
            if (!mSpriteSet)
            {
                mSprite = (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
                mSpriteSet = true;
            }
            return mSprite;
        }
    }

    /// <summary>
    /// How much of a filled sprite shows, from 0 to 1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val)
            {
                mFillAmount = val;
                mChanged = true;
            }
        }
    }

    /// <summary>
    /// Setting it true marks the sprite for a rebuild; it reads whether one is pending.
    /// </summary>
    public bool SetChanged
    {
        get { return mChanged; }
        set
        {
            if (value) MarkAsChanged();
        }
    }

    /// <summary>
    /// Looks the sprite up again; with force even when the name did not change.
    /// </summary>
    public void UpdateUVs(bool force)
    {
        if (force || !mSpriteSet)
        {
            mSpriteSet = false;
            if (sprite != null) mChanged = true;
        }
    }

    /// <summary>
    /// Sets the scale to the sprite's size in pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = sprite;

        if (sp == null || type == Type.Sliced || type == Type.Tiled)
        {
            base.MakePixelPerfect();
            return;
        }

        Transform t = cachedTransform;
        Vector3 scale = t.localScale;
        scale.x = Mathf.RoundToInt(Mathf.Abs(sp.outer.width));
        scale.y = Mathf.RoundToInt(Mathf.Abs(sp.outer.height));
        scale.z = 1f;
        t.localScale = scale;

        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;
    }
}
