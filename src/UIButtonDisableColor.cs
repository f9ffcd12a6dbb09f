using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a button off and on: off, its widgets are tinted disabledColor and its collider stops touches; on, they get
/// their own colours back and the collider takes touches again.
/// </summary>
public class UIButtonDisableColor : MonoBehaviour
{
    public Color disabledColor = Color.grey;

    private Dictionary<UIWidget, Color> m_DefaultColors = null;
    private bool m_bEnable = true;

    public void DoEnable()
    {
        SetEnable(true);
    }

    public void DoDisable()
    {
        SetEnable(false);
    }

    public void SetEnable(bool bEnable)
    {
        if (m_DefaultColors == null)
        {
            m_DefaultColors = new Dictionary<UIWidget, Color>();
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
                m_DefaultColors[w] = w.color;
        }

        Collider col = GetComponent<Collider>();
        if (col != null)
            col.enabled = bEnable;

        if (m_bEnable == bEnable)
            return;
        m_bEnable = bEnable;

        foreach (KeyValuePair<UIWidget, Color> pair in m_DefaultColors)
        {
            if (pair.Key == null)
                continue;

            // The alpha is kept, so a hidden widget stays hidden.
            Color c = bEnable ? pair.Value : disabledColor;
            c.a = pair.Key.color.a;
            pair.Key.color = c;
        }
    }
}
