/*
 * Shows an item tooltip popup: the setter methods fill the name, icon, description, socket, union
 * and star sub-panels and the enchant button from an item, a bundle or an item index, then call an
 * overridable hook. Placement is deferred. Open parks the popup far off-screen and records the
 * source transform. A table reposition reaches OnTableReposition, which broadcasts SetSize and
 * sets RepositionNow to 2. Two Update calls later the popup is placed beside the source and
 * clamped to the screen, and a popup registered with AddPopup is then opened beside or below it.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class ItemPopupDescriptionMgr : MonoBehaviour
{
	public delegate void OnCloseDelegate();

	/// <summary>
	/// 아이템 툴팁 설명의 최고 폭
	/// </summary>
	const int nDescriptionMaxWidth = 300;

	/// <summary>
	/// 팝업 닫기 이벤트.
	/// </summary>
	public OnCloseDelegate OnClose;

	/// <summary>
	/// 아이템 아이콘.
	/// </summary>
	public Unit_IconItem itemIcon;

	/// <summary>
	/// 메인 테이블.
	/// </summary>
	public UITable mainTable;

	/// <summary>
	/// 아이템 명.
	/// </summary>
	public UILabel Text_ItemName;

	/// <summary>
	/// 아이템 설명.
	/// </summary>
	public UILabel Text_ItemDescription;

	/// <summary>
	/// 아이템 가격.
	/// </summary>
	public UILabel Text_Price;

	/// <summary>
	/// 설명1대신 설명2 사용.
	/// </summary>
	public bool UseDescription2 = false;

	/// <summary>
	/// 아이템 소켓 매니져.
	/// </summary>
	public ItemSocketDescriptionMgr socketMgr;
	
	/// <summary>
	/// 아이템 유니온 매니져.
	/// </summary>
	public ItemSetDescriptionMgr unionMgr;

	/// <summary>
	/// 아이템 강화 아이콘.
	/// </summary>
	public ItemStarIconMgr starIconMgr;

	public UILabel Text_Title;

	public GameObject btnEnchant; // 수호석 강화
	public UILabel textBtnLabel;

	public GameObject CloseObject;
	public bool isUseClickClose = true;
	public bool isUseEnchantButton = false;

	// 영역 설정.
	private Aligne m_Aligne = Aligne.Left;

	/// <summary>
	/// 위치 재조정까지 남은 프레임 수.
	/// </summary>
	private int m_repositionNow = 0;
	/// <summary>
	/// Frames left before Update places the popup. SendMessageSetSize sets it to 2, and placement
	/// runs on the frame it drops from 1 to 0, so 0 means nothing is pending.
	/// </summary>
	public int RepositionNow
	{
		get { return m_repositionNow; }
		set { m_repositionNow = value; }
	}

	/// <summary>
	/// Transform the popup is placed beside, set by Open(Transform, float). When it is null,
	/// placement puts the popup at its parent's origin.
	/// </summary>
	private Transform m_SourceTrans = null;
	/// <summary>
	/// Set only through SetUnionItem. Clear resets it to null, so bundle and index displays leave
	/// TargetItem null and the click handlers see no item.
	/// </summary>
	private CClientItem m_targetItem = null;
	private CClientAvatar m_rOwnerAvatar = null;
	/// <summary>
	/// Only SetItemCanEquip assigns this, so the avatar stays in effect for later descriptions
	/// built by this popup. When it is null, every equip check in the private SetItem counts as
	/// met.
	/// </summary>
	private CClientAvatar m_rTargetAvatar = null;
	public CClientItem TargetItem { get { return m_targetItem; } }
	private bool m_bOpened = false;
	public bool IsOpened { get { return m_bOpened; } }
	private bool m_bHaveSocketDescription = false;

	/// <summary>
	/// Popup chained by AddPopup. Update opens it once, after placing this popup in Left alignment,
	/// and then clears the reference.
	/// </summary>
	private ItemPopupDescriptionMgr m_addedPopup = null;
	private Aligne m_addedPopupAligne = Aligne.Left;

	/// <summary>
	/// Extra horizontal gap between source and popup. A chained popup receives this popup's width
	/// here, so it lands beyond this one.
	/// </summary>
	private float m_fOffsetX = 0.0f;
	/// <summary>
	/// Frames left before mainTable is asked to reposition; the private SetItem sets it to 1.
	/// </summary>
	private int m_nTableRepositionCount = 0;
	public bool IsAnchorCheck = true;
	
	/// <summary>
	/// Points a parent UIAnchor, if there is one, at the main NGUI camera.
	/// </summary>
	void Start()
	{
		if (IsAnchorCheck)
		{
			UIAnchor anchor = NGUITools.FindInParents<UIAnchor>(gameObject);
			if (anchor != null)
			{
				anchor.uiCamera = NGUI_Main.Instance.NGUIMainCamera.camera;
			}
		}
	}

	/// <summary>
	/// Runs two deferred steps: the popup placement counted by RepositionNow and the table
	/// reposition counted by m_nTableRepositionCount.
	/// </summary>
	void Update()
	{
		if (RepositionNow > 0)
		{
			RepositionNow--;
			if (RepositionNow == 0)
			{
				if( m_SourceTrans == null )
				{
					transform.localPosition = new Vector3(0, 0, 0);
					return;
				}
				Vector2 SourceObjectSize = UIHelper.GetObjectSize(m_SourceTrans);
				Vector2 ObjectSize = UIHelper.GetObjectSize(transform);
				Vector2 addedPopupSize = (m_addedPopup != null ? UIHelper.GetObjectSize(m_addedPopup.transform) : Vector2.zero);
				// Copying the source's world position and then reading localPosition gives the
				// source's position in this popup's parent space, which is then compared against
				// the screen half-size bounds.
				transform.position = m_SourceTrans.position;

				Vector3 vPosition = transform.localPosition;
				vPosition.z = 0;

				if (m_Aligne == Aligne.Left)
				{
					// 오른쪽에 붙인다.
					float fAddSizeX = m_addedPopupAligne == Aligne.Left ? addedPopupSize.x : 0;
					// A source at or left of the parent's origin gets the popup on its right;
					// otherwise the popup goes on its left. Example: source x -100, source width
					// 80, popup width 300 and offset 0 give x = -100 + 40 + 150 = 90. With a half
					// width of 200, 90 + 150 exceeds it, so x is clamped to 200 - 150 = 50, less
					// any chained popup's width.
					if (vPosition.x <= 0)
					{
						vPosition.x += SourceObjectSize.x * 0.5f + ObjectSize.x * 0.5f + m_fOffsetX;
						float fHalfSize = ObjectSize.x * 0.5f;
						if (vPosition.x + fHalfSize + fAddSizeX > CScreenRule.SCREEN_BASE_WIDTH_HALF)
						{
							vPosition.x = CScreenRule.SCREEN_BASE_WIDTH_HALF - fHalfSize - fAddSizeX;
						}
					}
					else
					{
						vPosition.x -= (SourceObjectSize.x * 0.5f + ObjectSize.x * 0.5f + m_fOffsetX);
						float fHalfSize = ObjectSize.x * 0.5f;
						if (m_fOffsetX == 0)
						{
							Debug.Log("Before : X : " + vPosition.x + "   halfWidth : " + fHalfSize + "    addsizeX : " + fAddSizeX);
						}
						// Mirror clamp on the left edge, keeping the popup's left side and any
						// reserved chained width inside -SCREEN_BASE_WIDTH_HALF.
						if (vPosition.x - fHalfSize - fAddSizeX < -CScreenRule.SCREEN_BASE_WIDTH_HALF)
						{
							vPosition.x = -CScreenRule.SCREEN_BASE_WIDTH_HALF + fHalfSize + fAddSizeX;
							if (m_fOffsetX == 0)
							{
								Debug.Log("After X : " + vPosition.x);
							}
						}
					}

					// 위쪽에 붙인다.
					float fAddSizeY = m_Aligne == Aligne.Bottom ? addedPopupSize.y : 0;
					// Moves the reference point up to the source's top edge. The clamp below keeps
					// the popup's bottom plus a 100-unit margin above the lower bound. With a half
					// height of 360, a popup 400 high gets y of at least -360 + 400 + 100 = 140.
					vPosition.y += SourceObjectSize.y * 0.5f;
					int nBottomArea = 100;
					if (vPosition.y - ObjectSize.y - fAddSizeY - nBottomArea < -CScreenRule.SCREEN_BASE_HEIGHT_HALF)
					{
						vPosition.y = -CScreenRule.SCREEN_BASE_HEIGHT_HALF + ObjectSize.y + nBottomArea;
					}
					transform.localPosition = vPosition;

					// The chained popup opens only now, when this popup's size is known. It is
					// opened either beside the same source, offset by this popup's width, or below
					// this popup. The reference is then cleared so it opens once.
					if (m_addedPopup != null)
					{
						m_addedPopup.SetAligne(m_addedPopupAligne);
						if (m_addedPopupAligne == Aligne.Left)
						{
							m_addedPopup.Open(m_SourceTrans, ObjectSize.x);
						}
						else if (m_addedPopupAligne == Aligne.Bottom)
						{
							m_addedPopup.Open(this.transform, 0);
						}
						m_addedPopup = null;
					}
				}
				else if (m_Aligne == Aligne.Bottom)
				{
					// Bottom alignment moves the popup down by the source's full height, with no
					// screen clamp.
					vPosition.y -= SourceObjectSize.y;
					transform.localPosition = vPosition;
				}
			}
		}

		// Setting repositionNow one Update after the content changes makes the table lay out
		// again, which leads back to OnTableReposition and another placement pass.
		if (m_nTableRepositionCount > 0)
		{
			m_nTableRepositionCount--;
			if (m_nTableRepositionCount == 0)
			{
				mainTable.repositionNow = true;
			}
		}
	}

	/// <summary>
	/// rItem을 표시하며, rTarget 기준으로 장착 조건에 맞지 않는 항목을 표시한다.
	/// </summary>
	/// <param name="rTarget"></param>
	/// <param name="rItem"></param>
	public void SetItemCanEquip(CClientAvatar rTarget, CClientItem rItem)
	{
		// A null item clears and closes the popup. Unlike SetItem, this path sets the target
		// avatar so the description marks unmet equip conditions, and it does not set the icon.
		if( rItem == null )
		{
			Clear();
			return;
		}

		Text_ItemName.text = UITableHelper.instance.GetItemName(rItem);
		m_rTargetAvatar = rTarget;
		// SetUnionItem runs before SetSocket because it resets m_bHaveSocketDescription, which
		// SetSocket then sets.
		SetUnionItem(null, rItem);
		SetSocket(rItem);

		string strDescription = UseDescription2 ? UITableHelper.instance.GetItemDescription2(rItem.ItemIndex) : UITableHelper.instance.GetItemDescription(rItem);
		SetItem(strDescription, rItem.ItemIndex, rItem.Number);

		SetButton_Enchant(rItem);

		OnSetItem(rItem);		
	}

	public void SetItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rItem == null)
		{
			Clear();
			return;
		}

		Text_ItemName.text = UITableHelper.instance.GetItemName(rItem);
		SetIcon(rItem.ItemIndex);
		SetUnionItem(rAvatar, rItem);
		SetSocket(rItem);

		string strDescription = UseDescription2 ? UITableHelper.instance.GetItemDescription2(rItem.ItemIndex) : UITableHelper.instance.GetItemDescription(rItem);
		SetItem(strDescription, rItem.ItemIndex, rItem.Number);

		// 장착 텍스트 수정
		SetEquipTextToDescription(rAvatar, rItem);

		SetButton_Enchant(rItem);

		OnSetItem(rItem);
	}

	/// <summary>
	/// Clears first, which also closes the popup, so the caller must open it afterwards. Bundles
	/// get no union panel and no enchant button, and bEquip only selects the parameterless
	/// equip-text step.
	/// </summary>
	public void SetItemBundle(CItemBundle rItem, bool bEquip)
	{
		Clear();

		if (rItem == null)
		{
			return;
		}

		Text_ItemName.text = UITableHelper.instance.GetItemName(rItem);
		SetIcon(rItem.ItemIndex);
		SetSocket(rItem);

		string strDescription = UseDescription2 ? UITableHelper.instance.GetItemDescription2(rItem.ItemIndex) : UITableHelper.instance.GetItemDescription(rItem);
		SetItem(strDescription, rItem.ItemIndex, rItem.Number);

		if (bEquip)
		{
			SetEquipTextToDescription();
		}

		OnSetBundleItem(rItem);
	}

	/// <summary>
	/// Builds a bundle from the index and shows it as unequipped, so both the bundle hook and then
	/// the index hook run.
	/// </summary>
	public void SetItem(uint idxItem)
	{
		SetItemBundle(UIHelper.CreateItemBundle(idxItem), false);
		OnSetItem(idxItem);
	}

	/// <summary>
	/// Rebuilds the description label in order: the text, two appended line-break sequences, then,
	/// for equipment items, a series / level line. Each part that fails the target avatar's check
	/// is wrapped in a color tag.
	/// </summary>
	private void SetItem(string strDescription, uint idxItem, int nNumber)
	{
		Text_ItemDescription.text = strDescription;
		Text_ItemDescription.text += "\\n";
		Text_ItemDescription.text += "\\n";

		if (UITableHelper.instance.IsEquipmentItem(idxItem) == true)
		{
			bool bIsRightSeries = true;
			bool bIsRightGrade = true;
			bool bIsRightLevel = true;
			if (m_rTargetAvatar != null)
			{
				bIsRightSeries = UIHelper.IsRightSeries(m_rTargetAvatar, idxItem);
				bIsRightGrade = UIHelper.IsRightGrade(m_rTargetAvatar, idxItem);
				bIsRightLevel = UIHelper.IsRightLevel(m_rTargetAvatar, idxItem);
			}

			string strSeriesDescription = UITableHelper.instance.GetSeriesName(UITableHelper.instance.GetSeriesIndex(idxItem));
			if (bIsRightSeries == false)
			{
				strSeriesDescription = UIString.Color.Func_AddColor(strSeriesDescription, "[FF8278]");
			}

			
			string strGradeDescription = UITableHelper.instance.GetItemGradeDescription(idxItem);
			if (bIsRightGrade == false)
			{
				strGradeDescription = UIString.Color.Func_AddColor(strGradeDescription, "[FF8278]");
			}

			string strLevelDescription = string.Format("Lv. {0}", UITableHelper.instance.GetItemLevel(idxItem));
			if (bIsRightLevel == false)
			{
				strLevelDescription = UIString.Color.Func_AddColor(strLevelDescription, "[FF8278]");
			}

			Text_ItemDescription.text += strSeriesDescription + " / " + strLevelDescription;
		}

		// Width 0 lets the label measure its unwrapped text. If that reaches 300, wrapping turns
		// on at 300, so a line measuring 420 wraps while one of 250 stays on a single line.
		Text_ItemDescription.lineWidth = 0;
		if (Text_ItemDescription.processedSize.x >= nDescriptionMaxWidth)
		{
			Text_ItemDescription.lineWidth = nDescriptionMaxWidth;
		}

		// The price is written only when the index is in the item data table; otherwise the label
		// keeps its current text.
		if (Text_Price != null)
		{
			CItemData rData = null;
			if (UITableHelper.instance.ItemDataTable.LookupData(idxItem, ref rData))
			{
				Text_Price.text = UITableHelper.instance.GetItemPrice(idxItem, nNumber).ToString();
			}
		}

		// Defers the table relayout to the next Update.
		m_nTableRepositionCount = 1;
	}

	/// <summary>
	/// Resets every sub-panel and closes the popup. Subclasses extend it, and the null-item paths
	/// and SetItemBundle go through it.
	/// </summary>
	public virtual void Clear()
	{
		NGUITools.SetActive(Text_Title.gameObject, false);

		UIHelper.ClearLabel(Text_ItemName);
		UIHelper.ClearLabel(Text_ItemDescription);
		UIHelper.ClearLabel(Text_Price, true);

		// Also drops the target item and owner avatar.
		SetUnionItem(null, null);

		if (socketMgr != null)
		{
			socketMgr.Close();
		}

		if (unionMgr != null)
		{
			unionMgr.Close();
		}

		if (starIconMgr != null)
		{
			starIconMgr.Close();
		}

		SetActiveButton(btnEnchant, false);

		Close();
	}

	/// <summary>
	/// 아이템 설명에 장착표시를 추가합니다.
	/// </summary>
	private void SetEquipTextToDescription()
	{
		if (Text_ItemDescription != null)
		{
		}
	}

	/// <summary>
	/// 아이템 설명에 장착조건을 추가합니다.
	/// </summary>
	private void SetEquipTextToDescription(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Appends the condition text only when an avatar is given and its grade type is below the
		// item's. An equal or higher grade adds nothing.
		if (rAvatar != null)
		{
			SetEquipTextToDescription();

			if (rAvatar.GradeType >= rItem.GradeType)
			{
				return;
			}

			if (Text_ItemDescription != null)
			{
				Text_ItemDescription.text += " / ";
				Text_ItemDescription.text += UIHelper.STR(400010020);
			}
		}
	}

	/// <summary>
	/// 장착텍스트 대신 아이템 이름에 표시 합니다.
	/// </summary>
	private void SetEquipTextToName(bool bEquip)
	{
		if (bEquip && Text_ItemName != null)
		{
			Text_ItemName.text += "\\n";
			Text_ItemName.text += UIHelper.STR(400010007);
		}
	}

	/// <summary>
	/// 유니온 아이템 관련 컨트롤을 설정합니다.
	/// </summary>
	/// <param name="rAvatar">아바타</param>
	/// <param name="rItem">유니온 설명을 띄울 아이템</param>
	private void SetUnionItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Records the owner and target item and resets the socket flag even when no union manager
		// exists. The union panel opens only for an item whose union index is non-zero.
		if (unionMgr != null)
		{
			unionMgr.Close();
		}

		m_rOwnerAvatar = rAvatar;
		m_targetItem = rItem;
		m_bHaveSocketDescription = false;

		if ((rItem != null) && (unionMgr != null))
		{
			if (m_targetItem != null)
			{
				uint idxUnion = UIHelper.GetUnionIndex(m_targetItem.ItemIndex);
				if (idxUnion != 0)
				{
					unionMgr.Open();
					unionMgr.SetUnionIndex(idxUnion);
				}
			}
		}
	}

	/// <summary>
	/// Clears and refills the socket description and records whether it produced content. The star
	/// step reads rItem.ItemIndex, so callers must pass a non-null item.
	/// </summary>
	private void SetSocket(CClientItem rItem)
	{
		if (socketMgr != null)
		{
			socketMgr.Close();
			m_bHaveSocketDescription = socketMgr.SetItem(rItem);
		}

		if (starIconMgr != null)
		{
			starIconMgr.Open();
			starIconMgr.SetItem(rItem.ItemIndex);
		}
	}

	/// <summary>
	/// Refills the socket panel without closing it first; in SetItemBundle, Clear has already
	/// closed it.
	/// </summary>
	private void SetSocket(CItemBundle rItem)
	{
		if (socketMgr != null)
		{
			m_bHaveSocketDescription = socketMgr.SetItem(rItem);
		}

		if (starIconMgr != null)
		{
			starIconMgr.Open();
			starIconMgr.SetItem(rItem.ItemIndex);
		}
	}

	/// <summary>
	/// 팝업을 추가합니다.
	/// <para>오른쪽으로 재정렬</para>
	/// </summary>
	/// <param name="addPopup">추가할 팝업</param>
	public void AddPopup(ItemPopupDescriptionMgr addPopup, Aligne addPopupAligne)
	{
		// Only stores the popup; it is opened in Update after this popup's next placement in Left
		// alignment.
		m_addedPopup = addPopup;
		m_addedPopupAligne = addPopupAligne;
	}

	public void Open(Transform itemIcon)
	{
		Open(itemIcon, 0);
	}

	/// <summary>
	/// Shows the popup off-screen first, then records the offset and source that Update uses once
	/// the deferred placement counts down.
	/// </summary>
	public void Open(Transform itemIcon, float offsetX)
	{
		Open();
		m_fOffsetX = offsetX;
		m_SourceTrans = itemIcon;
	}

	public void Open()
	{
		Show();
		// Parked far off-screen until Update places it.
		transform.localPosition = new Vector3(10000, 0, 0);
	}

	public void Show()
	{
		// CloseObject defaults to this popup's own GameObject; Show, Close and SendMessageSetSize
		// share this default.
		if( CloseObject == null )
		{
			CloseObject = gameObject;
		}
		NGUITools.SetActive(CloseObject, true);
		m_bOpened = true;
		mainTable.repositionNow = true;
	}

	/// <summary>
	/// NGUI click handler on the popup. When isUseClickClose is set, an assigned OnClose replaces
	/// the default Close, so the delegate is responsible for hiding the popup.
	/// </summary>
	private void OnClick()
	{
		if( isUseClickClose == false ) return;

		if (OnClose != null)
		{
			OnClose();
		}
		else
		{
			Close();
		}
	}

	public void Close()
	{
		if( CloseObject == null )
		{
			CloseObject = gameObject;
		}
		NGUITools.SetActive(CloseObject, false);
		m_bOpened = false;
	}

	/// <summary>
	/// NGUI 알림. 아이템 팝업창이 재정렬 된 이벤트
	/// </summary>
	void OnTableReposition()
	{
		SendMessageSetSize();
	}

	/// <summary>
	/// 크기 설정 요청 메세지를 보냅니다.
	/// </summary>
	private void SendMessageSetSize()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "SendMessageSetSize()");
		if (CloseObject == null)
		{
			CloseObject = gameObject;
		}
		// Lets children resize themselves before placement; children do not have to handle
		// SetSize.
		CloseObject.BroadcastMessage("SetSize", null, SendMessageOptions.DontRequireReceiver);

		RepositionNow = 2;	// 프레임 오래걸릴듯.
	}

	public void SetTitle_Equip()
	{
		SetTitle(UIHelper.STR(400010035)); // 장착한 아이템
	}

	public void SetTitle_Upgrade()
	{
		SetTitle(UIHelper.STR(400010037)); // 강화한 결과
	}

	public void SetTitle(string str)
	{
		// Showing the title changes the table's content, so the table is repositioned.
		NGUITools.SetActive(Text_Title.gameObject, true);
		Text_Title.text = str;
		mainTable.repositionNow = true;
	}

	/// <summary>
	/// 정렬 방식 설정.
	/// </summary>
	public void SetAligne(Aligne eAligne)
	{
		m_Aligne = eAligne;
	}

	private void SetIcon(uint idxItem)
	{
		if (itemIcon != null)
		{
			itemIcon.SetItem(idxItem);
		}
	}

	protected virtual void OnSetItem(CClientItem rItem)
	{

	}

	protected virtual void OnSetBundleItem(CItemBundle rItem)
	{

	}

	protected virtual void OnSetItem(uint idxItem)
	{

	}

	/// <summary>
	/// Reports whether go is the popup root or the enchant button; the inventory subclass adds its
	/// own buttons.
	/// </summary>
	public virtual bool IsHaveGameObject( GameObject go )
	{
		return ( gameObject == go )
			|| (( btnEnchant != null )&&( btnEnchant == go ));
	}

	/// <summary>
	/// 강화버튼 On/Off, 라벨 표시
	/// </summary>
	/// <param name="rItem"></param>
	private void SetButton_Enchant( CClientItem rItem )
	{
		// Hides the button first. Accessory equipment then gets label UI_STR(206000070) with
		// clicks routed to OnClick_Wing. Other equipment that passes IsCanEnchantItem gets
		// OnClick_Enchant. Anything else leaves the button hidden.
		if( isUseEnchantButton && btnEnchant!= null)
		{
			SetActiveButton( btnEnchant, false );
			if( rItem.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT )
			{
				if( rItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY )
				{
					SetActiveButton( btnEnchant, true );
					textBtnLabel.text = UIHelper.UI_STR(206000070);  // 장비 각성

					UIButtonMessage btnMsg = btnEnchant.GetComponent<UIButtonMessage>();
					btnMsg.target = gameObject;
					btnMsg.functionName = "OnClick_Wing";
				}
				else if( UIHelper.IsCanEnchantItem(rItem) )
				{
					SetActiveButton( btnEnchant, true );
					textBtnLabel.text = UIHelper.UI_STR(300001001);  // 장비 강화

					UIButtonMessage btnMsg = btnEnchant.GetComponent<UIButtonMessage>();
					btnMsg.target = gameObject;
					btnMsg.functionName = "OnClick_Enchant";
				}
			}
		}
	}

	private void OnClick_Enchant()
	{
		// After the enchant dialog opens, the shown item's Self id is handed to it as a config
		// through the unit's UserData.
		if( TargetItem != null && UIOpenHelper.OpenDlgByUnit(UNIT_ROLE_TYPE.URT_ENCHANT) )
		{
			MyUIUnitBase unitBase= null;
			if ( DlgMgr.instance.LookupUnit( UI_UNIT_ID.Dlg_EnchantUI, ref unitBase ) == true )
			{
				View_EnchantUI.Config config = new View_EnchantUI.Config();
				config.idTarget = TargetItem.Self;
				unitBase.UserData = config;
			}
		}
	}

	private void OnClick_Wing()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_Wing()");

		UIOpenHelper.Open_WingUI();		
	}

	/// <summary>
	/// Showing is allowed only while the page controller reports the town; hiding always applies.
	/// </summary>
	private void SetActiveButton( GameObject btn, bool bActive )
	{
		if( bActive )
		{
			if( NGUI_Main.Instance.PageController.IsTown() )
			{
				NGUITools.SetActive_NullCheck(btn, true);
			}
		}
		else
		{
			NGUITools.SetActive_NullCheck(btn, false);
		}
	}
}
