/*
 * Shows a PVP info popup beside a source icon in several steps. Open parks the popup off-screen
 * and asks the table for a layout, and SetAvatar fills the LP and ability labels and schedules
 * another layout for the next Update. When OnTableReposition arrives, the popup broadcasts SetSize
 * and counts down two frames, then moves itself next to the icon. Update drives both countdowns,
 * so Open(itemIcon) must have set the source transform before the placement countdown reaches
 * zero.
 */
using UnityEngine;

public class PVPPopupDescriptionMgr : MonoBehaviour
{
	/// <summary>
	/// A label at least this wide is wrapped at this width; a narrower one keeps lineWidth 0 and
	/// sizes to its text.
	/// </summary>
	const int	nDescriptionMaxWidth = 320;

	public UITable			mainTable;
	public UILabel			Text_Title;
	public UILabel			Text_LP;
	public UILabel			Text_Ablility;
	public GameObject		CloseObject;

	/// <summary>
	/// Frames left before the popup is moved next to the source; 0 means there is nothing pending.
	/// </summary>
	private int				m_repositionNow;

	public int RepositionNow
	{
		get{ return m_repositionNow; }
		set{ m_repositionNow = value;}
	}

	private Transform 		m_SourceTrans;

	private	bool				m_bOpened;
	public bool IsOpened
	{
		get{ return m_bOpened; }
	}

	/// <summary>
	/// Frames left before mainTable is asked to lay out again; SetAvatar sets it to 1 so the
	/// request lands on the next Update.
	/// </summary>
	private int		m_nTableRepositionCount;	// TableReposition °¡ ÀÌ»óÇÏ°Ô µÇ´Â ¹®Á¦ÇØ°á

	#region PVPPopupDescriptionMgr

	void Start()
	{
		UIAnchor	kAnchor		= NGUITools.FindInParents<UIAnchor>(this.gameObject);
		if( kAnchor != null )
		{
			kAnchor.uiCamera	= NGUI_Main.Instance.NGUIMainCamera.camera;
		}
	}

	void Update()
	{
		if(RepositionNow > 0)
		{
			RepositionNow--;
			if(RepositionNow == 0)
			{
				Vector2 vSockSize					= UIHelper.GetObjectSize(m_SourceTrans);
				Vector2 vMySize						= UIHelper.GetObjectSize(transform);

				/// ºÎ¸ð¿Í À§Ä¡¸¦ ¸ÂÃá´Ù. 
				this.transform.position				= m_SourceTrans.position;	
				
				// Moving to the source's world position first gives a local x whose sign tells
				// which side of center the source is on.
				Vector3 vTransPosi					= this.transform.localPosition;
				vTransPosi.z						= 0;

				// ¿ÞÂÊ¿¡ °´Ã¼°¡ ÀÖÀ¸¸é ¿À¸¥ÂÊ Æû
				// ¿À¸¥ÂÊ¿¡ °´Ã¼°¡ ÀÖÀ¸¸é ¿ÞÂÊ Æû
				if(vTransPosi.x <= 0)
				{
					// For a source on the left or at center, shift right by half of both widths so
					// the edges touch, then clamp the right edge. Example: source width 80, popup
					// width 320 and x -100 give -100 + 200 = 100, and 100 + 160 must not pass
					// SCREEN_BASE_WIDTH_HALF.
					vTransPosi.x		+= (vSockSize.x + vMySize.x) * 0.5f;
					
					float fMyHalfWith	= vMySize.x * 0.5f;
					
					if((vTransPosi.x + fMyHalfWith) > ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF)
					{
						vTransPosi.x 	= ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF - fMyHalfWith;
					}
				}
				else
				{
					// Mirror case: shift left, then keep the left edge at or right of minus the
					// half screen width.
					vTransPosi.x		-= (vSockSize.x + vMySize.x) * 0.5f;
					float fMyHalfWith	= vMySize.x * 0.5f;
					if((vTransPosi.x - fMyHalfWith) < -ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF)
					{
						vTransPosi.x 	= -ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF + fMyHalfWith;
					}
				}
				
				// Á¶ÀýÇØ¾ßµÇ´Â °ÍÀÌ À§Â÷ÀÌ´Ï Anchor °ªÀº ³õÃÆÀ½.
				vTransPosi.y		+= vSockSize.y * 0.5f;
				// After y is raised to the source's top edge, a popup whose full height would
				// reach below the screen bottom is lifted so its bottom sits on that edge.
				if((vTransPosi.y - vMySize.y) < -ION.Rule.CScreenRule.SCREEN_BASE_HEIGHT_HALF)
				{
					vTransPosi.y 	= -ION.Rule.CScreenRule.SCREEN_BASE_HEIGHT_HALF + vMySize.y;
				}

				this.transform.localPosition	= vTransPosi;
				ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "after pos : " + vTransPosi.ToString());
			}
		}

		if(m_nTableRepositionCount > 0)
		{
			m_nTableRepositionCount--;
			if(m_nTableRepositionCount == 0)
			{
				mainTable.repositionNow		= true;
			}
		}
	}

	public void SetAvatar(ION.Simulation.CClientAvatar rAvatar)
	{
		SetTitle_PVP();
		
		// Each label is rebuilt from empty and measured with lineWidth 0, so processedSize gives
		// the unwrapped width before the cap is chosen.
		Text_LP.text				= string.Empty;
		Text_LP.text				+= string.Format("LP : {0}", rAvatar.Lp.Maximum);
		Text_LP.text				+= "\\n";
		Text_LP.text				+= UIHelper.STR(400010036);
		Text_LP.lineWidth			= 0;
		if(Text_LP.processedSize.x >= nDescriptionMaxWidth)
		{
			Text_LP.lineWidth		= nDescriptionMaxWidth;
		}
		
		Text_Ablility.text			= string.Empty;
		Text_Ablility.text			+= UIHelper.STR(400010031, rAvatar.CalcTPR());
		Text_Ablility.text			+= "\\n";
		Text_Ablility.text			+= UIHelper.STR(400010032, rAvatar.CalcTPF());
		Text_Ablility.text			+= "\\n";
		Text_Ablility.text			+= UIHelper.STR(400010033, rAvatar.CalcTCN());
		Text_Ablility.text			+= "\\n";
		Text_Ablility.text			+= UIHelper.STR(400010034, rAvatar.CalcTCD());
		Text_Ablility.lineWidth		= 0;
		if(Text_Ablility.processedSize.x >= nDescriptionMaxWidth)
		{
			Text_Ablility.lineWidth	= nDescriptionMaxWidth;
		}

		m_nTableRepositionCount		= 1;
	}

	public void Clear()
	{
		UIHelper.ClearLabel(Text_Title);
		UIHelper.ClearLabel(Text_LP);
		UIHelper.ClearLabel(Text_Ablility);

		Close();
	}

	public void Open(Transform itemIcon)
	{
		Open(itemIcon, 0);
	}

	public void Open(Transform itemIcon, float offsetX)
	{
		Open();
		
		m_SourceTrans				= itemIcon;
	}
	
	public void Open()
	{
		if(CloseObject == null)
		{
			CloseObject				= this.gameObject;
		}

		NGUITools.SetActive(CloseObject, true);
		
		// Parks the popup far off-screen until the delayed placement in Update moves it.
		this.transform.localPosition= new Vector3(10000, 0f, 0);
		m_bOpened					= true;
		mainTable.repositionNow		= true;
	}

	void OnClick()
	{
		Close();
	}

	public void Close()
	{
		if(CloseObject == null)
		{
			CloseObject				= this.gameObject;
		}

		NGUITools.SetActive(CloseObject, false);
		m_bOpened					= false;
	}
	
	void OnTableReposition()
	{
		SendMessageSetSize();
	}
	
	void SendMessageSetSize()
	{
		ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "SendMessageSetSize()");

		if(CloseObject == null)
		{
			CloseObject				= this.gameObject;
		}

		// DontRequireReceiver lets the broadcast pass when no child handles SetSize; the two-frame
		// countdown then delays placement until after the children resize.
		CloseObject.BroadcastMessage("SetSize", null, SendMessageOptions.DontRequireReceiver);
		RepositionNow				= 2;
	}

	public void SetTitle_PVP()
	{
		SetTitle(UIHelper.UI_STR(300002012));
	}
	public void SetTitle(string str)
	{
		NGUITools.SetActive(Text_Title.gameObject, true);
		
		Text_Title.text	= str;
		
		mainTable.repositionNow		= true;
	}
	#endregion
}
