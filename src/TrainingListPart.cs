/*
 * Builds a grid of training options for one training unit and one hero, and fills each option from
 * the game tables. SetWork destroys the icons it built last time, looks up the unit's work list,
 * and creates one prefab per work index. Each icon is filled through TrainingList_Item.SetData,
 * gets drag settings copied from a sample, and has its checkbox wired so selection and click
 * messages go to EventReceiver. TrainingList_Item looks up one work index in five tables to set
 * its labels and price, and to work out its money and level lock flags. A preselection index is
 * read from UISavedValue and reset to 0 on every SetWork, so it takes effect only once.
 */
using UnityEngine;

public class TrainingListPart : MonoBehaviour
{
    public GameObject prefabTrainingListIcon;
    public  UIGrid     Grid_TrainingList;
    public GameObject  EventReceiver;

    public UIDragObject SampleDragObject;

    /// <summary>
    /// Holds every icon GameObject created by SetWork, so Clear can destroy exactly those before
    /// the next rebuild.
    /// </summary>
    private System.Collections.ArrayList m_TrainingList = new System.Collections.ArrayList();

    /// <summary>
    /// Grid local position captured once on first start, and restored on each SetWork so a rebuilt
    /// list starts where the grid began.
    /// </summary>
    private Vector3 m_posGrid;
    private bool m_bStarted = false;

    void Start()
    {
        // SetWork may call Start before Unity does; this guard keeps the later engine call from
        // capturing the grid position a second time, after the grid may have moved.
        if ( m_bStarted )
            return;

        m_bStarted = true;

        m_posGrid = Grid_TrainingList.transform.localPosition;
    }

    public void SetWork( ION.Simulation.CSimulationIdentity idHero, uint idxUnit )
    {
        if ( !m_bStarted )
        {
            Start();
        }

        // Icons from a previous hero or unit are removed before anything is rebuilt, even if the
        // unit lookup below fails.
        Clear();

        // shortcutWorkIndex 의 사용 용도: 마구간계통 - '마도사' 가 아직 오픈 되지 않았을때 ---> shortcut으로 '정비사'를 사용해야 한다.
        uint shortcutWorkIndex = UISavedValue.TrainingWorkIndex;
        ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.WARNING, "shortcutWorkIndex : " + shortcutWorkIndex );
        // Reset right after reading, so only the first SetWork after the value is saved preselects
        // an item.
        UISavedValue.TrainingWorkIndex = 0;
        // Positions are counted from 1 because FocusItemIndex 0 means no match; if the shortcut
        // equals the third work in the list, FocusItemIndex ends at 3.
        int Index = 1;

        ION.Share.CTrainingUnit pData = null;
        // If the unit is missing from the table, the grid stays empty and is neither moved nor
        // repositioned.
        if ( UITableHelper.instance.TrainingUnitTable.LookupData( idxUnit , ref pData ) )
        {
            Grid_TrainingList.FocusItemIndex = 0;
            Grid_TrainingList.transform.localPosition = m_posGrid;

            foreach ( uint workIndex in pData.WorkList )
            {
                GameObject obj = NGUITools.AddChild( Grid_TrainingList.gameObject, prefabTrainingListIcon );
                TrainingList_Item item = obj.GetComponent<TrainingList_Item>();
                item.SetData( idHero, workIndex );

                UIDragObject dragObj = obj.AddComponent<UIDragObject>();
                // Each icon copies the inspector-configured SampleDragObject, so all icons drag
                // the same way.
                dragObj.Copy( SampleDragObject );


                // GridIcon Button Component 에 이벤트가 등록되어 있음.
                UICheckbox check = obj.GetComponent<UICheckbox>();
                // Sharing the grid transform as radioButtonRoot makes all icons one radio group,
                // so checking one unchecks the rest.
                check.radioButtonRoot = Grid_TrainingList.transform;
                check.eventReceiver = EventReceiver;
                check.activeMessage = "OnSelect_TrainingItem";
                check.clickMessage = "OnDoubleCheck_TrainingItem";

                // If WorkList holds the shortcut index more than once, each copy starts checked
                // and focus lands on the last one.
                if ( shortcutWorkIndex == workIndex )
                {
                    check.startsChecked = true;
                    Grid_TrainingList.FocusItemIndex = Index;
                }
                else
                    check.startsChecked = false;

                m_TrainingList.Add( obj );
                Index++;
            }

            // Layout is requested once, after all children have been added.
            Grid_TrainingList.repositionNow = true;
        }

    }

    void Clear()
    {
        foreach ( GameObject obj in m_TrainingList )
        {
            // DestroyImmediate removes the old icons within this frame, unlike Destroy, so they
            // are not still under the grid when the new icons are added and laid out.
            GameObject.DestroyImmediate( obj );
        }
        m_TrainingList.Clear();
    }
}

/// <summary>
/// Shows one training option: the name and XP reward for a work index, its price, and whether the
/// hero's level or money blocks it.
/// </summary>
public class TrainingList_Item : MonoBehaviour
{
	public UILabel Text_TrainingName;
	public UILabel Text_Description;
	public UILabel Text_Exp;

	public CSetButtonDescription prirceMgr;

    public LockMarkMgr LockMgr;

    bool m_bLockByMoney = false;
    bool m_bLockByLevel = false;
    /// <summary>
    /// True if either flag is set; private, so callers read IsLevelLock and IsMoneyLock separately.
    /// </summary>
    bool IsLock { get { return this.m_bLockByMoney || this.m_bLockByLevel; } }
    /// <summary>
    /// True when SetData received a null hero, as in the test path of the training view.
    /// </summary>
    public bool IsHeroLock { get { return this.m_idHero == null ? true : false; } }
    public bool IsLevelLock { get { return this.m_bLockByLevel; } }
    public bool IsMoneyLock { get { return this.m_bLockByMoney; } }
	/// <summary>
	/// Set from the training work's Ep in Refresh; if a table lookup fails first, it keeps its
	/// previous value.
	/// </summary>
	public int NeedEP{ get; set; }

    public ION.Simulation.CSimulationIdentity HeroID{ get { return this.m_idHero; } }
    public uint CurrentWork{ get { return m_idxWork; } }
    ION.Simulation.CSimulationIdentity m_idHero = null;
    uint m_idxWork = 0;

    public void SetData( ION.Simulation.CSimulationIdentity targetHeroID, uint idxWork )
    {
        m_idHero = targetHeroID;
        m_idxWork = idxWork;

        Refresh();
    }

    public void Refresh()
    {
        // Both locks are cleared first, so a failed lookup below leaves the item unlocked with its
        // old labels.
        m_bLockByMoney = m_bLockByLevel = false;
        
        UITableHelper kTable = UITableHelper.instance;

		ION.Share.CWorkText pWorkText = null;
		// The five lookups must all succeed in this order; the first failure logs the work index
		// and returns before any label or price is changed.
		if( kTable.WorkTextTable.LookupData( 
			m_idxWork, ref pWorkText ) == false )
		{
			ION.Rule.CDebugRule.Error( "WorkTextTable : " + m_idxWork );
			return;
		}

        ION.Share.CTrainingWork pTrainingWork = null;
        if ( kTable.TrainingWorkTable.LookupData( m_idxWork, ref pTrainingWork ) == false )
        {
            ION.Rule.CDebugRule.Error( "TrainingWorkTable : " + m_idxWork );
            return;
        }
		
		ION.Share.CWorkData pData = null;
		if ( kTable.WorkDataTable.LookupData( m_idxWork, ref pData ) == false )
		{
			ION.Rule.CDebugRule.Error( "WorkDataTable : " + m_idxWork );
			return;
		}


		ION.Share.CGrowRewardTable _Table = null;
		if ( ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CGrowRewardTable>( ION.Rule.TABLE_TYPE.GROW_REWARD, ref _Table ) == false )
		{
			ION.Rule.CDebugRule.Error();
			return;
		}

		ION.Share.CGrowReward rGrowReward = null;
		if ( _Table.LookupData( m_idxWork, ref rGrowReward ) == false )
		{
			ION.Rule.CDebugRule.Error( "rGrowRewardTable : " + m_idxWork );
			return;
		}

			Text_Exp.text = string.Format ( "+{0}", rGrowReward.Xp );

            Text_TrainingName.text = pWorkText.Name;

        prirceMgr.SetTrainingWork( m_idxWork );

			  NeedEP = pTrainingWork.Ep;

			  m_bLockByMoney = prirceMgr.IsLockByMoney;

			  bool bLock = true;
			  // The returned string is discarded; only the bLock output is used, and a false value
			  // there marks the item as level-locked.
			  UIHelper.GetString_NeedLevel( m_idHero, pTrainingWork.Level, ref bLock );
			  m_bLockByLevel = ( false == bLock );

				  // IsLock is cleared on every refresh whatever the flags say; NeedLevel is
				  // written only when level-locked, otherwise it keeps its earlier value.
				  LockMgr.IsLock = false;
				  if( m_bLockByLevel )
				  {
					  LockMgr.NeedLevel = pTrainingWork.Level;
				  }
    }

}
