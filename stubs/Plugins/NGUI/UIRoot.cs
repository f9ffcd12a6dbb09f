// NGUI replacement: UIRoot, the top of a UI hierarchy; its scale turns screen pixels into UI units.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static List<UIRoot> mRoots = new List<UIRoot>();

    /// <summary>
    /// The screen height the UI is laid out for; the root scales the UI to fit the real screen.
    /// </summary>
    public int manualHeight = 720;

    Transform mTrans;

    void Awake()
    {
        mTrans = transform;
        mRoots.Add(this);
    }

    void OnDestroy()
    {
        mRoots.Remove(this);
    }

    void Update()
    {
        if (manualHeight <= 0) return;

        float size = 2f / manualHeight;
        Vector3 ls = mTrans.localScale;

        if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) ||
            !(Mathf.Abs(ls.y - size) <= float.Epsilon) ||
            !(Mathf.Abs(ls.z - size) <= float.Epsilon))
        {
            mTrans.localScale = new Vector3(size, size, size);
        }
    }

    /// <summary>
    /// Sends the message with the parameter to every object under every UI root.
    /// </summary>
    static public void Broadcast(string funcName, object param)
    {
        UIRoot[] roots = mRoots.ToArray();
        for (int i = 0; i < roots.Length; ++i)
        {
            UIRoot root = roots[i];
            if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }
}
