/*
 * Shows the socket options of an item. Either SetItem overload hides the panel and returns false
 * when the item is null or cannot hold sockets; otherwise it passes the socket list to SetSockets.
 * SetSockets clears the panel, writes one colored line per filled socket through SetSocket, caps
 * the label width, and hands the same list to the icon grid.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

using System.Collections.Generic;

public class ItemSocketDescriptionMgr : MonoBehaviour
{
    public ItemSocketIconMgr_GridType iconMgr;
    public UILabel Text_ItemDescription;
	/// <summary>
	/// Width, in the label's measured units, above which the description is made to wrap.
	/// </summary>
	public int nDescriptionMaxWidth = 320;

	public virtual bool SetItem( CClientItem rItem )
	{
		if( rItem == null || UIHelper.IsCanHaveSocketOption( rItem ) == false )
		{
			Close();
			return false;
		}

		SetSockets( rItem.SocketList );
		
		return true;
	}

	public virtual bool SetItem( CItemBundle rItem )
	{
		if( rItem == null || UIHelper.IsCanHaveSocketOption( rItem.ItemIndex ) == false )
		{
			Close();
			return false;
		}

		SetSockets( rItem.SocketList );

		return true;
	}

	public void SetSockets( List< uint > aSocketList )
	{
		NGUITools.SetActive( gameObject, true );

		Clear();

		if( Text_ItemDescription != null )
		{
			if( false == UIHelper.IsHaveSocket( aSocketList ) )
			{
				Text_ItemDescription.text = UIHelper.STR(400010025);
			}
			else 
			{
				bool bIsFirst = false;
				
				// Entries equal to 0 are skipped. For a list of 5, 0, 7 two lines are written,
				// with one separator between them.
				for( int i = 0; i < aSocketList.Count; ++i )
				{
					uint idxSocket = aSocketList[ i ];
					if( idxSocket != 0 )
					{
					    if( bIsFirst)
					        Text_ItemDescription.text += "\\n";
					        
						SetSocket( idxSocket );
						bIsFirst = true;
					}
				}
			}

			// The width is reset before measuring. For a measured width of 400 it is set to 320,
			// and for 200 it stays 0.
			Text_ItemDescription.lineWidth = 0;
			if( Text_ItemDescription.processedSize.x >= nDescriptionMaxWidth )
			{
				Text_ItemDescription.lineWidth = nDescriptionMaxWidth;
			}
		}

		if( iconMgr != null )
		{
			iconMgr.SetItem( aSocketList );
		}
	}

	public virtual void Clear()
	{
        UIHelper.ClearLabel(Text_ItemDescription);

		if( iconMgr != null )
		{
			iconMgr.Clear();
		}
	}

	void SetSocket( uint idxSocket )
	{
		CSocketText Rank = null;
		// When the lookup fails, nothing is appended, but the caller has already added a separator
		// for this entry.
		if( UITableHelper.instance.SocketTextTable.LookupData( idxSocket, ref Rank ) == false )
		{
			CDebugRule.Error("rSocketTextTable error ==> idxSocket : " + idxSocket);
			return ;
		}
		
		// The rank's value is used as a format string, and the description fills its placeholder.
		string strSocket = UITableHelper.instance.GetRank2Color( (int)Rank.StepIndex );
	
		Text_ItemDescription.text += string.Format( strSocket, Rank.Description ); // 색은 랭크에서 가져온다.
	}

	void OnClick_Close()
	{
		Close();
	}

	public void Close()
    {
       NGUITools.SetActive( gameObject, false );
	}
}
