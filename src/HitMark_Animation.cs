/*
 * Plain serializable data holder with four public float fields and no logic.
 */
using UnityEngine;

[System.Serializable]
public class HitMark_Animation
{
public float height;
public float duringTimeMax;
public float hideTimeMax;
public float delayTime;
}
