using UnityEngine;

/// <summary>
/// The reward shown for a work: how many items it gives and its experience.
/// </summary>
public class CSetReward : MonoBehaviour
{
    public UILabel textCount;
    public UILabel textExp;

    public void SetCount(int nCount)
    {
        if (textCount != null)
        {
            textCount.text = string.Format("x{0}", nCount);
        }
    }

    public void SetExp(int nExp)
    {
        if (textExp != null)
        {
            textExp.text = nExp.ToString();
        }
    }
}
