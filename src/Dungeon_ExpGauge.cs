using UnityEngine;

/// <summary>
/// The hero's experience gauge in the dungeon.
/// </summary>
public class Dungeon_ExpGauge : MonoBehaviour
{
    public UISlider slider;

    public void Init()
    {
        SetSliderValue(0.0f);
    }

    /// <summary>
    /// fRate runs from 0 (empty) to 1 (full).
    /// </summary>
    public void SetSliderValue(float fRate)
    {
        if (slider != null)
        {
            slider.sliderValue = Mathf.Clamp01(fRate);
        }
    }
}
