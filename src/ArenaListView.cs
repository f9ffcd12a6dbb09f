/*
 * Builds the list of arenas a given unit can go to. For every ArenaUnitTable record whose
 * ItemIndex matches the target unit, it adds one checkbox item per area in that record's AreaList
 * to the grid. The item whose area equals UISavedValue.FieldAreaIndex starts checked; if none
 * matches, the first item does. Checking an item writes its area back to FieldAreaIndex, and a
 * click forwards the item to CheckboxEventTarget by SendMessage. Refresh destroys the previous
 * items first, so Init and Refresh can be called repeatedly.
 */
using UnityEngine;
using System.Collections;

public class ArenaListView : MonoBehaviour
{
  //##########################################
  // 대상 유닛 리스트 렌더링
  // 해당 유닛 리스트에 가보 ㄴ
  // 던젼 리스트가 리셋된다. 
  private uint m_TagetUnitIndex ;
  public void Init(uint idxTagetUnit)
  {
    m_TagetUnitIndex = idxTagetUnit ;
    Refresh() ;
  }
  
  /// <summary>
  /// Holds the GameObjects created by the last Refresh so that Clear can destroy them.
  /// </summary>
  ArrayList m_ArenaListItemArray = new ArrayList() ;
  
  //##########################################
  // 던젼 이동모드 : 차원의 문 이동용 
  public GameObject PrefabArenaListItem ;
  public UIDragObject SampleDragObject ;
  public UIGrid Grid_Arena ;
  public void Refresh()
  {
    Clear() ;

    bool bChecked = false ;// 초기값이 잡혔는지 확인한다. 
    int index = 0 ;
    // #3591 [Collected/1.2.0.2] Level up bug
    // Arena는 ArenaUnitTable에 있는 유닛 리스트에만 해당되므로 FindTable로 테이블을 정함
    // 유닛 인덱스를 키로 검색한다. 
    foreach(uint area_work_unit_index in UITableHelper.instance.ArenaUnitTable.Keys)
    {
      ION.Share.CArenaUnit record = null ;
      if(UITableHelper.instance.ArenaUnitTable.LookupData(area_work_unit_index, ref record) == false)
      {
        ION.Rule.CDebugRule.Error() ;
        continue ;
      }
        
      if(record.ItemIndex != m_TagetUnitIndex )
          continue ;
          
      foreach(uint areaindex in record.AreaList)
      {
        // index is 1-based and counts across all matching records and their areas. It is the value
        // given to FocusItemIndex, so the very first item has position 1.
        index++ ;
        GameObject go = NGUITools.AddChild(Grid_Arena.gameObject, PrefabArenaListItem) as GameObject ;
        ArenaListItem itemScript = go.GetComponent<ArenaListItem>() ;
        itemScript.AreaIndex = areaindex ;
        itemScript.SeriesIndex = area_work_unit_index ;
        UICheckbox checkbox = go.GetComponent<UICheckbox>() ;
        // Sharing the grid transform as radio root makes the checkboxes mutually exclusive. The
        // active and click messages are routed to OnSelect_Arena and OnDoubleCheck_Arena on this
        // object.
        checkbox.radioButtonRoot = Grid_Arena.transform ;
        checkbox.eventReceiver = this.gameObject ;
        checkbox.activeMessage = "OnSelect_Arena" ;       
        
        checkbox.clickMessage = "OnDoubleCheck_Arena" ;
        
        UIDragObject newObject = go.AddComponent<UIDragObject>() ;
        newObject.Copy(SampleDragObject) ;

        if(UISavedValue.FieldAreaIndex == areaindex)
        { 
          checkbox.startsChecked = true ; 
          bChecked = true ;
          
          // UIGrid 대기상태에서는 값이 할당되지 않는다. 
          if(Grid_Arena.IsSmallEntry == false )
            Grid_Arena.FocusItemIndex = index ;
        }
        else 
          checkbox.startsChecked = false ;
        
        m_ArenaListItemArray.Add(go) ;
      }
    }
    
    // 첫번째 탭을 할당한다. 
    if(bChecked == false)
    { 
      if( m_ArenaListItemArray.Count > 0 )
      {
        GameObject go = m_ArenaListItemArray[0] as GameObject ;
        UICheckbox checkbox = go.GetComponent<UICheckbox>() ;
        checkbox.startsChecked = true ;
        
        if(Grid_Arena.IsSmallEntry == false )
          Grid_Arena.FocusItemIndex = 1 ;
      }
    }
    Grid_Arena.repositionNow = true ;

    // The saved area is used up here. OnSelect_Arena stores it again whenever a checkbox becomes
    // active.
    UISavedValue.FieldAreaIndex = 0 ;
  }

  void Clear()
  {    
    foreach(GameObject go in m_ArenaListItemArray )
    {
      // DestroyImmediate removes each old item at once, not at the end of the frame, before new
      // items are added.
      DestroyImmediate(go) ;
    }
    m_ArenaListItemArray.Clear() ;
  }
  
  //##########################################
  // 차원의 문 이동
  //#36362 [1.3.0.0/AC_UCN]Unable to use Arena dungeon.
  public UnityEngine.GameObject CheckboxEventTarget ;
  public string CheckboxEventFunction ;
  void OnSelect_Arena(bool isChecked)
  {
    // Unchecking is ignored; only the checkbox that became active records its area.
    if( isChecked )
    {
      UICheckbox checkbox = UICheckbox.current ;
      ArenaListItem item = checkbox.GetComponent<ArenaListItem>() ;
      UISavedValue.FieldAreaIndex = item.AreaIndex ;
    }
  }
  
  void OnDoubleCheck_Arena(GameObject go)
  {
    // With DontRequireReceiver, nothing happens and no error is raised if the target has no method
    // of that name.
    CheckboxEventTarget.SendMessage(CheckboxEventFunction, go, SendMessageOptions.DontRequireReceiver) ;
  }
}
