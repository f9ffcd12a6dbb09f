/*
 * Stores one invite message, shows its text in a label and keeps the message so callers can read
 * it back.
 */
using UnityEngine;
using ION.Share;
public class Unit_InviteMessage : MonoBehaviour
{
	public UILabel TextMessage;

	private CInviteMessage m_inviteMessage;

	public CInviteMessage InviteMessage { get { return m_inviteMessage; } }

	void Start ()
	{

	}

	void Update ()
	{

	}

	public void SetMessage(CInviteMessage inviteMessage)
	{
		m_inviteMessage = inviteMessage;
		TextMessage.text = inviteMessage.strMessage;
	}
}
