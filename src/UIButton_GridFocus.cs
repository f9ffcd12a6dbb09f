using UnityEngine;

/// <summary>
/// A grid cell button: a click scrolls its grid so that this cell (ID, counted from 1) is at the start.
/// </summary>
public class UIButton_GridFocus : MonoBehaviour
{
    public UIGrid targetGrid;
    public int ID = 0;

    void OnClick()
    {
        if (enabled && targetGrid != null && ID > 0)
            targetGrid.SetFocusIndex(ID);
    }
}
