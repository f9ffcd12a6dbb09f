/*
 * When a drag ends on a grid, sets the grid's focus index to one past the index of the grid's
 * current position. Outside test mode, it also plays the button-scale sound of the child at that
 * position, if the child has one and its sound is on.
 */
using UnityEngine;

public class DragObject_GridFocus : MonoBehaviour
{
    void OnFinishDrag(Transform targetGrid)
    {
        UIGrid grid = targetGrid.GetComponent<UIGrid>();
        if ((bool)grid)
        {
            int posIndex = grid.PositionToIndex();

            grid.SetFocusIndex(posIndex + 1);

            // The index is checked against the child count before GetChild, which throws for an
            // index past the last child.
            if (posIndex < grid.transform.childCount)
            {
                GameObject tempChild = grid.transform.GetChild(posIndex).gameObject;
                if (!NGUI_Main.IsTest)
                {
                    UIButtonScale btnscale = tempChild.GetComponent<UIButtonScale>();
                    if (btnscale != null && btnscale.IsSound)
                    {
                        btnscale.ForceSound();                        
                    }
                }
            }
        }
    }
}
