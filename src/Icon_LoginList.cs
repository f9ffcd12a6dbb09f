/*
 * Shows one login ID string on the label of a list entry.
 */
using UnityEngine;

public class Icon_LoginList : UnityEngine.MonoBehaviour
{
	public UILabel		textLoginID;
	
	public void	SetData(string strID)
	{
		textLoginID.text = strID;
	}
}
