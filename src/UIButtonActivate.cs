using UnityEngine;

/// <summary>
/// Activates or deactivates an object when this button is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// With no target a click does nothing. state true shows the target, false hides it.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
