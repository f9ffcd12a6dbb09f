/*
 * Shows a skill description popup beside a source icon in several steps. Open parks the popup
 * off-screen and requests a table layout, and SetSkill fills the name, description and per-level
 * ability labels from the skill text table. SetSkill also schedules one more layout for the next
 * Update. When OnTableReposition arrives, SetSize is broadcast and a two-frame countdown runs,
 * after which Update places the popup next to the transform given to Open(itemIcon).
 */
using UnityEngine;

public class SkillPopupDescriptionMgr : MonoBehaviour
{
	/// <summary>
	/// Example: a skill named Fire at level 3 gives Fire[CECAC4](Lv.3)[-], where the level part is
	/// drawn in that color.
	/// </summary>
	private const string m_strSkillNameBase		= "{0}[CECAC4](Lv.{1})[-]";	
	private const int nDescriptionMaxWidth		= 320;
	
	public UITable			mainTable;
	public UILabel			Text_SkillName;
	public UILabel			Text_SkillDescription;
	public UILabel			Text_SkillAblility;
	public GameObject		CloseObject;
	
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
	/// Frames left before mainTable is asked to reposition; SetSkill sets it to 1 so the request
	/// runs on the next Update.
	/// </summary>
	private int		m_nTableRepositionCount;	// TableReposition °¡ ÀÌ»óÇÏ°Ô µÇ´Â ¹®Á¦ÇØ°á
	
	#region SkillPopupDescriptionMgr
	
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
				
				// Moving to the source's world position first makes the sign of local x show which
				// half of the screen the source sits in.
				Vector3 vTransPosi					= this.transform.localPosition;
				vTransPosi.z						= 0;
				
				// ¿ÞÂÊ¿¡ °´Ã¼°¡ ÀÖÀ¸¸é ¿À¸¥ÂÊ Æû
				// ¿À¸¥ÂÊ¿¡ °´Ã¼°¡ ÀÖÀ¸¸é ¿ÞÂÊ Æû
				if(vTransPosi.x <= 0)
				{
					// Example: a source 80 wide and a popup 320 wide at x -60 give -60 + 200 =
					// 140; if 140 + 160 passes the half screen width, x is pulled back to that
					// width minus 160.
					vTransPosi.x		+= (vSockSize.x + vMySize.x) * 0.5f;
					
					float fMyHalfWith	= vMySize.x * 0.5f;
					
					if((vTransPosi.x + fMyHalfWith) > ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF)
					{
						vTransPosi.x 	= ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF - fMyHalfWith;
					}
				}
				else
				{
					vTransPosi.x		-= (vSockSize.x + vMySize.x) * 0.5f;
					float fMyHalfWith	= vMySize.x * 0.5f;
					if((vTransPosi.x - fMyHalfWith) < -ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF)
					{
						vTransPosi.x 	= -ION.Rule.CScreenRule.SCREEN_BASE_WIDTH_HALF + fMyHalfWith;
					}
				}
				
				// Á¶ÀýÇØ¾ßµÇ´Â °ÍÀÌ À§Â÷ÀÌ´Ï Anchor °ªÀº ³õÃÆÀ½.
				vTransPosi.y		+= vSockSize.y * 0.5f;
				// y starts at the source's top edge; the popup is lifted when its full height
				// would drop below the screen bottom.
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
	
	public void SetSkill(ION.Simulation.CClientAvatar rAvatar, ION.Simulation.CClientSkill rSkill)
	{
		ION.Share.CSkillText rData		= null;
		// When the index has no text entry, all three labels keep their previous text, but the
		// table reposition below is still scheduled.
		if(UITableHelper.instance.SkillTextTable.LookupData(rSkill.SkillIndex, ref rData))
		{
			Text_SkillName.text					= string.Format(m_strSkillNameBase, rData.Name, rSkill.Level);
			Text_SkillDescription.text			= rData.Description;
			Text_SkillDescription.lineWidth		= 0;
			
			if(Text_SkillDescription.processedSize.x >= nDescriptionMaxWidth)
			{
				Text_SkillDescription.lineWidth	= nDescriptionMaxWidth;
			}
			
			ION.Share.CSkillAbilityDescription rAbility		= null;
			// If the level has no ability entry, the label keeps its old text, yet its width is
			// still measured again below.
			if(rData.LookupData(rSkill.Level, ref rAbility))
			{
				Text_SkillAblility.text					= rAbility.Desciption;
			}
			Text_SkillAblility.lineWidth				= 0;
			if(Text_SkillAblility.processedSize.x >= nDescriptionMaxWidth)
			{
				Text_SkillAblility.lineWidth			= nDescriptionMaxWidth;
			}
		}
		
		m_nTableRepositionCount			= 1;
	}
	
	public void Clear()
	{
		UIHelper.ClearLabel(Text_SkillName);
		UIHelper.ClearLabel(Text_SkillDescription);
		UIHelper.ClearLabel(Text_SkillAblility);
		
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
		
		// Keeps the popup far off-screen until the delayed placement in Update runs.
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
		
		// The broadcast does not fail when no child has SetSize; two frames later, Update reads
		// the popup size for placement.
		CloseObject.BroadcastMessage("SetSize", null, SendMessageOptions.DontRequireReceiver);
		RepositionNow				= 2;
	}
	#endregion
}
