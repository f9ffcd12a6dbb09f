// NGUI replacement: TweenPosition, moves its object's local position from one point to another.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedTransform.localPosition = from * (1f - factor) + to * factor;
    }
}
