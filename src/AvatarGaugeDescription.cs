/*
 * Fills one gauge panel: two labels get the class name and the description, and a slider shows
 * either a current/maximum ratio with an HP or EXP caption or a plain rate. Each member skips a
 * widget that is not assigned.
 */
using UnityEngine;

public class AvatarGaugeDescription : MonoBehaviour
{
    public UILabel textClassName;
    public UILabel textWorkDescription;

    public UISlider slider;
    public UILabel textGauge;

    private const string stringFormatXP = "EXP : {0}/{1}";
    private const string stringFormatHP = "HP : {0}/{1}";

    public void SetData(string className, string strDescription)
    {
        if (textClassName != null)
        {
            textClassName.text = className;
        }

        if (textWorkDescription != null)
        {
            textWorkDescription.text = strDescription;
        }
    }

    /// <summary>
    /// 게이지 바를 갱신한다.
    /// </summary>
    public void SetGauge(bool bHp, int nCurrent, int nMax)
    {
        if (slider != null)
        {
            // Both ints are cast to float before dividing, so 30 of 120 gives 0.25 instead of the
            // 0 that integer division would give.
            slider.sliderValue = ((float)(nCurrent)) / ((float)(nMax));

            if (bHp)
            {
                textGauge.text = string.Format(stringFormatHP, nCurrent, nMax);
            }
            else
            {
                textGauge.text = string.Format(stringFormatXP, nCurrent, nMax);
            }
        }
    }

    public void SetGauge(float fRate)
    {
        if (slider != null)
        {
            slider.sliderValue = fRate;
        }
    }
}
