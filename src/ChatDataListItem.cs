/*
 * Fills one chat row. The name is wrapped in parentheses inside an NGUI color tag chosen by the
 * name type, and the message is shown unchanged.
 */
using UnityEngine;

public class ChatDataListItem : MonoBehaviour
{
	public UILabel textName;
	public UILabel textMessage;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public bool SetData(string name, string message, Dlg_Chat.CHAT_NAME_TYPE eNameType)
	{
		string format;
		switch(eNameType)
		{
		case Dlg_Chat.CHAT_NAME_TYPE.Me:
			format = "[66FFFF]({0})[-]";
			break;
		case Dlg_Chat.CHAT_NAME_TYPE.Friend:
			format = "[CE66FF]({0})[-]";
			break;
		// Any type other than Me or Friend gets this third color.
		default:
			format = "[F0F040]({0})[-]";
			break;
		}

		textName.text = string.Format(format, name);
		textMessage.text = message;
		// The result is true on every path.
		return true;
	}

}
