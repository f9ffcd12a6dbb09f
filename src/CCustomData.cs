using UnityEngine;

/// <summary>
/// Carries any object a script wants to keep on a game object, e.g. the tutorial's step data on
/// a helper figure.
/// </summary>
public class CCustomData : MonoBehaviour
{
    public object UserData;
}
