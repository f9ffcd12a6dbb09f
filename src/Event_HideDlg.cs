using UnityEngine;

/// <summary>
/// 해당 Dlg가 Hide 될때 이벤틀 발동한다
/// </summary>

public class Event_HideDlg : MonoBehaviour
{
	public MyUIUnit_DLG targetDlg;
	public GameObject eventTarget;
	public string eventFunction;		//parametar는 GameObject하나만 딸린다
	private void Start()
	{
		if (targetDlg == null)
		{
			targetDlg = GetComponent<MyUIUnit_DLG>();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Disabling the object is treated as the dialog being hidden; the event object is passed as
	/// the only argument, and a missing receiver is ignored.
	/// </summary>
	private void OnDisable()
	{
		if (eventTarget != null && string.IsNullOrEmpty(eventFunction) == false)
		{
			eventTarget.SendMessage(eventFunction, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
