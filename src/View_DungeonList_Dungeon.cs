/*
 * Dungeon tab view that pairs a hero face list with a DungeonListPart. Init builds both, Refresh
 * forwards to both, and opening a dungeon shows its map popup for the hero currently chosen in
 * HeroFaceView.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_DungeonList_Dungeon : MyUIUnit_MultiViewBase, IHeroFaceView
{
	private bool m_bCreate = false;
    private HeroFaceView m_FaceListMgr;

	public DungeonListPart m_DungeonListMgr;

	public DUNGEON_TYPE[] dungeonTypes = new DUNGEON_TYPE[0];
    public MyUIUnitBase ParentDlg;
	
	protected override void Start ()
	{
		base.Start ();

        if (!ParentDlg)
        {
            ParentDlg = FindParentDlg(gameObject);
        }

        CDebugRule.Assert(string.Empty, ParentDlg);

		// FaceListMgr must be assigned before Start runs, because this call uses it.
		m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Hp);
	}

	public override void Show()
	{
		base.Show ();
		
		m_bCreate = false;
	}

	public override void Init()
	{
		base.Init();
		
		// 목록을 처음에 만든다.
		m_FaceListMgr.Init();
		m_DungeonListMgr.Init(dungeonTypes);
		
		if (!m_bCreate)
		{
			m_bCreate = true;
		}
		else
		{
		}
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		m_FaceListMgr.Refresh();
		m_DungeonListMgr.Refresh();
	}

	public HeroFaceView FaceListMgr
	{
		set { m_FaceListMgr = value;}
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}


    /// <summary>
    /// Matches the message DungeonListPart forwards on an icon click. The icon's area is mapped to
    /// its dungeon before the map popup opens with this view's UserData.
    /// </summary>
    private void OnDoubleCheck_Dungeon(GameObject go)
    {
        DungeonList_Icon di = go.GetComponent<DungeonList_Icon>();
        uint areaIndex = di.AreaIndex;

        CDungeonArea Area = null;
        if (UITableHelper.instance.DungeonAreaTable.LookupData(areaIndex, ref Area))
        {
            UIOpenHelper.OpenPopupDungeonMap(HeroFaceView.HeroID, Area.DungeonIndex, (GameObject)UserData);
            return;
        }

        CDebugRule.Error();
    }


	private void OnClick_Accelerate()
	{
		UIHelper.DoHeroAccelerate(HeroFaceView.HeroID);
	}
}
