// NGUI replacement: UIButtonTween, plays the tweens of a target object when its button is clicked.
using UnityEngine;

/// <summary>
/// On a click, plays the target's tweens of tweenGroup (showing the target first when it is hidden).
/// </summary>
public class UIButtonTween : MonoBehaviour
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    [HideInInspector]
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool includeChildren = false;

    void OnClick()
    {
        if (enabled) Play();
    }

    void Play()
    {
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;

        if (!NGUITools.GetActive(go)) NGUITools.SetActive(go, true);

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();

        for (int i = 0, imax = tweens.Length; i < imax; ++i)
        {
            UITweener tw = tweens[i];
            if (tw.tweenGroup != tweenGroup) continue;

            bool forward = playDirection == Direction.Forward;
            if (playDirection == Direction.Toggle) forward = tw.tweenFactor < 0.5f;

            tw.Play(forward);
            if (resetOnPlay) tw.Reset();
        }
    }
}
