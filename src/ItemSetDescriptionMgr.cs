/*
 * Builds the text of an item-set panel. SetUnionIndex looks up the set in the ITEM_SET table and
 * lists its item names, coloring each by whether the hero has that item equipped. It then looks up
 * the UNION_LINK table and lists the set's ability descriptions, colored by whether the whole set
 * is active on the hero. The descriptions go to Text_OptionDescription, or are appended under
 * Text_ItemNames when that label is not assigned.
 */
using UnityEngine;
using TABLE_TYPE = ION.Rule.TABLE_TYPE;
using ION.Simulation;
using ION.Share;
using ION.Rule;



public class ItemSetDescriptionMgr : MonoBehaviour
{
    public UILabel Text_ItemNames;
	public UILabel Text_OptionDescription;
	public bool IsIncludeTitle = false;

	/// <summary>
	/// Shows and clears the panel before filling it. If either table lookup fails, it logs and
	/// returns early, and any text already written stays on the labels.
	/// </summary>
	public virtual void SetUnionIndex( uint idxUnion, bool bEquip = true )
	{
		Open();
		Clear();
		if( IsIncludeTitle )
		{
			// The title lines are written before the lookups, so they still show when a lookup
			// fails.
			Text_ItemNames.text = "<" + UIHelper.STR(400012001) + ">" + "\\n";
			
			if( Text_OptionDescription != null )
			{
				Text_OptionDescription.text = "<" + UIHelper.STR(400012002) + ">" + "\\n";
			}
		}

		CClientAvatar Hero = HeroFaceView.Hero;

		CItemSetTable rItemSetTbl = null;
		if( false == CClientShareComponent.Instance.LookupTable<ION.Share.CItemSetTable>( TABLE_TYPE.ITEM_SET, ref rItemSetTbl ) )
		{
			CDebugRule.Error("Table Error : TABLE_TYPE.ITEM_SET");
			return ;
		}

		CItemSet rUnion = null;
		if( false == rItemSetTbl.LookupData( idxUnion, ref rUnion ) )
		{
			CDebugRule.Error("rItemSetTbl error : idxUnion : " + idxUnion );
			return ;
		}
		
		// Item Name
		bool bIsFirst = false;
		foreach( uint idxItem in rUnion.ItemList )
		{
		    if( bIsFirst )
		    {
		        Text_ItemNames.text += "\\n";
		    }
			
			string str = UITableHelper.instance.GetItemName( idxItem );
			str = UIHelper.NewlineToSpace( str );
			
			// 구문 착용중이라면
			if( UIHelper.IsExistEquipItem( Hero, idxItem ) == true )
			{
				str = UIString.Color.Func_AddColor( str, "[FFC44D]" );
			}
			else
			{
				str = UIString.Color.Func_AddColor( str, "[5A4E46]" );
			}
			
			Text_ItemNames.text += str;
			bIsFirst = true;
        }
		
		// Option Desc
		bool bIsActiveUnion = false;
		if( Hero != null )
		{
			bIsActiveUnion = UIHelper.IsActiveUnion( Hero, idxUnion );
		}
		
		string strOptionDesc = string.Empty;

		CUnionLinkTable rUnionLinkTbl = null;
		if( false == CClientShareComponent.Instance.LookupTable<ION.Share.CUnionLinkTable>( TABLE_TYPE.UNION_LINK, ref rUnionLinkTbl ) )
		{
			CDebugRule.Error("Table Error : TABLE_TYPE.UNION_LINK");
			return ;
		}

		CUnionLink rLink = null;
		if( false == rUnionLinkTbl.LookupData( idxUnion, ref rLink ) )
		{
			CDebugRule.Error("rUnionLinkTable error : idxUnion : " + idxUnion );
			return ;
		}


		// Starts true and turns false, the reverse of bIsFirst, but with the same effect: no
		// separator before the first description.
		bool bIsFirst2 = true;
		foreach( CAbilityBundle rAbility in rLink.AbilityList )
		{
			
		    if( bIsFirst2 == false )
		    {
		        strOptionDesc += "\\n";
		    }
		    strOptionDesc += UITableHelper.instance.GetAbilityDescripiotn( (uint)rAbility.AbilityIndex );
			bIsFirst2 = false;
		}
		
		// 구문 착용중이라면
		if(bIsActiveUnion == true )
		{
			strOptionDesc = UIString.Color.Func_AddColor( strOptionDesc, "[FFC44D]" );
		}
		else
		{
			strOptionDesc = UIString.Color.Func_AddColor( strOptionDesc, "[5A4E46]" );
		}
		 
		
		// 개별 설명이 표시되는 UI 가 없는 경우 기본설명의 라벨에 같이 표시한다.
		// If there is no UI that displays individual descriptions, the label of the default description is displayed together.
		if( Text_OptionDescription != null )
		{
			Text_OptionDescription.text += strOptionDesc;
		}
		else
		{
			// Two separators and the option title keep the descriptions apart from the item names
			// on the shared label.
			Text_ItemNames.text += "\\n";
			Text_ItemNames.text += "\\n";
		
			Text_ItemNames.text += "<" + UIHelper.STR(400012002) + ">" + "\\n";
			Text_ItemNames.text += strOptionDesc;
		}
	}

	public virtual void Clear()
	{
        UIHelper.ClearLabel(Text_ItemNames);
        UIHelper.ClearLabel(Text_OptionDescription);
    }

	void OnClick_Close()
	{
		Close();
	}
	
	public void Close()
    {
       NGUITools.SetActive( gameObject, false );
	}

    public void Open()
    {
       NGUITools.SetActive( gameObject, true );
	}
}
