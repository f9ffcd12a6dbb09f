/*
 * Shows a class icon with a name and a description taken from one string split at its first
 * newline. SetData clears both labels first.
 */
using UnityEngine;
using System;

public class Unit_IconClassType : Unit_IconBase
{
	public UILabel textName;
	public UILabel textDescription;
	
	public void SetData(UInt32 idxIcon, string description)
	{
		Clear();
		
		IconIndex = idxIcon;
		
		if(textName != null)
		{
		    // The split limit of 2 keeps any later newlines inside the description. The assert
		    // expects at least two parts.
		    string[] strTextList = description.Split(new char[] { '\n' }, 2, StringSplitOptions.RemoveEmptyEntries);
			ION.Rule.CDebugRule.Assert(string.Empty, strTextList.Length >= 2);
		    textName.text = strTextList[0];
			textDescription.text = strTextList[1];
		}
	}

    private void Clear()
    {
        UIHelper.ClearLabel(textName);
        UIHelper.ClearLabel(textDescription);
    }
}
