// NGUI replacement: TweenColor, changes the colour of its object's widget from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    bool mFound = false;

    UIWidget widget
    {
        get
        {
            if (!mFound)
            {
                mFound = true;
                mWidget = GetComponentInChildren<UIWidget>();
            }
            return mWidget;
        }
    }

    /// <summary>
    /// The colour of the object's widget now; setting it changes the widget.
    /// </summary>
    public Color color
    {
        get { return (widget != null) ? widget.color : Color.white; }
        set
        {
            if (widget != null) widget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    /// <summary>
    /// Changes the colour from the one it has to color over duration seconds.
    /// </summary>
    static public TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
