/*
 * Holds an editor-set integer Index; Start asserts it was changed from zero.
 */
using UnityEngine;

using ION.Rule;


public class TutorialFocusPos_Unit : MonoBehaviour
{
    public int Index = 0;

    void Start()
    {
        CDebugRule.Assert(string.Empty, Index != 0);
    }

    void Update()
    {

    }
}
