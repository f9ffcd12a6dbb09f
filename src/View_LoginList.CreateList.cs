using UnityEngine;
using System.Collections;

public partial class View_LoginList
{
	/// <summary>
	/// One row per account the window was opened with (an ArrayList of ID_Info). A row shows the
	/// account key, which OnClick_ID reads back from the label, and sends its click to this view.
	/// </summary>
	void		CreateList()
	{
		Clear();

		ArrayList ltAccount = UserData as ArrayList;
		if( ltAccount != null )
		{
			foreach( ID_Info id in ltAccount )
			{
				GameObject go = NGUITools.AddChild( Grid_ID.gameObject, prefabListIcon );

				Icon_LoginList icon = go.GetComponent<Icon_LoginList>();
				icon.SetData( id.pkAccount.ToString() );

				UIButtonMessage buttonMessage = go.GetComponent<UIButtonMessage>();
				if( buttonMessage == null )
					buttonMessage = go.AddComponent<UIButtonMessage>();
				buttonMessage.target = gameObject;
				buttonMessage.functionName = "OnClick_ID";

				if( sampleDragObject != null )
				{
					UIDragObject dragObject = go.AddComponent<UIDragObject>();
					dragObject.Copy( sampleDragObject );
				}

				m_list.Add( go );
			}
		}

		Grid_ID.repositionNow = true;
	}
}
