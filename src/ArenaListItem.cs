/*
 * Shows one arena entry: its name, its description and the one cost of entering it, which is gems,
 * gold, a ticket item or energy. Setting AreaIndex to a new value, or enabling the object, raises
 * a flag. The next Update sees that flag and calls Refresh, so table lookups run at most once per
 * frame and only after the index is in place. Start first blanks the labels and hides the energy,
 * gold and ticket icons.
 */
using UnityEngine;

public class ArenaListItem : MonoBehaviour
{
  public UILabel Text_ArenaName ;
  public UILabel Text_ArenaDesription ;
  public UILabel Text_Energy ;
  public UILabel Text_Gold ;
  public UILabel Text_Gem ;
  public UILabel Text_Ticket;
  public GameObject Energy ;
  public GameObject Gold ;
  public GameObject Gem;
  public GameObject Ticket;
  public Unit_IconTicket ticketIcon;
  public GameObject Lock;
  
  public bool IsLock
  {
    get;
    set;
  }
  
  //#####################################################################
  // #37509 [End of stream] [v 1.4.0.1] Crash when opening the Arena field
  // NGUI specification issue in Package_130922_1740
  // NGUI 상속 이슈로 Start 함수 다시 정의함. 
  new void Start()
  {
    ClearText() ;
  }
  private void ClearText()
  {
    Text_ArenaName.text = string.Empty ;
    Text_ArenaDesription.text = string.Empty ;
    Text_Energy.text = "0" ;
    Text_Gold.text = "0" ;
    // Gem and ticket labels are cleared through UIHelper.ClearLabel. The Gem icon is not
    // deactivated here, so it keeps its prefab state until Refresh sets it.
    UIHelper.ClearLabel(Text_Gem, true) ;
    UIHelper.ClearLabel(Text_Ticket, true);
    NGUITools.SetActive(Energy, false) ;
    NGUITools.SetActive(Gold, false) ;
    NGUITools.SetActive(Ticket, false);
  }

  /// <summary>
  /// OnEnable and a changed AreaIndex set this flag, and Update clears it after calling Refresh.
  /// Several changes in one frame therefore lead to a single refresh.
  /// </summary>
  bool m_bRefresh = false ;
  void Update()
  {
    if(m_bRefresh == true )
    {
      Refresh() ;
      m_bRefresh = false ;
    }
  }
  
  void OnEnable()
  {
    m_bRefresh = true ;
  }
  
  uint m_idxSeries ;
  public uint SeriesIndex
  {
    get
    {
      return m_idxSeries ;
    }
    set
    {
      m_idxSeries = value ;
    }
  }
  
  uint m_idxArea ;
  public uint AreaIndex
  {
    get
    {
      return m_idxArea ;
    }
    set
    {
      // Assigning the current index again leaves the flag alone, so it causes no extra refresh.
      if( m_idxArea != value )
      {
        m_idxArea = value ;
        m_bRefresh = true ;
      }
    }
  }

  public void Refresh()
  {
    // Index 0 means no area has been assigned yet. In that case the labels keep whatever they
    // showed.
    if(m_idxArea == 0) return ;     
    ION.Share.CAreaText areatextRecord = null ;
    // The area text and the arena work record share the same area index as key. If either lookup
    // fails, the method logs an error and returns before any label changes.
    if(UITableHelper.instance.AreaTextTable.LookupData(m_idxArea, ref  areatextRecord) == false)
    {
      ION.Rule.CDebugRule.Error("m_idxArea : " + m_idxArea) ;
      return ;
    }
    ION.Share.CArenaWorkTable tableArenaWork = null ;
    if(ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CArenaWorkTable>(ION.Rule.TABLE_TYPE.ARENA_WORK, ref tableArenaWork) == false)
    {
      ION.Rule.CDebugRule.Error() ;
      return ;
    }
    ION.Share.CArenaWork ArenaWorkRecord = null ;
    if(tableArenaWork.LookupData(m_idxArea, ref ArenaWorkRecord) == false)
    {
      ION.Rule.CDebugRule.Error() ;
      return ;
    }

    Text_ArenaName.text          = areatextRecord.Name ;
    Text_ArenaDesription.text    = areatextRecord.Description ;
    // The cost icon is chosen by priority: a nonzero gem price comes first, then a nonzero gold
    // price, then an item bundle with a positive index shown as a ticket, and otherwise energy.
    // For example, a NavigatePrice of Gem 0 and Gold 500 shows only the Gold icon with "500".
    if (ArenaWorkRecord.NavigatePrice != null && (ArenaWorkRecord.NavigatePrice.Gem != 0 || ArenaWorkRecord.NavigatePrice.Gold != 0))
    {
      if (ArenaWorkRecord.NavigatePrice.Gem != 0)
      {
        NGUITools.SetActive(Energy, false);
        NGUITools.SetActive(Gold, false);
        NGUITools.SetActive(Gem, true);
        NGUITools.SetActive(Ticket, false);

        Text_Gem.text = ArenaWorkRecord.NavigatePrice.Gem.ToString();
      }
      else if (ArenaWorkRecord.NavigatePrice.Gold != 0)
      {
        NGUITools.SetActive(Energy, false);
        NGUITools.SetActive(Gold, true);
        NGUITools.SetActive(Gem, false);
        NGUITools.SetActive(Ticket, false);

        Text_Gold.text = ArenaWorkRecord.NavigatePrice.Gold.ToString();
      }
    }
    else if (ArenaWorkRecord.ItemBundle != null && ArenaWorkRecord.ItemBundle.ItemIndex > 0)
    {
      NGUITools.SetActive(Energy, false);
      NGUITools.SetActive(Gold, false);
      NGUITools.SetActive(Gem, false);
      NGUITools.SetActive(Ticket, true);

      uint itemIndex = ArenaWorkRecord.ItemBundle.ItemIndex;
      ticketIcon.SetItem(itemIndex, false);
      Text_Ticket.text = ArenaWorkRecord.ItemBundle.Number.ToString();
    }
    else
    {
      NGUITools.SetActive(Energy, true);
      NGUITools.SetActive(Gold, false);
      NGUITools.SetActive(Gem, false);
      NGUITools.SetActive(Ticket, false);

      Text_Energy.text = ArenaWorkRecord.Ep.ToString();
    }
  }
}
