/*
 * Exposes the inspector-assigned HeroPosition object through a read-only property.
 */
using UnityEngine;

public class View_Hero_Temp : MyUIUnit_MultiViewBase
{
    public GameObject HeroPosition;

    public GameObject Hero_Position { get { return HeroPosition; } }
}
