/*
 * Shows patch progress in two labels. Start_Patch sets the message and blanks the percent,
 * SetPercent writes an integer followed by a percent sign, and Clear empties both labels.
 */
using UnityEngine;

public class PatchLoading : MonoBehaviour
{
	public UILabel		text_Message;
	public UILabel		text_Percent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Clear()
	{
		UIHelper.ClearLabel(text_Message);
		UIHelper.ClearLabel(text_Percent);
	}
	
	public void Start_Patch(string text)
	{
		SetText(text);
		UIHelper.ClearLabel(text_Percent);
	}
	
	public void SetText(string text)
	{
		text_Message.text	= text;
	}
	
	public void SetPercent(int percent)
	{
		text_Percent.text	= string.Format("{0}%", percent);
	}
}
