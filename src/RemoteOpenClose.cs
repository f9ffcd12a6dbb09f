/*
 * Opens or closes by sending OnClick to the assigned starter objects as if they were clicked.
 * RequireReceiver logs an error when nothing handles it.
 */
using UnityEngine;

public class RemoteOpenClose : MonoBehaviour 
{
	public GameObject	starter_Open;
	public GameObject	starter_Close;

	public virtual void Open()
	{
		if ( starter_Open != null )
		{
			starter_Open.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		}
	}

	public virtual void Close()
	{
		if ( starter_Close != null )
		{
			starter_Close.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		}
	}
}
