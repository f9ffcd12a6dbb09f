/*
 * Fills the UILabel on this object with the text for MessageTextID. This happens once, on the
 * first Update where NGUI_Main.IsLive is true and the ID is nonzero.
 */
using UnityEngine;

// ¾إ½ؤ ID -> ¸Ţ¼¼Áö ID -> ¸Ţ¼¼Áö °بجؤ 

public class TextIDToText : MonoBehaviour
{
	public int	MessageTextID;
	private bool m_bSet;

	void Start()
	{
	}
	
	void Update()
	{
		if(!m_bSet)
		{
			if(NGUI_Main.IsLive == true && MessageTextID != 0)
			{
				SetText();
				m_bSet = true;
			}
		}
	}
	
	void SetText()
	{		
		UILabel label = GetComponent<UILabel>();
		if(label != null)
		{
			label.text = UIHelper.STR((uint)MessageTextID);
		}
	}
}
