/*
 * Resets the assigned checkbox without triggering its actions whenever this object is disabled.
 */
using UnityEngine;

public class ResetCheckboxWhenDisable : MonoBehaviour 
{
	public UICheckbox	checkBox;

	void OnDisable()
	{
		checkBox.ForceReset_NoAction();
	}
}
