using UnityEngine;

/// <summary>
/// Marks an object inside a prefab so scripts can find it with GetComponentInChildren, e.g. the
/// anchor a recruit effect parents the hero model to.
/// </summary>
public class CCustomID : MonoBehaviour
{
}
