// NGUI replacement: UISwitchTween, turns a target's tweens on (played forward) or off (played back).
using UnityEngine;

/// <summary>
/// Plays the tweens of tweenGroup on the target forward for "on" and in reverse for "off".
/// </summary>
public class UISwitchTween : MonoBehaviour
{
    [HideInInspector]
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;

    public void Play(bool bOn)
    {
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();

        for (int i = 0, imax = tweens.Length; i < imax; ++i)
        {
            if (tweens[i].tweenGroup == tweenGroup) tweens[i].Play(bOn);
        }
    }
}
