// NGUI replacement: SpringPosition, pulls its object's local position to a target, quickly at first and then slower.
using UnityEngine;

/// <summary>
/// Moves the object toward target each frame; on arrival it calls onFinished and the receiver's callWhenFinished.
/// </summary>
public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    [HideInInspector]
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    Transform mTrans;
    float mThreshold = 0f;
    Vector3 mOffset = Vector3.zero;

    /// <summary>
    /// How far the spring moves the object: target less the position it started from.
    /// </summary>
    public Vector3 Offset
    {
        get { return mOffset; }
    }

    void Start()
    {
        mTrans = transform;
    }

    void Update()
    {
        if (mTrans == null) mTrans = transform;

        float delta = Time.deltaTime;

        if (mThreshold == 0f) mThreshold = (target - mTrans.localPosition).magnitude * 0.001f;

        // Moves a share of the remaining way that grows with strength and frame time.
        float t = 1f - Mathf.Exp(-strength * delta);
        mTrans.localPosition = Vector3.Lerp(mTrans.localPosition, target, t);

        if (mThreshold >= (target - mTrans.localPosition).magnitude)
        {
            mTrans.localPosition = target;
            enabled = false;

            if (onFinished != null) onFinished();
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Starts a spring on the object toward pos (the object's own spring is reused).
    /// </summary>
    static public SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();

        sp.mTrans = go.transform;
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.mThreshold = 0f;
        sp.mOffset = pos - go.transform.localPosition;

        if (!sp.enabled) sp.enabled = true;
        return sp;
    }
}
