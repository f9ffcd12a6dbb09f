// NGUI replacement: UICamera, the sender of touch events (OnHover, OnPress, OnSelect, OnDrag, OnClick) to the touched
// object. There is no screen to ray-cast: the host names the touched object through Tap, Press, Release, Drag and Type.
using UnityEngine;

/// <summary>
/// Sends NGUI's touch events to the object that is touched, and to the generic event handler.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The state of one touch (or of the mouse).
    /// </summary>
    public class MouseOrTouch
    {
        public Vector2 pos;             // Where the touch is.
        public Vector2 delta;           // How far it moved since the last event.
        public Vector2 totalDelta;      // How far it moved since it was pressed.
        public GameObject current;      // The object under the touch.
        public GameObject pressed;      // The object the touch went down on.
        public float clickTime = 0f;    // When the last click happened, for double clicks.
        public bool clickAllowed = true;
    }

    /// <summary>
    /// How far a touch may move (in pixels) and still make a click.
    /// </summary>
    static public float touchClickThreshold = 40f;

    /// <summary>
    /// The touch being processed; set while its events are sent, null otherwise.
    /// </summary>
    static public MouseOrTouch currentTouch = null;

    /// <summary>
    /// Receives a copy of every event sent to any object.
    /// </summary>
    static public GameObject genericEventHandler;

    static MouseOrTouch mTouch = new MouseOrTouch();
    static GameObject mSel = null;
    static GameObject mHover = null;

    /// <summary>
    /// The object that has the input focus (it got OnSelect(true)). Setting it moves the focus.
    /// </summary>
    static public GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value) return;

            MouseOrTouch prev = currentTouch;
            currentTouch = mTouch;

            if (mSel != null) Notify(mSel, "OnSelect", false);
            mSel = value;
            if (mSel != null) Notify(mSel, "OnSelect", true);

            currentTouch = prev;
        }
    }

    /// <summary>
    /// The object the pointer is over.
    /// </summary>
    static public GameObject hoveredObject
    {
        get { return mHover; }
    }

    /// <summary>
    /// Sends the event to the object, and a copy to the generic event handler.
    /// </summary>
    static public void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null) return;

        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);

        if (genericEventHandler != null && genericEventHandler != go)
        {
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Whether a touch would reach the object: it is shown, and its collider, when it has one, is on.
    /// </summary>
    static public bool IsTouchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;

        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    /// <summary>
    /// Host: the pointer moves over the object (null: over nothing). Sends OnHover(false) to the old object and
    /// OnHover(true) to the new one.
    /// </summary>
    static public void Hover(GameObject go)
    {
        if (go != null && !IsTouchable(go)) go = null;
        if (mHover == go) return;

        MouseOrTouch prev = currentTouch;
        currentTouch = mTouch;

        if (mHover != null) Notify(mHover, "OnHover", false);
        mHover = go;
        mTouch.current = go;
        if (mHover != null) Notify(mHover, "OnHover", true);

        currentTouch = prev;
    }

    /// <summary>
    /// Host: a touch goes down on the object. Sends OnPress(true) and moves the selection to it.
    /// Returns false (and sends nothing) when the touch cannot reach the object.
    /// </summary>
    static public bool Press(GameObject go)
    {
        if (!IsTouchable(go)) return false;

        MouseOrTouch prev = currentTouch;
        currentTouch = mTouch;

        mTouch.current = go;
        mTouch.pressed = go;
        mTouch.delta = Vector2.zero;
        mTouch.totalDelta = Vector2.zero;
        mTouch.clickAllowed = true;

        Notify(go, "OnPress", true);

        if (mSel != go)
        {
            if (mSel != null) Notify(mSel, "OnSelect", false);
            mSel = go;
            Notify(mSel, "OnSelect", true);
        }

        currentTouch = prev;
        return true;
    }

    /// <summary>
    /// Host: the pressed touch moves by delta pixels. Sends OnDrag(delta) to the pressed object; a move past the click
    /// threshold means the release makes no click.
    /// </summary>
    static public bool Move(Vector2 delta)
    {
        if (mTouch.pressed == null) return false;

        MouseOrTouch prev = currentTouch;
        currentTouch = mTouch;

        mTouch.delta = delta;
        mTouch.pos += delta;
        mTouch.totalDelta += delta;

        if (mTouch.totalDelta.magnitude > touchClickThreshold) mTouch.clickAllowed = false;

        Notify(mTouch.pressed, "OnDrag", delta);

        currentTouch = prev;
        return true;
    }

    /// <summary>
    /// Host: the touch comes up. Sends OnPress(false) to the pressed object, then OnClick (and OnDoubleClick for a
    /// second click within a third of a second) when the touch did not drag away.
    /// </summary>
    static public bool Release()
    {
        GameObject go = mTouch.pressed;
        if (go == null) return false;

        MouseOrTouch prev = currentTouch;
        currentTouch = mTouch;

        Notify(go, "OnPress", false);

        if (mTouch.clickAllowed && mTouch.current == go && IsTouchable(go))
        {
            float time = Time.realtimeSinceStartup;
            Notify(go, "OnClick", null);

            if (mTouch.clickTime + 0.35f > time) Notify(go, "OnDoubleClick", null);
            mTouch.clickTime = time;
        }

        mTouch.pressed = null;
        mTouch.current = null;
        currentTouch = prev;
        return true;
    }

    /// <summary>
    /// Host: a whole tap on the object: hover, press, release (with its click), and the pointer leaves.
    /// Returns false when the touch cannot reach the object.
    /// </summary>
    static public bool Tap(GameObject go)
    {
        if (!IsTouchable(go)) return false;

        Hover(go);
        Press(go);
        Release();
        Hover(null);
        return true;
    }

    /// <summary>
    /// Host: presses the object, drags it by delta pixels and lets go (no click follows).
    /// </summary>
    static public bool Drag(GameObject go, Vector2 delta)
    {
        if (!Press(go)) return false;

        Move(delta);
        mTouch.clickAllowed = false;
        Release();
        return true;
    }

    /// <summary>
    /// Host: taps the object to give it the focus, then types the text into it as keys and presses Enter.
    /// Returns false when the object has no text input or cannot be touched.
    /// </summary>
    static public bool Type(GameObject go, string text)
    {
        if (go == null) return false;

        UIInput input = go.GetComponent<UIInput>();
        if (input == null || !Tap(go)) return false;

        input.selected = true;
        input.Append(text);
        input.Append("\n");
        return true;
    }

    /// <summary>
    /// Whether a touch is now down on the UI or the pointer is over it.
    /// </summary>
    public bool DidAnyPointerHitUI()
    {
        return mTouch.pressed != null || mHover != null;
    }
}
