/*
 * Registers its GameObject under ID as a named focus target with the running Dlg_Tutorial at Start
 * and removes it on destroy; registration needs the dialog to have started first.
 */
using UnityEngine;

using ION.Rule;

public class TutorialUnit : MonoBehaviour
{
    public string ID;


    void Start()
    {
        CDebugRule.Assert("TutorialUnit error", string.IsNullOrEmpty(ID) == false);

        if (Dlg_Tutorial.This != null)
        {
            Dlg_Tutorial.This.AddFocusUnit(ID, gameObject);
        }
        else
        {
            CDebugRule.Error("Dlg_Tutorial.This == null");
        }
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (Dlg_Tutorial.This != null)
        {
            Dlg_Tutorial.This.RemoveFocusUnit(ID);
        }
    }
}
