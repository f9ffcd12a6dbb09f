// NGUI replacement: NGUITools, the helper functions the UI code calls (children, activation, layers, text symbols).
using System.Text;
using UnityEngine;

/// <summary>
/// Static helpers for building and switching the UI hierarchy.
/// </summary>
static public class NGUITools
{
    /// <summary>
    /// Where AddChild_FarAway puts a new child until a grid or table lays it out.
    /// </summary>
    static public readonly Vector3 farAwayPosition = new Vector3(10000f, 10000f, 0f);

    /// <summary>
    /// Sound is not played by the stand-in: the call is accepted and nothing happens.
    /// </summary>
    static public void PlaySound(string path)
    {
    }

    /// <summary>
    /// Creates an instance of the prefab under the parent, at the parent's origin with unit scale and the parent's layer.
    /// </summary>
    static public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// As AddChild, but the new child starts far away, so it shows nowhere until the grid or table repositions it.
    /// </summary>
    static public GameObject AddChild_FarAway(GameObject parent, GameObject prefab)
    {
        GameObject go = AddChild(parent, prefab);
        if (go != null) go.transform.localPosition = farAwayPosition;
        return go;
    }

    /// <summary>
    /// As AddChild, but the child keeps the prefab's own local position, rotation and scale.
    /// </summary>
    static public GameObject AddChild_PrefabBase(GameObject parent, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            Vector3 pos = prefab.transform.localPosition;
            Quaternion rot = prefab.transform.localRotation;
            Vector3 scale = prefab.transform.localScale;
            t.parent = parent.transform;
            t.localPosition = pos;
            t.localRotation = rot;
            t.localScale = scale;
            go.layer = parent.layer;
        }
        return go;
    }

    static GameObject Instantiate(GameObject prefab)
    {
        if (prefab == null) return new GameObject();
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null) go.name = prefab.name;
        return go;
    }

    /// <summary>
    /// Moves the child under the new parent and puts it at the parent's origin.
    /// </summary>
    static public void ChangeParent_PositionSetZero(GameObject child, GameObject parent)
    {
        if (child == null) return;
        Transform t = child.transform;
        t.parent = (parent != null) ? parent.transform : null;
        t.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Exchanges the local positions of two transforms.
    /// </summary>
    static public void SwapPosition(Transform a, Transform b)
    {
        if (a == null || b == null) return;
        Vector3 pos = a.localPosition;
        a.localPosition = b.localPosition;
        b.localPosition = pos;
    }

    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    static public void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;

        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Destroys the object; a component's own game object goes with it, and a game object is first taken out of its parent.
    /// </summary>
    static public void Destroy(Object obj)
    {
        if (obj == null) return;

        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    /// <summary>
    /// Looks for the component on the object and then on each parent in turn.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;

        Transform t = go.transform;
        while (t != null)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// All the active components of the type in the scene.
    /// </summary>
    static public T[] FindActive<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>();
    }

    /// <summary>
    /// Shows or hides the object. Showing also shows the children when all of them are hidden.
    /// </summary>
    static public void SetActive(GameObject go, bool state)
    {
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    /// <summary>
    /// SetActive that does nothing for a missing object.
    /// </summary>
    static public void SetActive_NullCheck(GameObject go, bool state)
    {
        if (go != null) SetActive(go, state);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);

        // When at least one child is shown the children keep their own states.
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            if (t.GetChild(i).gameObject.activeSelf) return;
        }

        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Activate(t.GetChild(i));
        }
    }

    /// <summary>
    /// Whether the object is shown, its parents included.
    /// </summary>
    static public bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Removes the colour symbols ([RRGGBB] and [-]) from the text.
    /// </summary>
    static public string StripSymbols(string text)
    {
        if (text == null) return null;

        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            int len = ParseSymbol(text, i);
            if (len > 0)
            {
                i += len;
                continue;
            }
            sb.Append(text[i]);
            ++i;
        }
        return sb.ToString();
    }

    /// <summary>
    /// The length of the colour symbol starting at index, or 0 when none starts there.
    /// </summary>
    static public int ParseSymbol(string text, int index)
    {
        if (text[index] != '[') return 0;

        if (index + 2 < text.Length && text[index + 1] == '-' && text[index + 2] == ']') return 3;

        if (index + 7 < text.Length && text[index + 7] == ']')
        {
            for (int i = 1; i < 7; ++i)
            {
                if (System.Uri.IsHexDigit(text[index + i]) == false) return 0;
            }
            return 8;
        }
        return 0;
    }
}
