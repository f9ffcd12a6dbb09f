/*
 * Shows one mission step as cleared or not cleared and labels it with its step number.
 */
using UnityEngine;

public class Unit_DungeonMissionStep : MonoBehaviour
{
    public GameObject obj_Clear;
    public GameObject obj_Yet;
    public UILabel text_Step;

    public void SetData(bool bClear, int nStep)
    {
        if (null != obj_Clear)
        {
            UIWidget[] widgets = obj_Clear.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in widgets)
            {
                Color color = widget.color;
                // Only the alpha of every widget under each group changes; both groups stay
                // active, and exactly one of them is opaque.
                color.a = bClear ? 1 : 0;
                widget.color = color;
            }
        }

        if (null != obj_Yet)
        {
            UIWidget[] widgets = obj_Yet.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in widgets)
            {
                Color color = widget.color;
                color.a = bClear ? 0 : 1;
                widget.color = color;
            }
        }
        
        if (null != text_Step)
        {
            // Step 2 reads "EP2".
            text_Step.text = string.Format("EP{0}", nStep);
        }
    }
}
